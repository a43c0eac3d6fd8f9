/*
 * Runs the title-screen menu as a state. enter builds the bottom buttons, the options and misc
 * submenus, the animated logo and the background props, then queues the daily-bonus and
 * promotional popups; execute runs every frame, and exit tears everything down. Controller
 * navigation works on string IDs held in ControllerMapping.selectedButton, which getMenuButton and
 * getSubMenuButton turn into button objects; an "...Active" ID stands for the options or misc
 * button while its submenu is open. Actions are read from each button's wasReleased flag, which a
 * touch or the A button sets, so touch and controller share one path.
 */
using System;
using UnityEngine;
using System.Collections;

public class MainMenuState : State
{
	private MenuScene m_scene;
	private TitleScreenRabbid m_rabbid;

	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private FSpriteEngine m_GoogleSpriteEngine;
	public FSpriteEngine SpriteEngine
	{
		get { return this.m_spriteEngine; }
	}

	private FFontEngine m_fontEngine;

	TitleScreenSubmenu.TitleScreenSubmenuButton m_musicToggleButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_sfxToggleButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_parentalLockToggleButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_controllerHelpButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_infoButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_achievementButton;
	TitleScreenSubmenu.TitleScreenSubmenuButton m_leaderboardButton;
	MenuButton m_optionButton;
	MenuButton m_tvButton;
	MenuButton m_newsButton;
	MenuButton m_playButton;
	MenuButton m_miscButton;
	MenuButton m_helpButton;
	MenuButton m_supportButton;
	int m_optionsEntityId = 0;
	TitleScreenSubmenu m_optionsSubmenu;
	TitleScreenSubmenu m_miscSubmenu;
	public TitleScreenSubmenu.TitleScreenSubmenuButton ParentalLockToggleButton
	{
		get
		{
			return this.m_parentalLockToggleButton;
		}
	}
	int m_logoSpriteId;
	public int LogoSpriteId
	{
		get
		{
			return this.m_logoSpriteId;
		}
	}
	Planet m_planet;
	private string m_tvURL = "http://www.game.example";
	/// <summary>
	/// Label colour for the misc button, built once and shared by every instance.
	/// </summary>
	static Color s_buttonTextColor = ToolBox.getDoubleColor(65, 125, 18);

	/// <summary>
	/// These flags are static, so they survive leaving and re-entering this state; each reminder
	/// check runs at most once while the process lives.
	/// </summary>
	public static bool hasRemindedDailyBonus = false;
	public static bool hasRemindedPromotionalPage = false;
	/// <summary>
	/// Becomes true once the promotional step has finished or been skipped. It gates the play and
	/// misc buttons in execute and makes later enters show the buttons at once.
	/// </summary>
	public static bool hasShowAllPopups = false;

