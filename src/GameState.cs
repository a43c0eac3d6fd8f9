using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene's state while the mission is played: the pause, reset, launch and shop buttons,
/// the coin counter, the boost slots and the refill button, then the end of the flight, which
/// records the outcome and goes to the summary.
/// </summary>
public class GameState : State
{
	public const int BOOST_SLOT_COUNT = 3;

	public BoostPanel m_boostPanel;
	public List<MenuButton> BoostSlotButtons = new List<MenuButton>();

	/// <summary>
	/// The item in each boost slot, UNDEFINED when the slot is empty.
	/// </summary>
	public ConsumableItemId[] SelectedBoosts = new ConsumableItemId[BOOST_SLOT_COUNT];
	public MenuButton m_pauseButton;
	public MenuButton m_launchButton;
	public MenuButton m_shopButton;
	public MenuButton m_resetButton;
	public MenuButton m_refillButton;
	public CoinCounter m_coinCounter;

	private GameScene m_scene;
	private bool m_isEntered = false;

	/// <summary>
	/// Refills paid in this try: the next refill costs RefillFuelPrizes at this index, capped at
	/// the last prize.
	/// </summary>
	private int m_refillCount = 0;

	/// <summary>
	/// The mission's best stars before the last flight ended; only stars above it pay a reward.
	/// </summary>
	private int m_previousBestStars = 0;

	/// <summary>
	/// The "Paused" text while the pause button holds the game, kept with its string since the
	/// font engine may be cleared.
	/// </summary>
	private int m_pausedTextId = -1;
	private FSprite m_pausedTextSprite;

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		if (m_boostPanel == null)
		{
			m_boostPanel = new BoostPanel();
		}
		bool launched = m_scene.m_flyingRabbid.m_hasBeenLaunched;
		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		float scale = Main.m_globalSizeScale;

		m_pauseButton = createButton(SpriteFrame.SYMBOL_PAUSE, new Vector2(-halfWidth + 50f * scale, halfHeight - 50f * scale));
		m_pauseButton.setVisibility(!Main.isAmazonSetTopBox);
		m_resetButton = createButton(SpriteFrame.SYMBOL_RETRY, new Vector2(-halfWidth + 110f * scale, halfHeight - 50f * scale));
		m_coinCounter = new CoinCounter(new Vector2(halfWidth - 75f * scale, halfHeight - 18f * scale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, 0);

		m_shopButton = createButton(SpriteFrame.MENU1_SHOP_BUTTON, new Vector2(-halfWidth + 60f * scale, -halfHeight + 60f * scale));
		m_shopButton.addControllerShortCut(FrameData.get(SpriteFrame.CONTROLLER_BUTTON_X), new Vector2(25f, -25f) * scale);
		m_shopButton.setVisibility(!launched);

		m_launchButton = createButton(SpriteFrame.MENU1_PLAY_BUTTON, new Vector2(0f, -halfHeight + 60f * scale));
		m_launchButton.addText(Strings.get(StringID.MD_TUT_LAUNCH), new Vector2(0f, 35f) * scale, 0.4f * scale, Main.m_fontEngineSmall);
		m_launchButton.addControllerShortCut(FrameData.get(SpriteFrame.CONTROLLER_BUTTON_A), new Vector2(25f, -25f) * scale);
		m_launchButton.setVisibility(!launched);

		m_refillButton = createButton(SpriteFrame.REFILL_ICON, new Vector2(80f * scale, -halfHeight + 60f * scale));
		m_refillButton.setVisibility(false);

		BoostSlotButtons.Clear();
		for (int i = 0; i < BOOST_SLOT_COUNT; i++)
		{
			BoostSlotButtons.Add(createSlotButton(i));
		}

		if (m_scene.m_isPaused)
		{
			showPausedText();
		}
		m_scene.GameChrono.show();
		m_isEntered = true;
	}

