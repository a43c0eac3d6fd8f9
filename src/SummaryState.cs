/*
 * Runs the end-of-mission screen that follows a try. `enter` reads `m_lastMissionSucceeded` from
 * the game scene. On a win it builds a layout with stars, reward coins, time and a next button; on
 * a fail it builds the mission description and an optional shop panel; both layouts get exit and
 * retry buttons and a coin counter. `execute` forwards D-pad and face-button input to the button
 * selection, then turns button releases into a retry, the next mission, the gear shop or a return
 * to the menu scene. Several popups clear parts of the screen before they show and rebuild them in
 * their closing callback. `exit` releases what `enter` created through `CleanStateElements`.
 */
using UnityEngine;

/// <summary>
/// State subclass whose instance is reused across entries, so `enter` resets every handle it later
/// tests before building anything.
/// </summary>
public class SummaryState : State
{
    public SummaryState() : base()
    {

    }

    /// <summary>
    /// Either "win" or "loose". It is appended to `stateName` to form the controller-mapping key,
    /// for example "SummaryState_win", so both keys must exist in the mappings.
    /// </summary>
    private string subState;
    string stateName = "SummaryState_";
    GameScene m_scene;
    FFontEngine m_fontEngine;
    FEntityEngine m_entityEngine;
    FSpriteEngine m_spriteEngine;

    MenuPanelHoriz m_panel;
    MenuButton m_throwAgainButton;
    MenuButton m_shopButton;
    MenuButton m_resetButton;
    MenuButton m_nextButton;
    MenuButton m_exitButton;
    MenuButton m_shareButton;
    /// <summary>
    /// Sprite ids of the symbol images drawn on the reset and next buttons. They are sorted to
    /// order 200 so they draw above the button frame.
    /// </summary>
    int m_resetButtonSymbol;
    int m_nextButtonSymbol;

    /// <summary>
    /// `-1` means no coin sprite exists yet. `addRewardText` creates the sprite on its first call
    /// and only moves it on later calls.
    /// </summary>
    int m_coinSpriteId = -1;
    public MissionCompleteRabbid m_missionCompleteRabbid;

    /// <summary>
    /// Failure count for the current mission, persisted in PlayerPrefs. It is only read and written
    /// on the fail path of `enter`.
    /// </summary>
    private int m_failedCount;

    /// <summary>
    /// Index `i` holds the widget for star number `i + 1`. Entries stay null on a fail, so every
    /// teardown checks each slot before destroying it.
    /// </summary>
    private RabbidStar[] m_rabbidStars = new RabbidStar[3];
    /// <summary>
    /// A value of `-1` marks that the string or entity has not been created. `addRewardText` uses
    /// this to choose between creating and updating, and the teardown code uses it to skip removal.
    /// </summary>
    private int m_rewardTextId = -1;
    private int m_timerTextId = -1;
    private int m_rewardEntityId = -1;

    /// <summary>
    /// Public and replaced several times: popups destroy it before showing and build a new one with
    /// the same arguments when they close.
    /// </summary>
    public CoinCounter m_coinCounter;