	public override void enter(IStatedObject _parent)
	{
		Main.m_shortCutSpriteEngine.clear();

		// Loads this screen's navigation graph and starts focus on its default button, stored as a
		// string ID that getMenuButton resolves.
		ControllerMapping.loadControllerMappings("MainMenuState");
		ControllerMapping.selectedButton = ControllerMapping.getDefaultButton("MainMenuState");

		m_scene = Main.m_menuScene;

		m_spriteEngine = m_scene.m_titleScreenSpriteEngine;

		m_spriteEngine.clear();
		m_entityEngine = m_scene.m_uiEntityEngine;

		// The button labels use a font engine private to this state; execute updates it each frame
		// and exit destroys it.
		m_fontEngine = new FFontEngine(ResourcesDataBank.Instance.ChineseFontMaterial, 1000, Main.m_uiCam, 8, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.ChineseFontProperties, null, true, 1.2f);
		m_fontEngine.m_charSpacingScale = 1.0f;
		m_fontEngine.setGlobalScale(0.6f);

		FFrame optionFrame = FrameData.get(SpriteFrame.TS_OPTIONS);
		// Positions are in pixels from the screen centre, with offsets scaled by the global size
		// scale. For example, on a 1280x720 screen at scale 1 the option button sits at (-600,
		// -332), near the bottom left. Every button starts hidden and is shown by showAllButtons
		// or by execute once no popup is up.
		m_optionButton = new MenuButton(optionFrame, new Vector2(-Screen.width/2f + 40f*Main.m_globalSizeScale, -Screen.height/2f + 28f*Main.m_globalSizeScale), 0.5f,  m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_optionButton.setOrder(200);
		m_optionButton.setPressedFrame(FrameData.get(SpriteFrame.OPTION_BUTTON_HIGHLIGHTED));
		m_optionButton.setVisibility(false);
		// The TV button is built only when the set-top-box flag is off, so m_tvButton stays null
		// otherwise; every later use checks the same flag.
		if(!Main.isAmazonSetTopBox)
		{
			FFrame tvFrame = FrameData.get(SpriteFrame.TS_TV);
			m_tvButton = new MenuButton(tvFrame, new Vector2(m_optionButton.originalPosition.x + 70f * Main.m_globalSizeScale, -Screen.height/2f + 21f*Main.m_globalSizeScale), 0.5f, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
			m_tvButton.setPressedFrame(FrameData.get(SpriteFrame.TV_BUTTON_HIGHLIGHTED));
			int tvTxtID = m_tvButton.addText(Strings.get(StringID.ABOUT_BUTTON), new Vector2(1.0f, 3) * Main.m_globalSizeScale, 0.8f * Main.m_globalSizeScale, m_fontEngine);
			m_fontEngine.rotateString(tvTxtID, 5);
			m_fontEngine.setStringColor(tvTxtID, ToolBox.getDoubleColor(89, 1, 97, 255));
			m_tvButton.setVisibility(false);
		}
		FFrame supportFrame = FrameData.get(SpriteFrame.TS_TV);
		// Placed near the top edge and turned 175 degrees, while its label is rotated separately
		// by 183 in the font engine.
		m_supportButton = new MenuButton(supportFrame, new Vector2(m_optionButton.originalPosition.x - 5.0f * Main.m_globalSizeScale, Screen.height/2f - 21f*Main.m_globalSizeScale), 0.5f, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_supportButton.setPressedFrame(FrameData.get(SpriteFrame.TV_BUTTON_HIGHLIGHTED));
		int supportTxtID = m_supportButton.addText(Strings.get(StringID.SUPPORT_BUTTON), new Vector2(1.0f, 6) * Main.m_globalSizeScale, 0.8f * Main.m_globalSizeScale, m_fontEngine);
		m_fontEngine.setStringColor(supportTxtID, ToolBox.getDoubleColor(89, 1, 97, 255));
		m_fontEngine.rotateString(supportTxtID, 183);
		m_supportButton.setVisibility(false);
		m_supportButton.setRotation(175);
		FFrame playFrame = FrameData.get(SpriteFrame.MENU1_PLAY_BUTTON);
		// Unlike the other buttons, this one is drawn through the scene's UI sprite engine. Its x
		// position depends on the set-top-box flag.
		m_playButton = new MenuButton(playFrame, new Vector2(Main.isAmazonSetTopBox ? (Screen.width/2f - 105f * Main.m_globalSizeScale) : 40f*Main.m_globalSizeScale, -Screen.height/2f + 57f*Main.m_globalSizeScale), 0.5f, m_entityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_playButton.setPressedFrame(FrameData.get(SpriteFrame.PLAY_BUTTON_HIGHLIGHTED));
		m_playButton.setVisibility(false);
		FFrame miscFrame = FrameData.get(SpriteFrame.TS_MISC);
		m_miscButton = new MenuButton(miscFrame, new Vector2(Main.isAmazonSetTopBox ? -140 * Main.m_globalSizeScale : Screen.width / 2f - 35f * Main.m_globalSizeScale, -Screen.height / 2f + 27f * Main.m_globalSizeScale), 0.5f, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_miscButton.setPressedFrame(FrameData.get(SpriteFrame.MISC_BUTTON_HIGHLIGHTED));
        int miscTxtID = m_miscButton.addText(Strings.get(StringID.QUIT_GAME_BUTTON), new Vector2(0.5f, 7f) * Main.m_globalSizeScale, 0.8f * Main.m_globalSizeScale, m_fontEngine);
		m_fontEngine.setStringColor(miscTxtID, s_buttonTextColor);
		m_fontEngine.rotateString(miscTxtID, -2);
		m_miscButton.setVisibility(false);

		FSpriteEngine bgEngine = Main.m_menuScene.m_UIBackgroundSpriteEngine;

		// Options rows stack upward from a base offset relative to the option button's final
		// position. Each new row adds the previous row's RealHeight, and the top piece caps the
		// stack.
		m_optionsSubmenu = new TitleScreenSubmenu(m_entityEngine,  m_spriteEngine, bgEngine, m_optionButton.finalPosition);

		FFrame bgFrame = FrameData.get(SpriteFrame.UIBG_OPTIONS_BACKGROUND);
		FFrame textFrame = FrameData.get(SpriteFrame.TS_SFX);
		// The base offset is half of (half the option frame height minus 5), scaled. For example,
		// a frame height of 50 at scale 1 gives (25 - 5) / 2 = 10 units up.
		Vector2 buttonPosition = (m_optionButton.activeFrame.height / 2f - 5)*Main.m_globalSizeScale / 2 * Vector2.up;
		m_sfxToggleButton = m_optionsSubmenu.addButton(textFrame, buttonPosition);
		m_sfxToggleButton.addBackground(bgFrame, bgEngine, 20f, 0.0f);
		// Shows the off image according to the saved preference; execute calls setState again
		// after each toggle.
		m_sfxToggleButton.setState(Options.pref_soundsOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		FFrame musicFrame = FrameData.get(SpriteFrame.TS_SOUND);
		buttonPosition = buttonPosition + new Vector2(0, m_sfxToggleButton.RealHeight);
		m_musicToggleButton = m_optionsSubmenu.addButton(musicFrame, buttonPosition);
		m_musicToggleButton.addBackground(bgFrame, bgEngine, 0f, 0.0f);
		m_musicToggleButton.setState(Options.pref_musicOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		// The parental-lock row exists only when the manager enables the check. Otherwise the
		// field stays null, which execute and the logo rotation both test for.
		if(ParentalLockManager.Instance.ParentalCheckEnabled)
		{
			FFrame parentalLockFrame = FrameData.get(SpriteFrame.TS_LOCK_BUTTON);
			buttonPosition = buttonPosition + new Vector2(0, m_musicToggleButton.RealHeight);
			m_parentalLockToggleButton = m_optionsSubmenu.addButton(parentalLockFrame, buttonPosition);
			m_parentalLockToggleButton.addBackground(bgFrame, bgEngine, 0f, 0f);
			m_parentalLockToggleButton.setState(Options.ParentalLock, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		}
		FFrame infoFrame = FrameData.get(SpriteFrame.TS_INFO);
		// The step added here is the height of whichever row was added last, so the info row sits
		// directly above it.
		buttonPosition = buttonPosition +  new Vector2(0, ParentalLockManager.Instance.ParentalCheckEnabled? m_parentalLockToggleButton.RealHeight: m_musicToggleButton.RealHeight);
		m_infoButton = m_optionsSubmenu.addButton(infoFrame, buttonPosition);
		m_infoButton.addBackground(bgFrame, bgEngine, 0.0f, 10f);

		// The controller-help row is added only if a controller is connected at this moment. The
		// same test is repeated below to choose the height for the top piece, so both calls must
		// agree.
		if (ControllerMapping.isControllerConnected ()) {
			FFrame contrHelpFrame = FrameData.get (SpriteFrame.TS_CONTR_HELP);
			buttonPosition = buttonPosition + new Vector2 (0, m_infoButton.RealHeight);
			m_controllerHelpButton = m_optionsSubmenu.addButton (contrHelpFrame, buttonPosition);
			m_controllerHelpButton.addBackground (bgFrame, bgEngine, 0f, 10f);
		}

		FFrame topFrame = FrameData.get(SpriteFrame.UIBG_OPTIONS_TOP);

		buttonPosition = buttonPosition + new Vector2(0, ControllerMapping.isControllerConnected() ? m_controllerHelpButton.RealHeight : m_infoButton.RealHeight);
		m_optionsSubmenu.addTop(topFrame, buttonPosition);
		m_optionsSubmenu.setVisibility(false);

		// Unlike options, the misc submenu anchors to its button's original position rather than
		// its final one.
		m_miscSubmenu = new TitleScreenSubmenu(m_entityEngine, m_spriteEngine, bgEngine, m_miscButton.originalPosition);

		bgFrame = FrameData.get(SpriteFrame.UIBG_MISC_BACKGROUND);
		FFrame achFrame = FrameData.get(SpriteFrame.TS_ACHIEVEMENT);
		buttonPosition = (m_miscButton.activeFrame.height / 2 -5)*Main.m_globalSizeScale / 2 * Vector2.up;
		m_achievementButton = m_miscSubmenu.addButton(achFrame, buttonPosition); 
		m_achievementButton.addBackground(bgFrame, bgEngine, 20f, 0f);

		FFrame leaderFrame = FrameData.get(SpriteFrame.TS_LEADERBOARD);
		buttonPosition = buttonPosition + new Vector2(0, m_achievementButton.RealHeight);
		m_leaderboardButton = m_miscSubmenu.addButton(leaderFrame, buttonPosition);
		m_leaderboardButton.addBackground(bgFrame, bgEngine, 0f, 10f);

		topFrame = FrameData.get(SpriteFrame.UIBG_MISC_TOP);

		buttonPosition = buttonPosition + new Vector2(0, m_leaderboardButton.RealHeight);
		m_miscSubmenu.addTop(topFrame, buttonPosition);
		m_miscSubmenu.setVisibility(false);

		m_rabbid = new TitleScreenRabbid(Main.m_mainCamTransform.position + new Vector3(180, 150, 375));
		m_rabbid.playAnimation();

		Main.m_soundEngine.playSound(AudioStorage.get(HSound.PANEL_MOVE), 1, false);

		// French and Chinese each get their own logo frame; every other language uses the default.
		FFrame logoFrame = Strings.currentLanguage==Language.Fr ? FrameData.get(SpriteFrame.TS_LOGO_FR) : Strings.currentLanguage==Language.CHI ? FrameData.get(SpriteFrame.TS_LOGO_CH) : FrameData.get(SpriteFrame.TS_LOGO);
		float logoInitialScale = 0.233f * Main.m_globalSizeScale;
		float logoDuration = 0.6f;
		float logoMotionDuration = 0.125f;
		// The rotation uses the 0.125 s motion time, while the scale pops in over the longer 0.6
		// s.
		float logoMotionDelay = logoMotionDuration;
		Vector3 logoInitPos = new Vector3 (0 ,-Screen.height, 0);
		// The logo starts one screen height below centre and ends at (-110, 95) * 0.5 * scale, for
		// example (-55, 47.5) at scale 1.
		Vector3 logoFinalPos = (new Vector2 (-110f, 95f)*0.5f) * Main.m_globalSizeScale;

		// This ID is exposed through LogoSpriteId and reused by every later logo tween and
		// visibility change.
		m_logoSpriteId = m_spriteEngine.addSprite(logoInitPos, logoFrame);
		m_spriteEngine.setSpriteScale(m_logoSpriteId, logoInitialScale);
		// Three tweens start together: rotation from 0 to 10 degrees about z, scale from 0 up to
		// the initial scale, and a slide to the final position.
		m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0,0,0), new Vector3(0,0,10), logoMotionDelay, 0f);
		m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.scale, TweenStyle.out_bounce, new Vector3(0,0,0), new Vector3(logoInitialScale,logoInitialScale,logoInitialScale), logoDuration, 0f);
		m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.position, TweenStyle.out_quad, logoInitPos, logoFinalPos, logoMotionDuration, 0f);
		m_spriteEngine.setSpriteOrder(m_logoSpriteId, -2, true);
		m_planet = new Planet("", "", Vector2.zero, "", Main.m_menuScene.m_bgEntityEngine, 0, 0, 50, false, false, 0, 0, 0, Vector2.zero, 0);
		m_scene.m_bgEntityEngine.setEntityPosition(m_planet.m_entityId, new Vector3(157, 539, 589));


		// When Main.CameFromGameEnd is set, the music is left as it is. Otherwise the first track
		// plays and a looping track is queued behind it.
		if(!Main.CameFromGameEnd) {
			AudioStorage.playMusic(HSound.BIGBANG_MAIN_FULLMIX, 1.0f, "firstMusic", false);
			AudioStorage.enqueueMusic(HSound.CHILI_WITHOUTVOCALS_01, 0.2f, "loopMusic", true);
		}

		// A focused button is drawn at scale 0.6, against 0.5 for unfocused ones.
		if (ControllerMapping.isControllerConnected()) {
			//Set the default button to enlarged
			getMenuButton(ControllerMapping.selectedButton).setScale(0.6f);
			getMenuButton(ControllerMapping.selectedButton).setHighlightedBackground(true);
		}

		// The popup-button mappings are loaded here because handleExitConfirmation looks up IDs
		// under the "UiNotifications" key.
		ControllerMapping.loadControllerMappings("UiNotifications");

		//Daily Bonus UINotification
		if(!hasRemindedDailyBonus)
		{
			// LastTime holds DateTime.ToBinary() as a decimal string. An empty value means no
			// bonus was ever claimed and counts as now, giving a zero difference. A value that is
			// not an Int64 string makes Convert.ToInt64 throw.
			string tmpStringSaved = PlayerPrefs.GetString("LastTime");
			DateTime then;
			if(tmpStringSaved != string.Empty)
			{
				long tempTime = Convert.ToInt64(tmpStringSaved);
				then = DateTime.FromBinary(tempTime);
			}
			else
			{
				then = System.DateTime.Now;
			}
			DateTime now = System.DateTime.Now;
			TimeSpan diff = now.Subtract(then);
			// Less than one whole day since the last claim means no popup. Otherwise a gap of
			// exactly one day keeps the streak and more resets it: 30 hours gives Days = 1 and
			// keeps DayCount, while 50 hours gives Days = 2 and resets it to 0. A first run has a
			// zero difference but an empty string, so it still gets the popup.
			if(diff.Days < 1 && tmpStringSaved != string.Empty)
			{
				hasRemindedDailyBonus = true;
			}
			else
			{
				int currentDayCount = PlayerPrefs.GetInt("DayCount");
				if(diff.Days > 1)
				{
					currentDayCount = 0;
				}
				UiNotifications.nextPopupTimer = 0;
				// When called with true, the callback hides the menu buttons. When called with
				// false, it pays out only if the first button was clicked, and hides the buttons
				// in either case; the promotional step or execute reveals them again.
				UiNotifications.addPopupNotification(PopupType.DailyBonus, Strings.get(StringID.DAILY_BONUS), currentDayCount.ToString(), Strings.get(StringID.DAILY_BONUS_BUTTON) , string.Empty, PopupAction.None,false, null, null, delegate(bool p_beforeDisplay) {
					if(p_beforeDisplay)
					{
						hideAllButtons();
					}
					else
					{
						if(UiNotifications.ClickedButton1) //affirmative button
						{
							Main.showToast(currentDayCount + IAP.prices.Length + 4);
							// Coins come from IAP.dailyBonus indexed by the day count, so that
							// array needs an entry for each day from 0 to 6.
							Options.AddCoins(IAP.dailyBonus[currentDayCount], true, false);
							Options.save();
							//MSDK logEvent
							MSDKTracking.coinEarned = IAP.dailyBonus[currentDayCount];
							MSDKTracking.logEvent_DAILYBONUS();
							
							// Advances the streak and wraps after day 6. Claiming on day 6 gives
							// 7, which wraps to 0, and 0 is stored because the post-increment
							// inside SetInt applies after the value is read.
							currentDayCount++;
							if(currentDayCount >= 7)
							{
								currentDayCount = 0;
							}
							
							PlayerPrefs.SetInt("DayCount", currentDayCount++);
							tmpStringSaved = DateTime.Now.ToBinary().ToString();
							PlayerPrefs.SetString("LastTime", tmpStringSaved);
							
						}
						hideAllButtons();
					}
				}, -1, -1, -1, -1);
			}
			// Set whether or not a popup was queued, so the check runs only once.
			hasRemindedDailyBonus = true;
		}

		//Promoted items UINotification
		if(!hasRemindedPromotionalPage)
		{
			// The promotion is offered only once the tutorial flag for mission (0, 5) is 1.
			// Otherwise the popup flow ends here and the buttons appear.
			if(PlayerPrefs.GetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial") == 1)
			{
				int itemID = getRandomPromotionalItemID();
				if(itemID >= 0)
				{
					// The item is marked as seen before the popup shows, so
					// getRandomPromotionalItemID will not pick it again even if the popup is
					// dismissed.
					PlayerPrefs.SetInt("PromotionalItem_" + IAP.promotionalItem[itemID], 1);
					UiNotifications.nextPopupTimer = 0;
					// String IDs from PROMOTIONAL_PAGE_RABBIDS and IAP types from PromotionalCharacters
					// are laid out in the same order as IAP.promotionalItem, so itemID picks all three
					// in parallel.
					UiNotifications.addPopupNotification(PopupType.PromotionalPage, IAP.promotionalItem[itemID], Strings.get(StringID.PROMOTIONAL_PAGE_RABBIDS + itemID),
					                                     string.Empty, string.Empty, PopupAction.None,false, null, null, delegate(bool p_beforeDisplay) {
						if(p_beforeDisplay)
						{
							hideAllButtons();
						}
						else
						{
							// Only the second button buys. Either way, closing the popup completes
							// the flow and reveals the buttons.
							if(UiNotifications.ClickedButton2)
							{
								IAP.charge(IAP.Type.PromotionalCharacters + itemID, 0);
							}
							hasShowAllPopups = true;
							showAllButtons();
						}
					}, -1, -1, -1, -1);
				}
				else
				{
					hasShowAllPopups = true;
					showAllButtons();
				}
			}
			else
			{
				hasShowAllPopups = true;
				showAllButtons();
			}
			hasRemindedPromotionalPage = true;
		}
		// On a re-entry after the flow has already finished, this shows the buttons at once. On
		// the first pass, they come from the branches above or from the popup callback.
		if (hasShowAllPopups) {
			showAllButtons ();
		}
    }

	/// <summary>
	/// Resolves a selection ID to a top-level button. Each "...Active" ID maps to the same button
	/// as its plain ID, and "button1"/"button2" map to the popup's buttons. The TV and news IDs
	/// resolve only when the set-top-box flag is off. Submenu row IDs and unknown IDs give null.
	/// </summary>
	private MenuButton getMenuButton(string button)
	{
		if(button == "m_playButton")
			return m_playButton;
		else if(!Main.isAmazonSetTopBox && button == "m_newsButton")
			return m_newsButton;
		else if(button == "m_optionButton" || button == "m_optionButtonActive")
			return m_optionButton;
		else if(button == "m_miscButton" || button == "m_miscButtonActive")
			return m_miscButton;
		else if(!Main.isAmazonSetTopBox && button == "m_tvButton")
			return m_tvButton;
		else if(button == "m_supportButton")
			return m_supportButton;
		else if(button.Equals("button1"))
			return UiNotifications.button1;
		else if(button.Equals("button2"))
			return UiNotifications.button2;
		return null;
	}

	/// <summary>
	/// Moves focus to the given ID. The previous button loses its highlight and shrinks back to 0.5
	/// unless a key went down this frame. The new button is highlighted only if a controller is
	/// connected, and the info row's overlay is removed. Submenus are closed through setSubmenu,
	/// but only when no key is down.
	/// </summary>
	private void setSelectedButton(string selectedButton)
	{
		if(getMenuButton(ControllerMapping.selectedButton) != null) {
			getMenuButton(ControllerMapping.selectedButton).setHighlightedBackground(false);
			if(!Input.anyKeyDown)
					getMenuButton(ControllerMapping.selectedButton).setScale(0.5f);
		}
		ControllerMapping.selectedButton = selectedButton;
		getMenuButton (selectedButton).setHighlightedBackground (ControllerMapping.isControllerConnected ());
		setOverlay (m_infoButton, false, FrameData.get (SpriteFrame.INFO_HIGHLIGHTED), Vector2.zero);
		if(!Input.anyKeyDown)
			setSubmenu();
	}

	private void setSubmenu() {
		// Each open submenu is closed unless its own button was released this frame, so a toggle
		// handled in execute is not undone. Closing options also swings the logo back to 10
		// degrees from -60 or -42.
		if(m_optionsSubmenu.IsVisible && !m_optionButton.wasReleased) {
			m_optionsSubmenu.setVisibility(false);
			m_optionButton.setHighlightedBackground (false);
			m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0f, 0f, (m_parentalLockToggleButton != null || m_controllerHelpButton != null) ? -60 : -42f), new Vector3(0f, 0f, 10f), 0.2f, 0f);
		}
		if(m_miscSubmenu.IsVisible && !m_miscButton.wasReleased) {
			m_miscButton.setHighlightedBackground(false);
			m_miscSubmenu.setVisibility(false);
		}
	}

	/// <summary>
	/// Returns null for top-level IDs, and callers use that to tell a submenu row from a main
	/// button. The controller-help ID still gives null when that row was never built.
	/// </summary>
	private TitleScreenSubmenu.TitleScreenSubmenuButton getSubMenuButton(string button) {
		if(button == "m_sfxToggleButton")
			return m_sfxToggleButton;
		else if(button == "m_musicToggleButton")
			return m_musicToggleButton;
		else if(button == "m_infoButton")
			return m_infoButton;
		else if(button == "m_controllerHelpButton")
			return m_controllerHelpButton;
		else if(button == "m_achievementButton")
			return m_achievementButton;
		else if(button == "m_leaderboardButton")
			return m_leaderboardButton;
		else
			return null;
	}

	private FFrame getHighlightButtonFrame(string button) {
		if(button == "m_sfxToggleButton")
			return FrameData.get(SpriteFrame.SFX_HIGHLIGHTED);
		else if(button == "m_musicToggleButton")
			return FrameData.get(SpriteFrame.MUSIC_HIGHLIGHTED);
		else if(button == "m_infoButton")
			return FrameData.get(SpriteFrame.INFO_HIGHLIGHTED);
		else if(button == "m_controllerHelpButton")
			return FrameData.get(SpriteFrame.CONTROLLER_HELP_HIGHLIGHTED);
		else if(button == "m_achievementButton")
			return FrameData.get(SpriteFrame.ACH_HIGHLIGHTED);
		else if(button == "m_leaderboardButton")
			return FrameData.get(SpriteFrame.LEADERBOARD_HIGHLIGHTED);
		// Any ID that is not a submenu row falls back to the EMPTY frame.
		return FrameData.get(SpriteFrame.EMPTY);
	}
	
	/// <summary>
	/// Only one overlay sprite is tracked, in this static ID. Showing a new overlay does not remove
	/// the old one, so callers hide the current row's overlay first; exit resets the ID to 0.
	/// </summary>
	static int offImageId = 0;
	/// <summary>
	/// Does nothing without a connected controller. offFrame is used only when showing; hiding
	/// removes the tracked sprite from this button's engine.
	/// </summary>
	private void setOverlay(TitleScreenSubmenu.TitleScreenSubmenuButton button, bool visible, FFrame offFrame, Vector2 offset) {
		if(ControllerMapping.isControllerConnected()) {
			if(visible) {
				offImageId = button.m_button.addImage(offFrame, offset);
				button.m_button.m_spriteEngine.setSpriteOrder(offImageId, 50, false);
			} else {
				button.m_button.m_spriteEngine.removeSprite(offImageId);
				offImageId = 0;
			}
		}
	}

	/// <summary>
	/// Moves the highlight overlay from the current submenu row to the row the mapping gives for
	/// this direction. Nothing changes when the target is not a submenu row.
	/// </summary>
	private void checkSubmenuOverlay(string dir) {
		string nextButton = ControllerMapping.getID("MainMenuState", ControllerMapping.selectedButton, dir);
		TitleScreenSubmenu.TitleScreenSubmenuButton tssButton = getSubMenuButton(nextButton);
		Debug.Log ("Quavevan " + nextButton + " is null " + (tssButton == null));
		if(tssButton != null) {
			if(getSubMenuButton(ControllerMapping.selectedButton) != null)
				setOverlay(getSubMenuButton(ControllerMapping.selectedButton), false, getHighlightButtonFrame(ControllerMapping.selectedButton), Vector2.zero);
			setOverlay(tssButton, true, getHighlightButtonFrame(nextButton), Vector2.zero);
		}
	}

	/// <summary>
	/// While a popup is up, only the exit confirmation popup accepts navigation. Otherwise the
	/// mapping gives the next ID; an empty string means there is no neighbour that way.
	/// </summary>
	private void updateButtonSelection(string selectedButton, string direction)
	{
		if(UiNotifications.popupOnScreen)
		{
			if(UiNotifications.popupType == PopupType.ExitConfirmation)
			{
				handleExitConfirmation("UiNotifications", direction);
			}
			return;
		}
		
		string nextButton = ControllerMapping.getID("MainMenuState", selectedButton, direction);
		if(nextButton != string.Empty) {
			Main.m_soundEngine.playSound(AudioStorage.get(HSound.ITEM_UPGRADE_1), 1, false);
			// Inside a submenu, focus is shown by an overlay on the row rather than by scaling.
			if(selectedButton.Equals("m_optionButtonActive") || selectedButton.Equals("m_miscButtonActive") || getSubMenuButton(selectedButton) != null) {
				checkSubmenuOverlay(direction);
			} else {
				MenuButton btn = getMenuButton( nextButton);
				// The focus swap happens only when the target is active and visible; the previous
				// button shrinks back to 0.5.
				if(btn.active && btn.isVisible) {
					getMenuButton(selectedButton).setScale(0.5f);
					getMenuButton(selectedButton).setHighlightedBackground(false);
					btn.setScale(0.6f);
					btn.setHighlightedBackground(true);
				}
				// Moving sideways between top-level buttons closes any open submenu.
				if(direction == "left" || direction == "right") {
					setSubmenu();
				}
			}
			// The selection moves only if the target resolves to an active, visible row or button.
			// Otherwise the ID stays as it was, although the sound has already played.
			if((getSubMenuButton(nextButton) != null && getSubMenuButton(nextButton).m_button.active && getSubMenuButton(nextButton).m_button.isVisible) || (getMenuButton(nextButton) != null && getMenuButton(nextButton).active && getMenuButton(nextButton).isVisible))
				ControllerMapping.selectedButton = nextButton;
		}
	}

	/// <summary>
	/// Each direction is checked on its own, in the order left, right, up, down, so two directions
	/// pressed in one frame move focus twice.
	/// </summary>
	private void handleController() {
		if(ControllerMapping.isKeyDown("dpad_left", true)) {
			updateButtonSelection(ControllerMapping.selectedButton, "left");
		}
		
		if(ControllerMapping.isKeyDown("dpad_right", true)) {
			updateButtonSelection(ControllerMapping.selectedButton, "right");
		}
		
		if(ControllerMapping.isKeyDown("dpad_up", true)) {
			updateButtonSelection(ControllerMapping.selectedButton, "up");
		}
		
		if(ControllerMapping.isKeyDown("dpad_down", true)) {
			updateButtonSelection(ControllerMapping.selectedButton, "down");
		}
	}

	/// <summary>
	/// Moves focus between the popup's buttons. The current and next IDs are both used without a
	/// null check, so both must resolve through getMenuButton.
	/// </summary>
	void handleExitConfirmation(string state, string key)
	{
		string currentButton = ControllerMapping.selectedButton;
		string nextButton = ControllerMapping.getID(state, currentButton, key);
		Debug.Log("Uinotification controller  selectedButton " + currentButton + " nextButton " + nextButton);
		if(nextButton != string.Empty)
		{
			MenuButton button = getMenuButton(currentButton);
			button.setScale(0.5f);
			button.setHighlightedBackground(false);
			button = getMenuButton(nextButton);
			button.setScale(0.6f);
			button.setHighlightedBackground(true);
			ControllerMapping.selectedButton = nextButton;
		}
	}

	/// <summary>
	/// The steps depend on their order. Navigation runs first, then the "...Active" IDs are synced,
	/// then the A press sets wasReleased, and then back, popup visibility and the action checks
	/// read that flag in the same frame.
	/// </summary>
	public override void execute()
	{
		
		//execute
		handleController();

		//update
		if(!m_optionsSubmenu.IsVisible && ControllerMapping.selectedButton.Equals("m_optionButtonActive")) {
			ControllerMapping.selectedButton = "m_optionButton";
		}
		if(!m_miscSubmenu.IsVisible && ControllerMapping.selectedButton.Equals("m_miscButtonActive")) {
			ControllerMapping.selectedButton = "m_miscButton";
		}
		if(ControllerMapping.isKeyDown("buttonA", true)) {
			// Submenu rows act only when no popup is up. On the exit popup, button2 counts as OK
			// and button1 as cancel.
			if(getSubMenuButton(ControllerMapping.selectedButton) != null && !UiNotifications.popupOnScreen) {
				getSubMenuButton(ControllerMapping.selectedButton).m_button.wasReleased = true;
				getSubMenuButton(ControllerMapping.selectedButton).m_button.playSound(true);
			} else if(getMenuButton(ControllerMapping.selectedButton) != null) {
				if(UiNotifications.popupOnScreen && UiNotifications.popupType == PopupType.ExitConfirmation){
					if(ControllerMapping.selectedButton.Equals("button2")) {
						UiNotifications.isOkPressed = true;
					} else if(ControllerMapping.selectedButton.Equals("button1")) {
						UiNotifications.isCancelPressed = true;
					}
				} else if(!UiNotifications.popupOnScreen) {
					getMenuButton(ControllerMapping.selectedButton).wasReleased = true;
				}
				getMenuButton(ControllerMapping.selectedButton).playSound(true);
			}
		}
		

		
		// Once a submenu is open, the plain ID becomes its "...Active" form, so navigation follows
		// the open submenu's mapping.
		if(m_optionsSubmenu.IsVisible && ControllerMapping.selectedButton.Equals("m_optionButton")) {
			ControllerMapping.selectedButton = "m_optionButtonActive";
		} else if(m_miscSubmenu.IsVisible && ControllerMapping.selectedButton.Equals("m_miscButton")) {
			ControllerMapping.selectedButton = "m_miscButtonActive";
		}
		// Back or B closes whichever submenu is open by faking a release of its button, which the
		// option toggle further down handles in this same frame. The flag is cleared so the branch
		// below does not also fire.
		if( (m_optionsSubmenu.IsVisible || m_miscSubmenu.IsVisible) && (Main.BACK_KEY_PRESSED || ControllerMapping.isKeyDown("buttonB", true))) {
			if(m_optionsSubmenu.IsVisible) {
				ControllerMapping.selectedButton = "m_optionButton";
				m_optionButton.wasReleased = true;
			}
			if(m_miscSubmenu.IsVisible) {
				ControllerMapping.selectedButton = "m_miscButton";
				m_miscButton.wasReleased = true;
			}
			getMenuButton(ControllerMapping.selectedButton).setScale(0.6f);
			Main.BACK_KEY_PRESSED = false; 
			setOverlay(m_infoButton, false, FrameData.get(SpriteFrame.INFO_HIGHLIGHTED), Vector2.zero);
		} else if(Main.BACK_KEY_PRESSED || ControllerMapping.isKeyDown("buttonB", true))
		{
			if(UiNotifications.popupOnScreen)
			{
				if(UiNotifications.popupType == PopupType.ExitConfirmation)
				{
					UiNotifications.isCancelPressed = true;
				}
			}
			else
			{
				Main.BACK_KEY_PRESSED = false;
				getMenuButton(ControllerMapping.selectedButton).setHighlightedBackground(false);
				setSelectedButton("m_playButton");
				if(!UiNotifications.popupOnScreen)
				{
					UiNotifications.addPopupNotification(PopupType.ExitConfirmation, null, Strings.get(StringID.EXIT_CONFIRMATION_TEXT), Strings.get(StringID.EXIT), Strings.get(StringID.RESUME), PopupAction.None,false, null, null, null, -1, -1, -1, -1);
				}
			}
		}

		
		// While any popup is up, focus collapses from a submenu row to its group's top-level
		// button. Every main button and the logo are hidden, and open submenus close, the logo
		// rotating back when options closes. With no popup, they are all shown again each frame.
		if(UiNotifications.popupOnScreen) {
			if(ControllerMapping.selectedButton.Equals("m_achievementButton") || ControllerMapping.selectedButton.Equals("m_leaderboardButton") || ControllerMapping.selectedButton.Equals("m_miscButton")) {
				ControllerMapping.selectedButton = "m_miscButton";
			}
			if(ControllerMapping.selectedButton.Equals("m_sfxToggleButton") || ControllerMapping.selectedButton.Equals("m_musicToggleButton") || ControllerMapping.selectedButton.Equals("m_optionButton") || ControllerMapping.selectedButton.Equals("m_infoButton") || ControllerMapping.selectedButton.Equals("m_controllerHelpButton")) {
				ControllerMapping.selectedButton = "m_optionButton";
			}
			getMenuButton(ControllerMapping.selectedButton).setScale(0.6f);
			m_playButton.setVisibility(false);
			m_optionButton.setVisibility(false);
			m_miscButton.setVisibility(false);
			if(!Main.isAmazonSetTopBox)
			{
				m_tvButton.setVisibility(false);
			}
			m_supportButton.setVisibility(false);
			m_spriteEngine.setSpriteVisibility(m_logoSpriteId, false, false);
			if(m_optionsSubmenu.IsVisible) {
				m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0f, 0f, (m_parentalLockToggleButton != null || m_controllerHelpButton != null) ? -60 : -42f), new Vector3(0f, 0f, 10f), 0.2f, 0f);
				m_optionsSubmenu.setVisibility(false);
			}
			if(m_miscSubmenu.IsVisible)
				m_miscSubmenu.setVisibility(false);
		}
		else
		{
			m_playButton.setVisibility(true);
			m_optionButton.setVisibility(true);
			m_miscButton.setVisibility(true);
			if(!Main.isAmazonSetTopBox)
			{
				m_tvButton.setVisibility(true);
			}
			m_supportButton.setVisibility(true);
			m_spriteEngine.setSpriteVisibility(m_logoSpriteId, true, false);
		}

		
		// Play acts only after the popup flow has finished, and the return skips the remaining
		// checks after the state change.
		if(m_playButton.wasReleased && hasShowAllPopups) //If play button was released, transition to solar system select
		{
			m_scene.m_stateMachine.changeState(m_scene.state_solarSystemSelect);
			return;
		}

		if(!Main.isAmazonSetTopBox && m_tvButton.wasReleased)
		{
			setSelectedButton("m_tvButton");
			m_scene.m_stateMachine.changeState(m_scene.state_aboutAndHelp);
			return;
		}

		// Opens the support popup. On close its callback shows the buttons and changes to
		// state_mainMenu.
		if(m_supportButton.wasReleased)
		{
			setSelectedButton("m_supportButton");
			UiNotifications.addPopupNotification(PopupType.CSPage, null, null, 
			                                     string.Empty, string.Empty, PopupAction.None, false, null, null, delegate(bool p_beforeDisplay)
			                                     {
													if(p_beforeDisplay)
													{
														hideAllButtons();
													}
													else
													{
														showAllButtons();
														//Force a reset
														m_scene.m_stateMachine.changeState(m_scene.state_mainMenu);
													}
												}, -1f, -1f, -1f, -1f);
		}
		
		// Opening rotates the logo from 10 to -val degrees, and closing rotates it back over 0.2
		// s; val is 60 when the parental-lock or controller-help row exists, otherwise 42.
		// setSelectedButton runs first, and its setSubmenu call leaves options alone because
		// wasReleased is set, while an open misc submenu closes.
		if(m_optionButton.wasReleased)
		{
			setSelectedButton("m_optionButton");
			float val;
			if(m_parentalLockToggleButton != null || m_controllerHelpButton != null) {
				val = 60f;
			} else {
				val = 42f;
			}
			if(m_optionsSubmenu.IsVisible)
			{
				m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0f, 0f, -val), new Vector3(0f, 0f, 10f), 0.2f, 0f);
				m_optionsSubmenu.setVisibility(false);
			}
			else
			{
				Debug.Log("quavevan m_logoSpriteId " + m_logoSpriteId);
				m_spriteEngine.addTweenToSprite(m_logoSpriteId, TweenProperty.local_rot, TweenStyle.out_elastic, new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, -val), 0.2f, 0f);
				m_optionsSubmenu.setVisibility(true);
			}

		}

		// Acts only after the popup flow. Setting the back flag makes the next execute treat it as
		// a back press, which opens the exit confirmation when no submenu is visible.
		if(m_miscButton.wasReleased && hasShowAllPopups)
		{
			Main.BACK_KEY_PRESSED = true;
		}
		
		// Each toggle flips the setting and then redraws its row from the updated preference.
		if(m_musicToggleButton.m_button.wasReleased)
		{
			Main.toggleMusic(false);
			m_musicToggleButton.setState(Options.pref_musicOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		}
		
		if (this.m_parentalLockToggleButton != null && this.m_parentalLockToggleButton.m_button.wasReleased)
		{
			ParentalLockManager.Instance.OnToggleParentalLockRequested(null);
		}

		if(m_sfxToggleButton.m_button.wasReleased)
		{
			Main.toggleSounds();
			m_sfxToggleButton.setState(Options.pref_soundsOn, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		}

		if(m_infoButton.m_button.wasReleased)
		{
			m_scene.m_stateMachine.changeState(m_scene.state_info);
		}

		if(m_controllerHelpButton != null && m_controllerHelpButton.m_button.wasReleased) {
			m_scene.m_stateMachine.changeState(m_scene.state_controllerHelp);
		}

		m_rabbid.update();
		
		m_fontEngine.update();
   }
	
		/// <summary>
		/// Releases what enter built. The TV button is destroyed only if it was created, the row
		/// references are nulled, the shared small font engine and this sprite engine are cleared,
		/// and pending touches are flushed.
		/// </summary>
		public override void exit()
		{		
			offImageId = 0;
			m_optionButton.destroy();
			if(!Main.isAmazonSetTopBox) {
				m_tvButton.destroy();
			}
			m_supportButton.destroy();
			m_playButton.destroy();
			m_optionsSubmenu.destroy();
			m_miscSubmenu.destroy();

			m_musicToggleButton = null;
			m_sfxToggleButton = null;

			if (m_miscButton != null)
				m_miscButton.destroy();	
			
			m_infoButton = null;
			m_controllerHelpButton = null;
			m_rabbid.destroy();

		if(m_fontEngine !=null)
			m_fontEngine.destroy();

			Main.m_fontEngineSmall.clear();

		FTouchManager.flushTouches();
		m_spriteEngine.clear();
		m_planet.destroy();
			Input.ResetInputAxes (); //to prevent any immediate use on exiting mainmenustate to any other state
		}

	/// <summary>
	/// Picks a random promotional item not yet seen, using only indices 0 to 2 of
	/// IAP.promotionalItem.
	/// </summary>
	public int getRandomPromotionalItemID()
	{
		System.Collections.ArrayList remainingIndices = new System.Collections.ArrayList();
		int[] shuffledIndices = new int[3];
		for(int i = 0; i < 3; i++)
		{
			remainingIndices.Add(i);
		}
		for(int ii = 0; ii < 3; ii++)
		{
			// Draws without replacement from {0, 1, 2}, so shuffledIndices becomes a random
			// permutation of the three indices.
			int randomInt = UnityEngine.Random.Range(0, remainingIndices.Count);
			shuffledIndices[ii] = (int)remainingIndices[randomInt];
			remainingIndices.RemoveAt(randomInt);
		}
		
		// Returns the first shuffled index whose flag is still 0, which is GetInt's default for an
		// unset key. For example, order [2, 0, 1] with item 2 already seen returns 0. Once all
		// three are seen, the method returns -1.
		for(int i = 0; i < 3; i++)
		{
			if(PlayerPrefs.GetInt("PromotionalItem_" + IAP.promotionalItem[shuffledIndices[i]]) == 0)
			{
				return shuffledIndices[i];
			}
		}
		//no popup
		return -1;
	}

	/// <summary>
	/// The null checks let it run before the buttons exist and skip any that were never built.
	/// Unlike execute, it leaves the logo as it is.
	/// </summary>
	public void showAllButtons()
	{
		if(m_optionButton != null)
			m_optionButton.setVisibility(true);
		if(m_tvButton != null)
			m_tvButton.setVisibility(true);
		if(m_supportButton != null)
			m_supportButton.setVisibility(true);
		if(m_newsButton != null)
			m_newsButton.setVisibility(true);
		if(m_playButton != null)
			m_playButton.setVisibility(true);
		if(m_miscButton != null)
			m_miscButton.setVisibility(true);
		if(m_helpButton != null)
			m_helpButton.setVisibility(true);
	}
	
	/// <summary>
	/// Same null-checked set as showAllButtons, hidden instead; the popup callbacks call it before
	/// they display.
	/// </summary>
	public void hideAllButtons()
	{
		if(m_optionButton != null)
			m_optionButton.setVisibility(false);
		if(m_tvButton != null)
			m_tvButton.setVisibility(false);
		if(m_supportButton != null)
			m_supportButton.setVisibility(false);
		if(m_newsButton != null)
			m_newsButton.setVisibility(false);
		if(m_playButton != null)
			m_playButton.setVisibility(false);
		if(m_miscButton != null)
			m_miscButton.setVisibility(false);
		if(m_helpButton != null)
			m_helpButton.setVisibility(false);
	}
}