	private MenuButton createButton(SpriteFrame frame, Vector2 pos)
	{
		return new MenuButton(FrameData.get(frame), pos, 0.25f, m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
	}

	/// <summary>
	/// The slot's button: the empty slot opens the boost panel; a filled one shows its item and
	/// takes no touch. Slots are hidden once the flight is launched.
	/// </summary>
	private MenuButton createSlotButton(int slot)
	{
		float scale = Main.m_globalSizeScale;
		SpriteFrame frame = SpriteFrame.IGS_EMPTY_ITEM_SLOT;
		if (SelectedBoosts[slot] != ConsumableItemId.UNDEFINED)
		{
			frame = (SpriteFrame)System.Enum.Parse(typeof(SpriteFrame), "IGS_ITEM_" + SelectedBoosts[slot]);
		}
		MenuButton button = createButton(frame, new Vector2(Screen.width * 0.5f - 60f * scale, -Screen.height * 0.5f + (60f + 55f * slot) * scale));
		button.setActive(SelectedBoosts[slot] == ConsumableItemId.UNDEFINED);
		button.setVisibility(!m_scene.m_flyingRabbid.m_hasBeenLaunched);
		return button;
	}

	public override void execute()
	{
		FlyingRabbid flight = m_scene.m_flyingRabbid;
		Tutorial.update();
		if (m_boostPanel.IsShown)
		{
			m_boostPanel.update();
		}
		Timer.update(Time.deltaTime);
		m_scene.GameChrono.update();
		m_coinCounter.update();

		if (m_pauseButton.wasReleased || (Main.BACK_KEY_PRESSED && !UiNotifications.popupOnScreen))
		{
			Main.BACK_KEY_PRESSED = false;
			if (m_scene.m_isPaused)
			{
				hidePausedText();
				m_scene.resumeGame();
			}
			else
			{
				m_scene.pauseGame();
				showPausedText();
			}
		}

		if (m_launchButton.wasReleased || (ControllerMapping.isKeyDown("buttonA", true) && m_launchButton.active && m_launchButton.isVisible))
		{
			flight.launch();
			Timer.s_isRunning = !m_scene.m_isPaused;
			if (m_boostPanel.IsShown)
			{
				m_boostPanel.hide();
			}
			m_launchButton.setVisibility(false);
			m_shopButton.setVisibility(false);
			foreach (MenuButton slotButton in BoostSlotButtons)
			{
				slotButton.setVisibility(false);
			}
		}

		for (int i = 0; i < BoostSlotButtons.Count; i++)
		{
			if (BoostSlotButtons[i].wasReleased)
			{
				m_boostPanel.show();
			}
		}

		if (m_refillButton.wasReleased)
		{
			refillFuel();
		}
		m_refillButton.setVisibility(flight.m_hasBeenLaunched && flight.m_fuel <= 0f && !flight.HasEnded);

		if (m_resetButton.wasReleased)
		{
			m_scene.retry();
			m_scene.m_stateMachine.changeState(m_scene.state_game);
			return;
		}

		if (m_shopButton.wasReleased || (ControllerMapping.isKeyDown("buttonX", true) && m_shopButton.active && m_shopButton.isVisible))
		{
			m_scene.m_stateMachine.changeState(m_scene.state_inGameGear);
			return;
		}

		if (flight.HasEnded && !flight.m_isPaused)
		{
			endFlight();
		}
	}

	/// <summary>
	/// Pays the refill's prize, when the player has the coins, and fills the tank.
	/// </summary>
	private void refillFuel()
	{
		int[] prizes = GameDataBank.Instance.PrizesConfiguration.RefillFuelPrizes;
		int prize = prizes[Mathf.Min(m_refillCount, prizes.Length - 1)];
		if (Options.s_coins < prize)
		{
			return;
		}
		Options.AddCoins(-prize, false, false);
		Options.save();
		m_scene.m_flyingRabbid.refill();
		m_refillCount++;
		MSDKTracking.numRefuel++;
	}

	/// <summary>
	/// Records the flight's outcome (stars, coins, gas tanks, reward, time) and shows the summary.
	/// </summary>
	private void endFlight()
	{
		FlyingRabbid flight = m_scene.m_flyingRabbid;
		Timer.s_isRunning = false;
		m_previousBestStars = Missions.GetWonStars(Main.selectedSolarSystem, Main.selectedMission);
		int stars = flight.m_hasLanded ? flight.m_stars : 0;
		Missions.setWonStars(stars);
		m_scene.m_lastMissionSucceeded = flight.m_hasLanded;
		m_scene.m_collectedCoins = flight.m_collectedCoins;
		m_scene.m_collectedGasTanks = flight.m_collectedGasTanks;
		m_scene.m_missionCoinsEarned = GetEarnedCoins(stars, stars);
		Options.AddCoins(m_scene.m_collectedCoins + m_scene.m_missionCoinsEarned, false, false);
		Options.save();
		m_scene.m_stateMachine.changeState(m_scene.state_summary);
	}

	/// <summary>
	/// Reward coins of a won mission shown with `stars` stars, of which the first `newStars` were
	/// won in play (the rest bought): each star won in play above the mission's best before this
	/// flight pays its prize.
	/// </summary>
	public int GetEarnedCoins(int stars, int newStars)
	{
		int[] prizes = GameDataBank.Instance.PrizesConfiguration.MissionStarPrizes;
		int coins = 0;
		for (int star = m_previousBestStars + 1; star <= Mathf.Min(stars, newStars); star++)
		{
			coins += prizes[star - 1];
		}
		return coins;
	}

	/// <summary>
	/// Puts the item, once bought (active), in the first free boost slot.
	/// </summary>
	public void SetActiveBoost(ConsumableItemId id)
	{
		if (!ItemManager.Instance.m_activeItems.Contains(id))
		{
			return;
		}
		for (int i = 0; i < BOOST_SLOT_COUNT; i++)
		{
			if (SelectedBoosts[i] == ConsumableItemId.UNDEFINED)
			{
				SelectedBoosts[i] = id;
				if (m_isEntered)
				{
					BoostSlotButtons[i].destroy();
					BoostSlotButtons[i] = createSlotButton(i);
				}
				return;
			}
		}
	}

	/// <summary>
	/// Empties the boost slots and the refill count, as a new try starts.
	/// </summary>
	public void resetTry()
	{
		for (int i = 0; i < BOOST_SLOT_COUNT; i++)
		{
			SelectedBoosts[i] = ConsumableItemId.UNDEFINED;
		}
		m_refillCount = 0;
	}

	private void showPausedText()
	{
		m_pausedTextId = Main.m_fontEngineSmall.createDropShadowString(Strings.get(StringID.PAUSED), Vector2.zero, 0.8f * Main.m_globalSizeScale, Color.white, FAlign.CENTER, FAlign.CENTER);
		m_pausedTextSprite = Main.m_fontEngineSmall.m_spriteEngine.m_sprites[m_pausedTextId];
	}

	private void hidePausedText()
	{
		if (m_pausedTextId != -1 && Main.m_fontEngineSmall.m_spriteEngine.m_sprites[m_pausedTextId] == m_pausedTextSprite)
		{
			Main.m_fontEngineSmall.removeStringWithAnchor(m_pausedTextId);
		}
		m_pausedTextId = -1;
		m_pausedTextSprite = null;
	}

	/// <summary>
	/// Takes the HUD down. The fields keep the destroyed buttons, which pop-up callbacks may still
	/// touch.
	/// </summary>
	public override void exit()
	{
		m_isEntered = false;
		if (m_boostPanel.IsShown)
		{
			m_boostPanel.hide();
		}
		hidePausedText();
		m_scene.GameChrono.hide();
		m_pauseButton.destroy();
		m_resetButton.destroy();
		m_shopButton.destroy();
		m_launchButton.destroy();
		m_refillButton.destroy();
		m_coinCounter.destroy();
		foreach (MenuButton slotButton in BoostSlotButtons)
		{
			slotButton.destroy();
		}
	}
}