    public override void enter(IStatedObject _parent)
    {


        m_scene = Main.m_gameScene;
        if(m_scene.m_lastMissionSucceeded)
        {
            subState = "win";
        }
        else
        {
            subState = "loose";
        }


        // Clears the shortcut icons left by the previous screen before the buttons below add their
        // own controller shortcuts.
        Main.m_shortCutSpriteEngine.clear();


        // Mappings must be loaded before `getDefaultButton`, and `subState` must be set first
        // because it is part of the key.
        ControllerMapping.loadControllerMappings(stateName + subState);
        ControllerMapping.selectedButton = ControllerMapping.getDefaultButton(stateName + subState);



        // The mission time is computed once and added to both level totals, while try time
        // accumulates separately and is later added to `MissionTime` on either outcome.
        Main.timeDifference = MSDKTracking.calculateMissionTime();
        MSDKTracking.tryTime += MSDKTracking.calculateTryTime();
        MSDKTracking.levelsTime += Main.timeDifference;
        MSDKTracking.totalLevelsTime += Main.timeDifference;

        // Reset on every entry because the instance is reused. If stale ids survived,
        // `addRewardText` would update strings that no longer exist instead of creating new ones.
        m_coinSpriteId = -1;
        m_rewardTextId = -1;
        m_timerTextId = -1;
        m_rewardEntityId = -1;

        //show the Mission complete camera
        Main.m_missionCompleteCam.gameObject.active = true;

        m_entityEngine = m_scene.m_uiEntityEngine;
        m_spriteEngine = m_scene.m_uiSpriteEngine;

        m_missionCompleteRabbid = null;

        m_fontEngine = Main.m_fontEngineBig;
        
        m_nextButton = null;

        // Clears the star slots so a fail layout has none, which keeps the null checks in
        // `CleanStateElements` valid.
        for(int i = 0; i < 3; ++i)
        {
            m_rabbidStars[i] = null;
        }
        
		AudioStorage.stopMusic();

		m_scene.GameChrono.hide();


        // Half of the global UI scale. With `m_globalSizeScale` at 1, every offset multiplied by
        // `scale` is halved.
        float scale = 0.5f * Main.m_globalSizeScale;

        //add the exit button
        FFrame frame = FrameData.get(SpriteFrame.PAUSE_BOX);
        // The exit button starts off-screen on the left and slides to `tgtPos`. For a width of
        // 1280 and a scale of 0.5, `pos.x` is -640 - 50 = -690, and `tgtPos.x` is -640 plus 5% of
        // the frame width.
        Vector2 pos = new Vector2(-Screen.width * 0.5f - 100f*scale, Screen.height * 0.5f + -49f*scale);
        Vector2 tgtPos = new Vector2(-Screen.width * 0.5f + frame.width * 0.1f * scale, pos.y);
        m_exitButton = new MenuButton(frame, pos, 0.5f, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        // With a controller connected, the pressed frame is the highlighted one, because selection
        // with the D-pad shows through the highlighted background.
        if (ControllerMapping.isControllerConnected())
            m_exitButton.setPressedFrame(FrameData.get(SpriteFrame.PAUSE_BUTTON_HIGHLIGHTED));
        else
            m_exitButton.setPressedFrame(FrameData.get(SpriteFrame.PAUSE_BOX));
        m_exitButton.setOrder(100);
        int spriteId = m_exitButton.addImage(FrameData.get(SpriteFrame.PAUSE_BACK_ICON),Vector2.zero);
        m_spriteEngine.setSpriteOrder(spriteId, 200);
        m_exitButton.scaleTouchAreaBy(1.5f);

        // Slides the exit button in. The last two arguments are the duration and then the start
        // delay, the same order `addRewardText` uses when it chains two tweens.
        m_exitButton.m_entityEngine.addEntityTween(m_exitButton.entityId, TweenProperty.position, TweenStyle.ease_in_out_back, pos, tgtPos, 0.25f, 0.2f);
        Main.m_soundEngine.playSound(AudioStorage.get(HSound.PANEL_MOVE), 1f);


        frame = FrameData.get(SpriteFrame.MENU_BACK);
        FFrame pressedFrame = FrameData.get(SpriteFrame.MENU_BACK_PRESSED);
        if (ControllerMapping.isControllerConnected())
            pressedFrame = FrameData.get(SpriteFrame.BUTTON_CONTAINER_HIGHLIGHTED);
        // Both frame objects are flipped here and reused unchanged for the next button on a win,
        // so that button is mirrored too.
        frame.flipX = true;
        pressedFrame.flipX = true;

        

        // The reset button sits at the top right and mirrors the exit button's target. It draws
        // through `m_uiSpriteEngine3`, so its sprite order applies in that engine, not the one the
        // exit button uses.
        tgtPos = new Vector2(Screen.width * 0.5f - frame.width* 0.1f*scale, Screen.height * 0.5f + -49f*scale);
        m_resetButton = new MenuButton(frame, tgtPos, 0.5f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
        m_resetButton.setPressedFrame(pressedFrame);
        FFrame resetShortCut = FrameData.get(SpriteFrame.CONTROLLER_BUTTON_R1_SHORT);
        // Puts the R1 icon near the lower edge of the touch area: x is one sixteenth of the width
        // minus two icon widths, and y is the half height minus the icon height, negated.
        Vector2 shortCutPos = new Vector2(m_resetButton.touchSize.x / 16 - resetShortCut.width * 2, -(m_resetButton.touchSize.y / 2f - resetShortCut.height));
        m_resetButton.addControllerShortCut(resetShortCut, shortCutPos);

        FFrame symbolRetry = FrameData.get(SpriteFrame.SYMBOL_RETRY);
        symbolRetry.flipX = true;
        m_resetButtonSymbol = m_resetButton.addImage(symbolRetry,Vector2.zero);
        m_scene.m_uiSpriteEngine3.setSpriteOrder(m_resetButtonSymbol,200);
        m_resetButton.scaleTouchAreaBy(1.5f);

        // The coin counter sits at the top right. Three popup callbacks and `showComplete3Star`
        // rebuild it with the same arguments, so any change here must be repeated there.
        m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75 * Main.m_globalSizeScale, Screen.height * 0.5f - 18 * Main.m_globalSizeScale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, m_scene.m_missionCoinsEarned);

        MSDKTracking.numOfLevelsPlayed++;

        // Show stars
        if (m_scene.m_lastMissionSucceeded)
        {
            MSDKTracking.logEvent_LEVEL_FINISH();

            MSDKTracking.consecutiveWins++;

            // `starCount` drives how many stars light up and whether the next mission is unlocked.
            int starCount = Missions.getWonStarsCount();

            // The scale factor is `m_globalSizeScale / 2`, so at a global scale of 1 the position
            // is (0, -65, 100).
            m_missionCompleteRabbid = new MissionCompleteRabbid(new Vector3(0f, -130f, 200f) * Main.m_globalSizeScale / 2f, starCount);
            m_missionCompleteRabbid.playAnimation();

            m_rabbidStars[0] = new RabbidStar(1, new Vector2(-100, -175) * Main.m_globalSizeScale / 2f);
            m_rabbidStars[1] = new RabbidStar(2, new Vector2( 0  , -175) * Main.m_globalSizeScale / 2f);
            m_rabbidStars[2] = new RabbidStar(3, new Vector2( 100, -175) * Main.m_globalSizeScale / 2f);
            // Star 1 always lights. Stars 2 and 3 light only when `starCount` exceeds 1 or 2, and
            // their start values step up by 0.5 so they appear one after another.
            m_rabbidStars[0].requestForOn(0.933f);
            if (starCount > 1)
                m_rabbidStars[1].requestForOn(1.433f);
            if (starCount > 2)
                m_rabbidStars[2].requestForOn(1.933f);


            // Add the reward text
            addMissionCompleteText();
            // With a star number of 0, a reward is computed only when the won star count is also
            // 0. Otherwise `addRewardText` returns without creating anything, and the visible
            // reward comes from `OnRabbidStarHighlighted`.
            addRewardText(0);



            // Add time
            addTimerText();


            // The next button sits at the bottom right and reuses the flipped `frame` and
            // `pressedFrame` of the reset button.
            Vector2 tgtPos2 = new Vector2(Screen.width * 0.5f - frame.width * 0.1f * scale, -Screen.height * 0.5f + 49f*scale);
            m_nextButton = new MenuButton(frame, tgtPos2, 0.5f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine3, FAlign.CENTER, FAlign.CENTER, false);
            m_nextButton.setPressedFrame(pressedFrame);
            FFrame symbolNext = FrameData.get(SpriteFrame.SYMBOL_NEXT);
            symbolNext.flipX = true;
            m_nextButtonSymbol = m_nextButton.addImage(symbolNext, Vector2.zero);
            m_scene.m_uiSpriteEngine3.setSpriteOrder(m_nextButtonSymbol, 200);
            m_nextButton.scaleTouchAreaBy(1.5f);

            MSDKTracking.MissionTime += MSDKTracking.tryTime;

			// start the mission complete rabbid
			m_missionCompleteRabbid.playAnimation();

            // Only a three-star win unlocks the next mission from here. Lower results leave it to
            // the purchase popup in `execute`.
            if (starCount > 2)
                Missions.UnlockNextMission(Main.selectedSolarSystem, Main.selectedMission);
        }
        else
        {
            MSDKTracking.logEvent_LEVEL_FAIL();

            // The key is the mission id string plus "_failedCount". `PlayerPrefs.GetInt` returns 0
            // for a missing key, so a first failure stores 1.
            m_failedCount = PlayerPrefs.GetInt(Missions.getMissionIdString(Main.selectedSolarSystem, Main.selectedMission) + "_failedCount");
            m_failedCount++;
            PlayerPrefs.SetInt(Missions.getMissionIdString(Main.selectedSolarSystem, Main.selectedMission) + "_failedCount", m_failedCount);

            MSDKTracking.consecutiveWins = 0;

            MSDKTracking.MissionTime += MSDKTracking.tryTime;

            MSDKTracking.logEvent_TRY_STOP();

            // The failed flag is set before `refresh` so the description redraws in its failed
            // form before it animates in.
            m_scene.MissionDescriptionBig.IsMissionFailed = true;
            m_scene.MissionDescriptionBig.refresh();
            m_scene.MissionDescriptionBig.animateIn();

            // add the shop button
            if (m_panel == null && GearShop.IsInGameShopActive())
            {
                m_panel = new MenuPanelHoriz(new Vector2(-Screen.width * 0.5f + 50f*Main.m_globalSizeScale, -Screen.height * 0.5f - 38f*Main.m_globalSizeScale), 14, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
                m_shopButton = m_panel.addBasicButton(string.Empty, new Vector2(0, 72) * Main.m_globalSizeScale,
                                        0.9f, 1.3f, 0.8f, true, SpriteFrame.MENU1_SHOP_BUTTON, false, null, 1.2f);
                m_shopButton.setPressedFrame(FrameData.get(SpriteFrame.SHOP_BUTTON_HIGHLIGHTED));
                FFrame shopShortCut = FrameData.get(SpriteFrame.CONTROLLER_BUTTON_X);
                Vector2 shopShortCutPos = new Vector2(m_shopButton.touchSize.x / 3 - shopShortCut.width, -(m_shopButton.touchSize.y / 3f - shopShortCut.height));
                m_shopButton.addControllerShortCut(shopShortCut, shopShortCutPos);
                m_panel.animateIn();
            }
        }

        // Forced to 0 on a win so neither popup below can trigger after a success.
        var failedCount = m_scene.m_lastMissionSucceeded ? 0 : m_failedCount;
        var missionType = Missions.GetCurrentMissionParameters().MissionType;
        // Fires only on exactly the second failure, and not for USE_BOOST missions. The inner test
        // excludes missions 0 to 3 of solar system 0: mission 3 there shows nothing, while mission
        // 4 shows the popup.
        if (!m_scene.m_lastMissionSucceeded && missionType != MissionType.USE_BOOST && failedCount == 2) // it is the second failed
        {
            if (Main.selectedSolarSystem > 0 || (Main.selectedSolarSystem == 0 && Main.selectedMission >= 4)) // not start
            {
                // The buttons are hidden while the popup is pending and shown again only in its
                // closing branch.
                m_resetButton.setVisibility(false);
                m_exitButton.setVisibility(false);
                if (m_shopButton != null) m_shopButton.setVisibility(false);
                
                // The "Disable" icon is passed when the player has fewer than 400 coins, which
                // matches the "400" shown in the popup.
                string disableIcon = Options.s_coins >= 400 ? null : "Disable";
                UiNotifications.nextPopupTimer = 20;
                // The callback is called with true before the popup displays, to clear the counter
                // and description, and with false to restore the screen.
                UiNotifications.addPopupNotification(PopupType.RemindBlackHole, disableIcon, Strings.get(StringID.REMINDER_BLACK_HOLE), string.Empty, "400", PopupAction.None, false, null,null,(bool p_beforeDisplay)=>
                {
                    if (p_beforeDisplay)
                    {
                        if (m_coinCounter != null) 
                            m_coinCounter.destroy();
                        m_coinCounter = null;
                        m_scene.MissionDescriptionBig.animateOut(false);
                    }
                    else
                    {
                        m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75 * Main.m_globalSizeScale, Screen.height * 0.5f - 18 * Main.m_globalSizeScale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, m_scene.m_missionCoinsEarned);


                        m_resetButton.setVisibility(true);
                        m_exitButton.setVisibility(true);
                        if (m_shopButton != null) m_shopButton.setVisibility(true);
                        m_scene.MissionDescriptionBig.animateIn();

                        // Accepting the offer retries with the boost. Scores are submitted and the
                        // success flag cleared before `retry`, the state switches to the game, and
                        // only then is the black hole activated and set as the game state's active
                        // boost.
                        if (UiNotifications.ClickedButton2)
                        {
                            submitScores();
                            m_scene.m_lastMissionSucceeded = false;
                            m_scene.retry();

                            m_scene.m_stateMachine.changeState(m_scene.state_game);
                            ItemManager.Instance.Activate(ConsumableItemId.BLACK_HOLE);
                            (m_scene.state_game as GameState).SetActiveBoost(ConsumableItemId.BLACK_HOLE);
                        }
                    }
                });
            }
        }
		else if (!m_scene.m_lastMissionSucceeded && failedCount >= 3 && !Missions.HasNextMissionUnlocked(Main.selectedSolarSystem, Main.selectedMission)) // 3rd times
        {
            // Third or later failure while the next mission is still locked. This is reached only
            // when the first branch's outer condition failed, so a second failure on an early
            // mission shows neither popup.
            m_resetButton.setVisibility(false);
            m_exitButton.setVisibility(false);
            if (m_shopButton != null) m_shopButton.setVisibility(false);
            UiNotifications.nextPopupTimer = 20;
            UiNotifications.addPopupNotification(PopupType.Question, null, Strings.get(StringID.QUICKLY_FINISH_TITLE), string.Empty, string.Empty, PopupAction.None, false, null, null, (bool p_beforeDisplay) =>
            {
                if (p_beforeDisplay)
                {
                    if (m_coinCounter != null) 
                        m_coinCounter.destroy();
                    m_coinCounter = null;

                    m_scene.MissionDescriptionBig.animateOut(false);
                }
                else
                {
                    m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75 * Main.m_globalSizeScale, Screen.height * 0.5f - 18 * Main.m_globalSizeScale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, m_scene.m_missionCoinsEarned);


                    m_resetButton.setVisibility(true);
                    m_exitButton.setVisibility(true);
                    if (m_shopButton != null) m_shopButton.setVisibility(true);
                    m_scene.MissionDescriptionBig.animateIn();

                    if (UiNotifications.ClickedButton2)
                    {
                        // The charge key packs solar system and mission as `system * 100 +
                        // mission`, so system 2, mission 7 gives 207.
                        IAP.charge(IAP.Type.MissionComplete, Main.selectedSolarSystem * 100 + Main.selectedMission);

                    }
                }

            });
        }

        // Marks the default button as selected: selected buttons use a scale of 0.6 and the
        // highlighted background, and unselected ones return to 0.5.
        getMenuButton(ControllerMapping.selectedButton).setScale(0.6f);
        getMenuButton(ControllerMapping.selectedButton).setHighlightedBackground(true);
    }

