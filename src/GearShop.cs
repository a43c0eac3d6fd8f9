using System;
using UnityEngine;

/// <summary>
/// The in-game gear shop state: the header bar with its back button, the coin counter and the bat
/// upgrade. Entered from the game, the tutorial image or the summary; its back goes to the game.
/// The statics are what the tutorial hints and pop-ups lock and set.
/// </summary>
public class GearShop : State
{
	public static bool CanChangeCategory = true;
	public static bool CanUpgradeJetpack = true;
	public static int m_selectedCategory = 0;
	public static CoinCounter m_coinCounter;
	public static GearShopHeaderBar m_headerBar;
	public static UpgradeEntry m_upgradeBat;

	private GameScene m_scene;

	/// <summary>
	/// The shop can be opened from the game scene.
	/// </summary>
	public static bool IsInGameShopActive()
	{
		return true;
	}

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		float scale = Main.m_globalSizeScale;
		MSDKTracking.enteredTimeInShop = DateTime.Now;
		MSDKTracking.numStoreVisit++;
		MSDKTracking.battingLVLEntering = RabbidItems.getBatItemLevel(false);
		MSDKTracking.propelerLVLEntering = RabbidItems.getRocketItemLevel(false);
		m_headerBar = new GearShopHeaderBar(Strings.get(StringID.UPGRADE), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall);
		m_coinCounter = new CoinCounter(new Vector2(Screen.width * 0.5f - 75f * scale, Screen.height * 0.5f - 18f * scale), m_scene.m_uiEntityEngine, m_scene.m_uiSpriteEngine, Main.m_fontEngineSmall, 0.25f, m_scene.m_shopSpriteEngine, 0);
		createBatEntry();
		Tutorial.showTutorialStartImage();
	}

	/// <summary>
	/// The bat upgrade (button, or A unless a pop-up other than a hint text is shown) and the back
	/// (button, B, back key). While a mission 8 hint blocks, the back is held, and so is the bat
	/// until its hint is on screen.
	/// </summary>
	public override void execute()
	{
		bool upgrade = m_upgradeBat.m_button.wasReleased || (ControllerMapping.isKeyDown("buttonA", true) && m_upgradeBat.m_button.active && (!UiNotifications.popupOnScreen || UiNotifications.popupType == PopupType.TextWhileActionNotCompleted));
		if (upgrade && (!Tutorial.isTutorialBlocking() || UiNotifications.popupOnScreen))
		{
			upgradeBat();
		}
		m_coinCounter.update();
		bool back = m_headerBar.m_backButton.wasReleased;
		if (!UiNotifications.popupOnScreen && (ControllerMapping.isKeyDown("buttonB", true) || Main.BACK_KEY_PRESSED))
		{
			Main.BACK_KEY_PRESSED = false;
			back = true;
		}
		if (back && !Tutorial.isTutorialBlocking())
		{
			leave();
		}
	}

	/// <summary>
	/// Pays the bat's next level and raises it with the power level, when the player has the coins
	/// and the bat is not at its last level.
	/// </summary>
	private void upgradeBat()
	{
		int prize = RabbidItems.getNextBatPrize();
		if (Options.s_coins < prize || !RabbidItems.upgradeBat())
		{
			return;
		}
		Options.AddCoins(-prize, false, false);
		Options.stat_powerLevel++;
		Options.save();
		MSDKTracking.ItemID = "BAT_LEVEL_" + (RabbidItems.getBatItemLevel(false) + 1);
		MSDKTracking.softCurrencyValue = prize;
		MSDKTracking.whereSpent = "GearShop";
		MSDKTracking.softCurrencyBuyingCount += prize;
		MSDKTracking.totalCoinsSpentInShop += prize;
		MSDKTracking.numItemBought++;
		MSDKTracking.logEvent_SECONDARY_STORE_PURCHASE();
		m_upgradeBat.destroy();
		createBatEntry();
	}

	private void createBatEntry()
	{
		int level = RabbidItems.getBatItemLevel(false);
		string name = Strings.get((StringID)Enum.Parse(typeof(StringID), "GEAR_BAT_" + (level + 1)));
		m_upgradeBat = new UpgradeEntry(FrameData.get(SpriteFrame.GEAR_BAT_BASEBALL + level), name, level, RabbidItems.MAX_BAT_LEVEL, RabbidItems.getNextBatPrize(), Vector2.zero, m_scene.m_uiEntityEngine, m_scene.m_shopSpriteEngine, Main.m_fontEngineSmall);
	}

	/// <summary>
	/// Logs the visit (and the gear change, if any) and goes back to the game; after an ended
	/// flight (entered from the summary) as a new try.
	/// </summary>
	private void leave()
	{
		MSDKTracking.timeSpentInShop = MSDKTracking.calculateTimespentinShop();
		MSDKTracking.shopTime += MSDKTracking.timeSpentInShop;
		MSDKTracking.totalShopTime += MSDKTracking.timeSpentInShop;
		MSDKTracking.logEvent_SHOP_EXIT();
		MSDKTracking.battingLVLLeaving = RabbidItems.getBatItemLevel(false);
		MSDKTracking.propelerLVLLeaving = RabbidItems.getRocketItemLevel(false);
		if (MSDKTracking.battingLVLLeaving != MSDKTracking.battingLVLEntering || MSDKTracking.propelerLVLLeaving != MSDKTracking.propelerLVLEntering)
		{
			MSDKTracking.logEvent_RABBIT_MGMT();
		}
		if (m_scene.m_flyingRabbid.HasEnded)
		{
			m_scene.m_lastMissionSucceeded = false;
			m_scene.retry();
		}
		m_scene.m_stateMachine.changeState(m_scene.state_game);
	}

	public override void exit()
	{
		m_headerBar.destroy();
		m_coinCounter.destroy();
		m_upgradeBat.destroy();
	}
}
