/*
 * Checks the tutorial hints of system 0's missions: when each hint shows, what closes it, what it
 * grants or locks, and when its seen flag is stored. hint reads the private current pop-up through
 * reflection, and seen and hasSeen use the "<mission id>_hasSeenTutorial" preference. Each test
 * starts a mission, steps frames and taps or presses keys, then checks the hint text, coins,
 * buttons and tracking values. The theories pin the coin and power-level limits and how the
 * purchase steps lock and unlock controls.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	static GameState game()
	{
		return (GameState)Main.m_gameScene.state_game;
	}

	static FlyingRabbid flight()
	{
		return Main.m_gameScene.m_flyingRabbid;
	}

	/// <summary>
	/// The text of the pop-up on screen, or null when none is.
	/// </summary>
	static string hint()
	{
		if (!UiNotifications.popupOnScreen)
			return null;
		// GetField returns null if the private field is renamed, and the cast call then throws.
		return ((Popup)typeof(UiNotifications).GetField("s_currentPopup", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).text;
	}

	static void seen(int mission)
	{
		PlayerPrefs.SetInt(Missions.getMissionIdString(0, mission) + "_hasSeenTutorial", 1);
	}

	static bool hasSeen(int mission)
	{
		// An unset key reads as 0, so only a stored 1 counts as seen.
		return PlayerPrefs.GetInt(Missions.getMissionIdString(0, mission) + "_hasSeenTutorial") == 1;
	}

	[Fact]
	public void Mission0LaunchHintShowsAtStartAndClosesOnLaunch()
	{
		start(0, 0);
		// Two frames are enough for a mission's first hint to appear.
		frame(2);

		Assert.Equal(Strings.get(StringID.TUT_TITLE_THROW), hint());
		tap(game().m_launchButton);
		Assert.True(flight().m_hasBeenLaunched);
		Assert.Null(hint());
	}

	[Fact]
	public void Mission1PauseAlertShowsOverTheTutorialImageThenThePlayStarts()
	{
		start(0, 1);
		frame(2);

		// The pause alert is shown over the tutorial image state, and closing it moves on to play.
		Assert.IsType<TutorialImageState>(currentState());
		Assert.Equal(PopupType.Alert, UiNotifications.popupType);
		Assert.Equal(Strings.get(StringID.TUTO_PAUSE), hint());
		tap(UiNotifications.button1);
		frame();
		Assert.Null(hint());
		Assert.Same(game(), currentState());
	}

	[Fact]
	public void Mission2JetpackHintShowsOnPickUpPausesAndClosesOnATouch()
	{
		start(0, 2);
		tap(game().m_launchButton);
		flight().pickJetpack();
		frame();

		Assert.Equal(Strings.get(StringID.TUTO_TOUCH_SCREEN_JETPACK), hint());
		// The jetpack hint pauses the game; a tap anywhere on screen closes it and resumes play.
		Assert.True(Main.m_gameScene.m_isPaused);
		tap(480, 320);
		Assert.Null(hint());
		Assert.False(Main.m_gameScene.m_isPaused);
	}

	[Fact]
	public void Mission3ClearFuelThenRefillHintGrantsTheRefillAndClosesOnRefill()
	{
		start(0, 3);
		frame(2);
		Assert.Equal(Strings.get(StringID.TUTO_LEARN_FUEL), hint());
		tap(UiNotifications.button1);
		frame();
		tap(game().m_launchButton);
		frame(11);
		// 11 frames after launch, the clear-fuel hint shows, and the A key closes it.
		Assert.Equal(Strings.get(StringID.TUTO_CLEAR_FUEL), hint());
		key("A");
		Assert.Null(hint());

		flight().setFuel(0f);
		frame();
		Assert.Equal(Strings.get(StringID.TUTO_CONTROLLER_REFILL_FUEL), hint());
		// An empty tank shows the refill hint, grants 100 coins and marks the mission seen; the
		// refill then spends those 100 coins.
		Assert.Equal(100, Options.s_coins);
		Assert.True(hasSeen(3));
		frame();
		tap(game().m_refillButton);
		Assert.Null(hint());
		Assert.Equal(0, Options.s_coins);
		Assert.Equal(1, MSDKTracking.numRefuel);
	}

	[Fact]
	public void Mission4ShopHintClosesOnTheBoostPanelThenTheBuyHintOnTheBoughtBoost()
	{
		start(0, 4);
		frame(2);
		Assert.Equal(Strings.get(StringID.TUTO_COIN1), hint());

		// Tapping slot 1 opens the boost panel and brings the second hint, which marks the mission
		// seen.
		tap(game().BoostSlotButtons[1]);
		Assert.True(game().m_boostPanel.IsShown);
		frame();
		Assert.Equal(Strings.get(StringID.TUTO_COIN2), hint());
		Assert.True(hasSeen(4));
		tap(game().m_boostPanel.BuyButton);
		Assert.Null(hint());
		// The bought boost goes into slot 0 and uses the whole balance.
		Assert.Equal(ConsumableItemId.BOOST_COIN_VALUE1, game().SelectedBoosts[0]);
		Assert.Equal(1, Options.tracking_shop_boughtBoostCount);
		Assert.Equal(0, Options.s_coins);
		Assert.Equal("BOOST_COIN_VALUE1", MSDKTracking.ItemID);
		Assert.Equal("InGameShop", MSDKTracking.whereSpent);
	}

	[Fact]
	public void Mission8ShopHintOpensTheGearShopThenTheBatHintClosesOnTheUpgrade()
	{
		start(0, 8);
		frame(2);
		TutorialImageState image = Assert.IsType<TutorialImageState>(currentState());
		Assert.Equal(Strings.get(StringID.TUTO_SHOP1), hint());
		Assert.True(image.ShopButton.isBlinking);

		// The shop hint closes as the gear shop opens, and 11 frames later the bat hint grants 200
		// coins. Back and the coin counter are disabled, and the flag stays unset until the
		// upgrade.
		tap(image.ShopButton);
		Assert.IsType<GearShop>(currentState());
		Assert.Null(hint());
		frame(11);
		Assert.Equal(Strings.get(StringID.TUTO_SHOP2), hint());
		Assert.Equal(200, Options.s_coins);
		Assert.False(GearShop.m_headerBar.m_backButton.active);
		Assert.False(GearShop.m_coinCounter.m_button.active);
		Assert.True(GearShop.m_upgradeBat.m_button.isBlinking);
		Assert.False(hasSeen(8));

		tap(GearShop.m_upgradeBat.m_button);
		Assert.Null(hint());
		// The upgrade spends the 200 coins, raises the bat and power level to 1, sets the seen
		// flag and ends the blocking, which enables Back again.
		Assert.Equal(1, RabbidItems.getBatItemLevel(false));
		Assert.Equal(1, Options.stat_powerLevel);
		Assert.Equal(0, Options.s_coins);
		Assert.True(hasSeen(8));
		Assert.False(Tutorial.isTutorialBlocking());
		Assert.True(GearShop.m_headerBar.m_backButton.active);
		tap(GearShop.m_headerBar.m_backButton);
		Assert.Same(game(), currentState());
		Assert.Equal(1, MSDKTracking.battingLVLLeaving);
	}

	[Fact]
	public void Mission14BuyHintClosesOnTheBlackHoleThenTheTouchHintOnLaunch()
	{
		start(0, 14);
		frame(2);
		Assert.Equal(Strings.get(StringID.TUTO_SHOP_BLACK_HOLE), hint());
		tap(game().BoostSlotButtons[0]);
		frame(30);
		// 30 frames after the slot tap, the on-screen pop-up is a BuyBlackHole action and nothing
		// waits behind it.
		Assert.Equal(PopupAction.BuyBlackHole, ((Popup)typeof(UiNotifications).GetField("s_currentPopup", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).m_action);
		Assert.Equal(0, UiNotifications.popupQueueItems);

		tap(game().m_boostPanel.BuyButton);
		Assert.Null(hint());
		Assert.Equal(1, Options.tracking_shop_boughtBlackHoleCount);
		Assert.Equal(0, Options.tracking_shop_boughtBoostCount);
		// Buying the black hole closes the hint and counts as a black hole, not a boost; the seen
		// flag is set only by the touch hint after launch.
		Assert.False(hasSeen(14));
		tap(game().m_launchButton);
		Assert.False(game().m_boostPanel.IsShown);
		frame(11);
		Assert.Equal(Strings.get(StringID.TUTO_TOUCH_SCREEN_BLACK_HOLE), hint());
		Assert.True(hasSeen(14));
		tap(480, 320);
		Assert.Null(hint());
	}

	[Theory]
	[InlineData(500, 100)]
	[InlineData(501, 0)]
	public void RefillHintGrantsTheRefillPrizeOnlyAtOrUnder500Coins(int coins, int granted)
	{
		PlayerPrefs.SetInt("coins", coins);
		start(0, 3);
		frame(2);
		tap(UiNotifications.button1);
		frame();
		tap(game().m_launchButton);
		flight().setFuel(0f);
		frame();

		// 500 coins gains 100 and ends at 600, while 501 gains nothing, so the refill prize is
		// paid only at 500 coins or fewer.
		Assert.Equal(coins + granted, Options.s_coins);
	}

	[Theory]
	[InlineData(49, 200)]
	[InlineData(50, 0)]
	public void BatHintGrantsTheUpgradePriceOnlyUnderPowerLevel50(int powerLevel, int granted)
	{
		PlayerPrefs.SetInt("stat_powerLevel", powerLevel);
		start(0, 8);
		frame(2);
		tap(((TutorialImageState)currentState()).ShopButton);
		frame(11);

		Assert.Equal(granted, Options.s_coins);
		// Under power level 50 the hint grants 200 coins and shows; at 50 it grants nothing, skips
		// the hint and marks the mission seen.
		Assert.Equal(powerLevel < 50, hint() == Strings.get(StringID.TUTO_SHOP2));
		Assert.Equal(powerLevel >= 50, hasSeen(8));
	}

	[Fact]
	public void Mission8AtPowerLevel50SkipsTheBatHintAndLeavesTheShopFree()
	{
		PlayerPrefs.SetInt("stat_powerLevel", 50);
		start(0, 8);
		frame(2);
		tap(((TutorialImageState)currentState()).ShopButton);
		frame(12);

		Assert.Null(hint());
		Assert.False(Tutorial.isTutorialBlocking());
		// With the hint skipped, B leaves the shop right away.
		key("B");
		Assert.Same(game(), currentState());
	}

	[Fact]
	public void Mission8HoldsTheShopsBackAndBatUntilTheBatHintShows()
	{
		PlayerPrefs.SetInt("coins", 1000);
		start(0, 8);
		frame(2);
		key("X");
		Assert.IsType<GearShop>(currentState());
		Assert.True(Tutorial.isTutorialBlocking());

		tap(GearShop.m_headerBar.m_backButton);
		// Back, B and the bat upgrade are all ignored while the tutorial blocks; six more frames
		// bring the bat hint, and A then upgrades.
		key("B");
		tap(GearShop.m_upgradeBat.m_button);
		Assert.IsType<GearShop>(currentState());
		Assert.Equal(0, RabbidItems.getBatItemLevel(false));
		frame(6);
		Assert.Equal(Strings.get(StringID.TUTO_SHOP2), hint());
		key("A");
		Assert.Equal(1, RabbidItems.getBatItemLevel(false));
		Assert.Null(hint());
	}

	[Fact]
	public void PurchasesNeedTheCoinsAndAFreeSlotAndTheBatStopsAtItsLastLevel()
	{
		PlayerPrefs.SetInt("coins", 399);
		start(0, 6);
		tap(game().BoostSlotButtons[0]);
		BoostPanel panel = game().m_boostPanel;
		tap(panel.MenuButtons[ConsumableItemId.BLACK_HOLE]);
		// 399 coins cannot buy the black hole, so coins and slot 0 are unchanged.
		tap(panel.BuyButton);
		Assert.Equal(399, Options.s_coins);
		Assert.Equal(ConsumableItemId.UNDEFINED, game().SelectedBoosts[0]);

		tap(panel.MenuButtons[ConsumableItemId.BOOST_COIN_VALUE1]);
		// Each coin boost costs 100: the fourth tap finds no free slot, so 300 is spent and 99
		// remains.
		for (int i = 0; i < 4; i++)
			tap(panel.BuyButton);
		Assert.Equal(99, Options.s_coins);
		Assert.Equal(3, Options.tracking_shop_boughtBoostCount);

		PlayerPrefs.SetInt("batLevel", RabbidItems.MAX_BAT_LEVEL);
		key("X");
		// At the last bat level the upgrade button is disabled, and A leaves both level and coins
		// unchanged.
		Assert.False(GearShop.m_upgradeBat.m_button.active);
		Options.s_coins = 5000;
		key("A");
		Assert.Equal(RabbidItems.MAX_BAT_LEVEL, RabbidItems.getBatItemLevel(false));
		Assert.Equal(5000, Options.s_coins);
	}

	[Fact]
	public void LeavingTheGearShopAfterAnEndedFlightStartsANewTry()
	{
		PlayerPrefs.SetInt("coins", 1000);
		start(0, 6);
		tap(game().m_launchButton);
		flight().fail();
		frame(30);
		Assert.IsType<SummaryState>(currentState());
		key("X");
		tap(GearShop.m_upgradeBat.m_button);
		// Going back from the gear shop after an ended flight resets the flight and starts try 2;
		// the 200-coin upgrade leaves 800.
		tap(GearShop.m_headerBar.m_backButton);

		Assert.Same(game(), currentState());
		Assert.False(flight().HasEnded);
		Assert.False(flight().m_hasBeenLaunched);
		Assert.Equal(2, MSDKTracking.TryID);
		Assert.Equal(800, Options.s_coins);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(8)]
	[InlineData(9)]
	[InlineData(14)]
	public void SeenFlagKeepsTheMissionsHintsFromShowingAgain(int mission)
	{
		seen(mission);
		start(0, mission);
		frame(2);
		// Some of these missions open with an alert, which is closed first so the game state is
		// reached.
		if (UiNotifications.popupType == PopupType.Alert && UiNotifications.popupOnScreen)
		{
			tap(UiNotifications.button1);
			frame();
		}
		Assert.Same(game(), currentState());
		Assert.Null(hint());
		tap(game().BoostSlotButtons[0]);
		frame(2);
		tap(game().m_launchButton);
		flight().setFuel(0f);
		// With the flag set, no hint shows after the slot tap, the launch or an empty tank, and
		// nothing waits in the queue.
		frame(12);

		Assert.Null(hint());
		Assert.Equal(0, UiNotifications.popupQueueItems);
	}

	[Theory]
	[InlineData(4, ConsumableItemId.BOOST_COIN_VALUE1, false)]
	[InlineData(5, ConsumableItemId.BIG_FUEL_ORBS, false)]
	[InlineData(9, ConsumableItemId.BOOST_ROCKET1, true)]
	[InlineData(14, ConsumableItemId.BLACK_HOLE, true)]
	public void PurchaseStepsLockAllButTheGuidedItemThenUnlock(int mission, ConsumableItemId item, bool locksShop)
	{
		start(0, mission);
		frame(2);
		Assert.False(game().m_pauseButton.active);
		Assert.False(game().m_launchButton.active);
		// Pause and launch are always disabled during the step; the shop and coin counter are
		// disabled only for missions 9 and 14.
		Assert.Equal(!locksShop, game().m_shopButton.active);
		Assert.Equal(!locksShop, game().m_coinCounter.m_button.active);
		Assert.All(game().BoostSlotButtons, b => Assert.True(b.isBlinking));

		// Any slot opens the panel with the guided item selected and every other item disabled.
		// The balance is set to exactly the item's prize.
		tap(game().BoostSlotButtons[2]);
		frame();
		BoostPanel panel = game().m_boostPanel;
		Assert.All(game().BoostSlotButtons, b => Assert.False(b.active || b.isBlinking));
		Assert.Equal(item, panel.m_selectedItem);
		foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in panel.MenuButtons)
			Assert.Equal(entry.Key == item, entry.Value.active);
		Assert.True(panel.BuyButton.isBlinking);
		int prize = GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(item).Prize;
		Assert.Equal(prize, Options.s_coins);
		// Closing is refused while the step runs, so the panel stays shown.
		tap(panel.m_closeButton);
		Assert.True(panel.IsShown);

		tap(panel.BuyButton);
		Assert.Null(hint());
		Assert.True(game().m_pauseButton.active);
		Assert.True(game().m_launchButton.active);
		Assert.True(game().m_shopButton.active);
		Assert.True(game().m_coinCounter.m_button.active);
		// After the purchase every control is enabled again, except slot 0, which now holds the
		// item.
		Assert.Equal(new[] { false, true, true }, game().BoostSlotButtons.ConvertAll(b => b.active).ToArray());
		Assert.All(panel.MenuButtons.Values, b => Assert.True(b.active));
		Assert.False(panel.BuyButton.isBlinking);
		Assert.Equal(item, game().SelectedBoosts[0]);
		tap(panel.m_closeButton);
		Assert.False(panel.IsShown);
	}
}