    /// <summary>
    /// Maps the names used in the controller mappings to fields. It returns null for an unknown
    /// name and for a button not built in this layout, such as "m_nextButton" after a fail.
    /// </summary>
    private MenuButton getMenuButton(string button)
    {
        if (button == "m_shopButton")
            return m_shopButton;
        else if (button == "m_resetButton")
            return m_resetButton;
        else if (button == "m_nextButton")
            return m_nextButton;
        else if (button == "m_exitButton")
            return m_exitButton;
        return null;
    }

    /// <summary>
    /// Moves the selection one step in `direction`. A null or empty neighbour leaves the selection
    /// unchanged. If the neighbour's button does not exist, the method recurses from that
    /// neighbour, skipping over it in the same direction.
    /// </summary>
    private void selectMenuButton(string currentButton, string direction)
    {
        string nextMenu = ControllerMapping.getID(stateName + subState, currentButton, direction);
        if (nextMenu != string.Empty && nextMenu != null)
        {
            MenuButton menuButton = getMenuButton(nextMenu);
            if (menuButton != null)
            {
                Main.m_soundEngine.playSound(AudioStorage.get(HSound.ITEM_UPGRADE_1), 1f);
                // The old selection is shrunk back and un-highlighted before `selectedButton`
                // changes, because `getMenuButton` looks it up by the current name.
                getMenuButton(ControllerMapping.selectedButton).setScale(0.5f);
                getMenuButton(ControllerMapping.selectedButton).setHighlightedBackground(false);

                ControllerMapping.selectedButton = nextMenu;

                menuButton.setScale(0.6f);
                menuButton.setHighlightedBackground(true);
            }
            else
                selectMenuButton(nextMenu, direction);
        }
    }

    /// <summary>
    /// Each D-pad direction is tested independently, so pressing two at once in one call moves the
    /// selection twice.
    /// </summary>
    private void handleControllerInputs()
    {
        if (ControllerMapping.isKeyDown("dpad_left", true))
            selectMenuButton(ControllerMapping.selectedButton, "left");
        if (ControllerMapping.isKeyDown("dpad_right", true))
            selectMenuButton(ControllerMapping.selectedButton, "right");
        if (ControllerMapping.isKeyDown("dpad_up", true))
            selectMenuButton(ControllerMapping.selectedButton, "up");
        if (ControllerMapping.isKeyDown("dpad_down", true))
            selectMenuButton(ControllerMapping.selectedButton, "down");

        // Button A turns into a release only while no popup is on screen. `wasReleased` is set
        // only if the button is active and visible, so `execute` treats it exactly like a touch
        // release.
        if (ControllerMapping.isKeyDown("buttonA", true) && !UiNotifications.popupOnScreen && getMenuButton(ControllerMapping.selectedButton) != null)
        {
            getMenuButton(ControllerMapping.selectedButton).playSound(true);
            getMenuButton(ControllerMapping.selectedButton).wasReleased = getMenuButton(ControllerMapping.selectedButton).active && getMenuButton(ControllerMapping.selectedButton).isVisible;
        }
    }

	private void addMissionCompleteText()
	{
        // The global scale is halved as elsewhere: at 2 the text sits at (0, 200).
        Vector2 pos = new Vector2(0, 200) * Main.m_globalSizeScale / 2f  ;
        m_fontEngine.createDropShadowString(Strings.get(StringID.MISSION_COMPLETE).ToUpper(), pos, 1.3f * Main.m_globalSizeScale / 2f,
                                            Color.white, FAlign.CENTER, FAlign.CENTER);
    }

	/// <summary>
	/// Shows or updates the coin reward for star `p_rabbidNumber` and pulses it. It returns early
	/// when the computed amount is 0, leaving any existing text untouched.
	/// </summary>
	private void addRewardText(int p_rabbidNumber)
	{
        FFrame coinFrame = FrameData.get(SpriteFrame.MENU1_MISSION_COMPLETE_COIN);

        float scale = Main.m_globalSizeScale/2f;

        // Both `scale` and the trailing factor are `m_globalSizeScale / 2`. At a global scale of 2
        // and a coin width of 64, `pos` is (-16, -245).
        Vector2 pos = new Vector2(-coinFrame.width/4f * scale, -245f) * Main.m_globalSizeScale / 2f ;

        int rewardAmount = 0;
        if (Missions.getWonStarsCount() == p_rabbidNumber) {
            // Computed only when `p_rabbidNumber` equals the won star count, so the minimum is
            // that number. With 3 won stars, a `RealWonStars` of 2 and star 3, the arguments are
            // (3, 2).
            rewardAmount = (m_scene.state_game as GameState).GetEarnedCoins(Mathf.Min(Missions.getWonStarsCount(), p_rabbidNumber), p_rabbidNumber - (Missions.getWonStarsCount() - Missions.RealWonStars));
        }
		if(rewardAmount == 0)
			return;

        string reward = ("+ " + rewardAmount);
        float scaleToUse = 1.3f * Main.m_globalSizeScale / 2f;


        // The entity is created once and carries both the text and the coin sprite, so the scale
        // tweens below move them together.
        if (m_rewardEntityId == -1)
            m_rewardEntityId = m_entityEngine.addEntity(EntityType.UiElement,new Vector2(0, -215) * Main.m_globalSizeScale / 2f);

        if (m_rewardTextId > -1)
            Main.m_fontEngineSmall.updateDropShadowString(m_rewardTextId, reward, scaleToUse, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
        else
        {
            m_rewardTextId = Main.m_fontEngineSmall.createDropShadowString(reward, pos, scaleToUse, Colors.coinCounterText, FAlign.CENTER, FAlign.CENTER);
            m_entityEngine.addEntitySprite(m_rewardEntityId, m_rewardTextId, Main.m_fontEngineSmall.m_spriteEngine, false);
        }
        // The coin is placed right of the centred text by half the string width plus half the
        // scaled coin width. The coin is moved on every call because the text width changes with
        // the amount.
        if (m_coinSpriteId > -1)
            m_scene.m_uiSpriteEngine.setSpritePosition(m_coinSpriteId, pos + new Vector2(
                Main.m_fontEngineSmall.getStringWidth(reward, scaleToUse) / 2f + coinFrame.width /2f * scale, 0f));
        else
        {
            m_coinSpriteId = m_scene.m_uiSpriteEngine.addSprite(pos + new Vector2(
                Main.m_fontEngineSmall.getStringWidth(reward, scaleToUse) / 2f + coinFrame.width / 2f * scale, 0f), coinFrame);
            m_scene.m_uiSpriteEngine.setSpriteScale(m_coinSpriteId, scale);
            m_entityEngine.addEntitySprite(m_rewardEntityId,m_coinSpriteId,m_scene.m_uiSpriteEngine,true);
        }

        float tweenDuration = 0.05f;
        float tweenBackDuration = 0.1f;
        float tweenScale = 1.5f;

        // The pulse grows from 1 to 1.5 over 0.05, and the second tween starts after that 0.05
        // delay and shrinks back over 0.1.
        m_entityEngine.addEntityTween(m_rewardEntityId,TweenProperty.scale,TweenStyle.out_quad,new Vector3(1f,1f,1f),new Vector3(tweenScale,tweenScale,tweenScale),tweenDuration,0f);
        m_entityEngine.addEntityTween(m_rewardEntityId, TweenProperty.scale, TweenStyle.in_quad, new Vector3(tweenScale, tweenScale, tweenScale), new Vector3(1f, 1f, 1f), tweenBackDuration,tweenDuration);

        // `RemoveCoinMalus(30)` is called only for the final star's reward and only if the coin
        // counter exists, for example when no popup has destroyed it.
        if(p_rabbidNumber == Missions.getWonStarsCount() && m_coinCounter != null)
        {
            m_coinCounter.RemoveCoinMalus(30);
        }
    }

    /// <summary>
    /// Public entry point for a star widget: lighting star `n` computes and shows that star's
    /// reward.
    /// </summary>
    public void OnRabbidStarHighlighted(int p_rabbidNumber)
    {
        addRewardText(p_rabbidNumber);
    }

    private void addTimerText()
    {
        string text = Strings.get(StringID.YOUR_TIME) + " : " + ToolBox.getTimeStringFromSeconds(Timer.TimerValue);
        // The time comes from `Timer.TimerValue` and is formatted by `ToolBox`. The id is kept so
        // teardown can remove the string.
        m_timerTextId = m_fontEngine.createDropShadowString(text,new Vector2(0, -285) * Main.m_globalSizeScale / 2f,0.8f * Main.m_globalSizeScale / 2f,ToolBox.getDoubleColor(250,255,245,255),FAlign.CENTER,FAlign.CENTER);
    }

    bool canDisplayReviewPopup()
    {
        if (Main.isAmazonSetTopBox)
        {
            return false;
        }
        return Missions.GetWonStars(1, 0) > 0;
    }

    void CheckShowCrossPromotionNews()
    {
        if (MSDKTracking.numOfLevelsPlayed >= 5 && !ParentalLockManager.Instance.IsParentalLockEnabled() && !Main.isAmazonSetTopBox)
        {
            if (CrossPromotionAndroid.canShowUrgentNews() && !canDisplayReviewPopup())
            {
                CrossPromotionAndroid.showUrgentNews();
                MSDKTracking.consecutiveWins = 0;

                MSDKTracking.numOfLevelsPlayed = 0;
            }
        }
    }

    void CheckNDisplayReviewPopup()
    {
    }

    /// <summary>
    /// Called before every path that leaves this screen: retry, next, exit and the boost retry.
    /// </summary>
    private void submitScores()
    {
        LeaderBoardManager.Instance.OnMissionFinished();
    }


	/// <summary>
	/// Input is read first so that `wasReleased` values set from button A are handled by the checks
	/// below in the same call.
	/// </summary>
	public override void execute()
	{
        handleControllerInputs();

        if (m_scene != null)
        {
            m_scene.m_gameCamera.FollowFlyingRabbit();
        }

        if (m_resetButton != null)
        {
            // The R1 shortcut is ignored while a popup is showing or while the reset button is
            // hidden, so a hidden button cannot trigger a retry.
            if (m_resetButton.wasReleased || (ControllerMapping.isKeyDown("buttonR1",true) && !UiNotifications.popupOnScreen && m_resetButton.isVisible))
            {
                m_resetButton.playSound(ControllerMapping.isKeyDown("buttonR1", true));

                submitScores();

                // The success flag is cleared before `retry` and the change of state.
                m_scene.m_lastMissionSucceeded = false;
                m_scene.retry();
                m_scene.m_stateMachine.changeState(m_scene.state_game);
            }
        }
        
        if (m_nextButton != null)
        {
            // `m_nextButton` exists only on a win, so this block never runs after a fail.
            if (m_nextButton.wasReleased)
            {
                // replayIndex is 0 when the replay count for the 3-star entry is 1. A win under 3
                // stars at that count, with the next mission still locked, shows the 3-star purchase
                // popup instead of advancing.
                var replayIndex = Missions.getReplayCount(Main.selectedSolarSystem, Main.selectedMission, 3) - 1;
                var starCount = Missions.getWonStarsCount();
                if (starCount < 3 && replayIndex == 0 && !Missions.HasNextMissionUnlocked(Main.selectedSolarSystem, Main.selectedMission))
                {
                    // `nextPopupTimer` is set to 0 here, unlike the 20 used by the popups in
                    // `enter`.
                    m_resetButton.setVisibility(false);
                    m_nextButton.setVisibility(false);
                    m_exitButton.setVisibility(false);
                    UiNotifications.nextPopupTimer = 0;
                    UiNotifications.addPopupNotification(PopupType.Question, null, Strings.get(StringID.COMPLETE_3_STAR_TITLE), string.Empty, string.Empty, PopupAction.None, false, null, null, (bool p_beforeDisplay) =>
                    {
                        // Before display, everything drawn for the win is removed, including all
                        // strings in `m_fontEngine`, and each id is reset to -1 so the rebuild
                        // below creates them again.
                        if (p_beforeDisplay)
                        {
                            if (m_coinCounter != null) 
                                m_coinCounter.destroy();
                            m_coinCounter = null;

                            m_fontEngine.clear();
                            if (m_rewardEntityId > - 1) 
                                m_entityEngine.removeEntity(m_rewardEntityId);
                            m_rewardEntityId = -1;
                            if (m_coinSpriteId > -1) 
                                m_scene.m_uiSpriteEngine.removeSprite(m_coinSpriteId);
                            m_coinSpriteId = -1;
                            if (m_rewardTextId > -1) 
                                Main.m_fontEngineSmall.removeStringWithAnchor(m_rewardTextId);
                            m_rewardTextId = -1;
                            if (m_timerTextId > -1) 
                                m_fontEngine.removeStringWithAnchor(m_timerTextId);
                            m_timerTextId = -1;
                            for (var starIndex = 0; starIndex < 3; ++starIndex)
                            {
                                if (m_rabbidStars[starIndex] != null)
                                {
                                    m_rabbidStars[starIndex].destroy();
                                    m_rabbidStars[starIndex] = null;
                                }
                            }
                        }
                        else
                        {
                            // The screen is rebuilt whether or not the second button was clicked.
                            if (UiNotifications.ClickedButton2)
                            {
                                IAP.charge(IAP.Type.MissionComplete3Star, Main.selectedSolarSystem * 100 + Main.selectedMission);
                            }

                            m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75 * Main.m_globalSizeScale, Screen.height * 0.5f - 18 * Main.m_globalSizeScale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, m_scene.m_missionCoinsEarned);


                            m_resetButton.setVisibility(true);
                            m_nextButton.setVisibility(true);
                            m_exitButton.setVisibility(true);

                            addMissionCompleteText();
                            addRewardText(0);
                            addTimerText();
                            m_rabbidStars[0] = new RabbidStar(1, new Vector2(-100, -175) * Main.m_globalSizeScale / 2f);
                            m_rabbidStars[1] = new RabbidStar(2, new Vector2(0, -175) * Main.m_globalSizeScale / 2f);
                            m_rabbidStars[2] = new RabbidStar(3, new Vector2(100, -175) * Main.m_globalSizeScale / 2f);
                            m_rabbidStars[0].requestForOn(0.933f);
                            // The star count is read again here instead of reusing the value from
                            // the click.
                            starCount = Missions.getWonStarsCount();
                            if (starCount > 1)
                                m_rabbidStars[1].requestForOn(1.433f);
                            if (starCount > 2)
                                m_rabbidStars[2].requestForOn(1.933f);
                        }
                    });
                }
                else
                {
                    OnNextButtonClicked();
                }
            }
        }

        if (m_panel != null)
        {
            // The X shortcut is checked only while the shop panel exists, and it switches straight
            // to the gear state.
            if (m_shopButton.wasReleased || ControllerMapping.isKeyDown("buttonX", true))
            {
                m_shopButton.playSound(ControllerMapping.isKeyDown("buttonX", true));

                m_scene.m_stateMachine.changeState(m_scene.state_inGameGear);
            }
        }

        if (m_exitButton != null)
        {
            // Touch, the platform back key and controller B all leave through the same path.
            if (m_exitButton.wasReleased || Main.BACK_KEY_PRESSED || ControllerMapping.isKeyDown("buttonB", true))
            {
                m_exitButton.playSound(ControllerMapping.isControllerBackKeyPressed);

                submitScores();
                if (m_scene.m_lastMissionSucceeded)
                {
                    // `TRY_STOP` is logged here only after a win, because the fail path already
                    // logged it in `enter`.
                    MSDKTracking.logEvent_TRY_STOP();
                }
                MSDKTracking.logEvent_LEVEL_STOP();
                MSDKTracking.resetLevelStop();
                MSDKTracking.TryID = 1;



                // The back-key flag is cleared so the menu scene does not handle the same press
                // again.
                Main.BACK_KEY_PRESSED = false;
                m_scene.m_lastMissionSucceeded = false;
                Main.cameFromGameScene = true;
                Main.m_sceneManager.changeScene(Main.m_menuScene);
            }
        }

        // Runs at the end of every `execute`; `exit` sets the flag back to true.
        ControllerMapping.resetInput = false;
	}

    /// <summary>
    /// Advances to the next mission. After the last mission of a system, the solar system index
    /// grows only while it is below 11, the mission resets to 0 and the menu scene loads unless the
    /// player came from the game end. Otherwise the mission index increases and the scene restarts
    /// into the intro state.
    /// </summary>
    void OnNextButtonClicked()
    {
        submitScores();
        MSDKTracking.logEvent_TRY_STOP();
        MSDKTracking.logEvent_LEVEL_STOP();
        MSDKTracking.resetLevelStop();
        // The last mission is the count minus one: with 10 missions, index 9 takes this branch.
        if (Main.selectedMission == GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions.Count - 1)
        {
            if (Main.selectedSolarSystem < 11)
                Main.selectedSolarSystem++;

            m_scene.m_lastMissionSucceeded = false;
            if (!Main.CameFromGameEnd)
                Main.m_sceneManager.changeScene(Main.m_menuScene);
            Main.selectedMission = 0;
        }
        else
        {
            Main.selectedMission++;
            m_scene.restart();

            m_scene.m_stateMachine.changeState(m_scene.state_intro);
        }
    }

    /// <summary>
    /// Public wrapper that runs the same sequence as a press of the next button.
    /// </summary>
    public void ClickNextButton()
    {
        OnNextButtonClicked();
    }

    /// <summary>
    /// Releases everything built by `enter` and the popups, nulling each field so repeated calls do
    /// nothing. `m_coinSpriteId` and `m_rewardTextId` are not reset here; `enter` resets them.
    /// </summary>
    private void CleanStateElements()
    {
        if (m_fontEngine != null)
            m_fontEngine.clear();
        if (m_timerTextId > -1)
            m_fontEngine.removeStringWithAnchor(m_timerTextId);
        m_timerTextId = -1;
        if (m_rewardEntityId > -1)
            m_entityEngine.removeEntity(m_rewardEntityId);
        m_rewardEntityId = -1;
        if (m_coinCounter != null)
            m_coinCounter.destroy();
        m_coinCounter = null;
        if (m_resetButton != null)
            m_resetButton.destroy();
        m_resetButton = null;
        if (m_nextButton != null)
            m_nextButton.destroy();
        m_nextButton = null;
        if (m_exitButton != null)
            m_exitButton.destroy();
        m_exitButton = null;
        if (m_shareButton != null)
            m_shareButton.destroy();
        m_shareButton = null;
        for (int i = 0; i < 3; ++i)
        {
            if (m_rabbidStars[i] != null)
            {
                m_rabbidStars[i].destroy();
                m_rabbidStars[i] = null;
            }
        }
        // The shop button belongs to the panel, so it is only nulled after the panel is destroyed.
        if (m_panel != null)
        {
            m_panel.destroy();
            m_panel = null;
            m_shopButton = null;
        }
        if (m_missionCompleteRabbid != null)
            m_missionCompleteRabbid.destroy();
        m_missionCompleteRabbid = null;
    }

	/// <summary>
	/// Besides the teardown, touches, sounds and input axes are flushed so no press on this screen
	/// carries into the next state or scene.
	/// </summary>
	public override void exit()
	{
		ControllerMapping.resetInput = true;


        CleanStateElements();

        Main.m_soundEngine.removeAllSounds();

        FTouchManager.flushTouches();

		Main.m_missionCompleteCam.gameObject.active = false;

        ControllerMapping.resetInput = true;

        Input.ResetInputAxes();

        Main.isPurchasedComplete3star = false;
    }

    /// <summary>
    /// Hides the next, reset and exit buttons; the shop button is left as it is.
    /// </summary>
    public void HideButtons()
    {
        m_nextButton.setVisibility(false);
        m_resetButton.setVisibility(false);
        m_exitButton.setVisibility(false);
    }

    /// <summary>
    /// Removes the coin counter and the time string and leaves the buttons, stars and reward in
    /// place.
    /// </summary>
    public void OnPlayerFinishedTheGame()
    {
        if (m_coinCounter != null)
        {
            m_coinCounter.destroy();
            m_coinCounter = null;
        }

        if (m_timerTextId > -1)
        {
            m_fontEngine.removeStringWithAnchor(m_timerTextId);
            m_timerTextId = -1;
        }
    }

	/// <summary>
	/// Rebuilds the win display as the 3-star purchase popup does: it clears the counter, texts,
	/// reward entity and stars, then recreates them and lights the stars from the current won star
	/// count.
	/// </summary>
	public void showComplete3Star()
	{
        if (m_coinCounter != null) 
			m_coinCounter.destroy();
		m_coinCounter = null;
		
		m_fontEngine.clear();
		if (m_rewardEntityId > - 1) 
			m_entityEngine.removeEntity(m_rewardEntityId);
		m_rewardEntityId = -1;
		if (m_coinSpriteId > -1) 
			m_scene.m_uiSpriteEngine.removeSprite(m_coinSpriteId);
		m_coinSpriteId = -1;
		if (m_rewardTextId > -1) 
			Main.m_fontEngineSmall.removeStringWithAnchor(m_rewardTextId);
		m_rewardTextId = -1;
		if (m_timerTextId > -1) 
			m_fontEngine.removeStringWithAnchor(m_timerTextId);
		m_timerTextId = -1;
		for (var i = 0; i < 3; ++i)
		{
			if (m_rabbidStars[i] != null)
			{
				m_rabbidStars[i].destroy();
				m_rabbidStars[i] = null;
			}
		}
		m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75 * Main.m_globalSizeScale, Screen.height * 0.5f - 18 * Main.m_globalSizeScale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, m_scene.m_missionCoinsEarned);


		m_resetButton.setVisibility(true);
		m_nextButton.setVisibility(true);
		m_exitButton.setVisibility(true);
		
		addMissionCompleteText();
		addRewardText(0);
		addTimerText();
		m_rabbidStars[0] = new RabbidStar(1, new Vector2(-100, -175) * Main.m_globalSizeScale / 2f);
		m_rabbidStars[1] = new RabbidStar(2, new Vector2(0, -175) * Main.m_globalSizeScale / 2f);
		m_rabbidStars[2] = new RabbidStar(3, new Vector2(100, -175) * Main.m_globalSizeScale / 2f);
		m_rabbidStars[0].requestForOn(0.933f);
		var starCount = Missions.getWonStarsCount();
		if (starCount > 1)
			m_rabbidStars[1].requestForOn(1.433f);
		if (starCount > 2)
			m_rabbidStars[2].requestForOn(1.933f);
	}
}
