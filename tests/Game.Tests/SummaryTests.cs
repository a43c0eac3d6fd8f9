/*
 * Plays missions from launch to SummaryState and checks what the summary does. Each test starts a
 * mission by system and mission index and ends the flight with fly, either won with a star count
 * or lost. It then checks rewards, stars, unlocks, tracking messages, the summary's buttons and
 * pop-ups, and where each tap, key or pad move leads. The summary's private buttons are read by
 * field name. texts and images scan every sprite engine for sprites that are shown, and logged
 * searches the Trackings messages of InfoConsole by prefix.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene from the mission's start to its summary and the summary's buttons.
/// </summary>
public class SummaryTests : GameTest
{
	static GameScene scene { get { return Main.m_gameScene; } }

	/// <summary>
	/// A plain cast, so it throws InvalidCastException if state_summary is not a SummaryState.
	/// </summary>
	static SummaryState summary { get { return (SummaryState)scene.state_summary; } }

	static MenuButton button(string name)
	{
		// Gives null when the summary has not created that button, as with m_nextButton after a
		// loss.
		return field<MenuButton>(summary, name);
	}

	/// <summary>
	/// Taps the launch button, then ends the flight won with the stars, or lost for 0.
	/// </summary>
	void fly(int stars)
	{
		// The flight is launched before it is landed or failed, and the one frame afterwards lets
		// the scene switch to the summary.
		tap(((GameState)scene.state_game).m_launchButton);
		if (stars > 0)
			scene.m_flyingRabbid.land(stars);
		else
			scene.m_flyingRabbid.fail();
		frame();
	}

	/// <summary>
	/// Waits for the summary's pop-up, then taps its confirm (button2) or cancel (button1).
	/// </summary>
	void answerPopup(PopupType type, bool confirm)
	{
		// 25 frames is the wait these tests allow before a summary pop-up must be on screen.
		frame(25);
		Assert.True(UiNotifications.popupOnScreen);
		Assert.Equal(type, UiNotifications.popupType);
		tap(confirm ? UiNotifications.button2 : UiNotifications.button1);
		frame();
	}

	static List<string> texts()
	{
		List<string> shown = new List<string>();
		// Collects the text of shown text sprites in engine order, then sprite order, across every
		// registered engine.
		foreach (FSpriteEngine engine in FSpriteEngine.s_engines)
			foreach (FSprite sprite in engine.m_sprites)
				if (sprite != null && sprite.text != null && sprite.isShown())
					shown.Add(sprite.text);
		return shown;
	}

	static int images(string frame)
	{
		int count = 0;
		foreach (FSpriteEngine engine in FSpriteEngine.s_engines)
			foreach (FSprite sprite in engine.m_sprites)
				if (sprite != null && sprite.text == null && sprite.isShown() && sprite.frame.name == frame)
					count++;
		return count;
	}

	static bool logged(string text)
	{
		// Matches by prefix, so "TRY_STOP" matches any message that begins with it.
		return InfoConsole.s_messages[InfoConsoleCategory.Trackings].Exists(message => message.StartsWith(text));
	}

	[Fact]
	public void WonFlightShowsStarsInTurnThenTheRewardTimeAndNext()
	{
		// Indices are zero-based while the logs are one-based: (1, 0) is logged as "World 2
		// Mission 1".
		start(1, 0);
		fly(2);

		Assert.Same(summary, currentState());
		Assert.True(scene.m_lastMissionSucceeded);
		Assert.Equal(2, Missions.GetWonStars(1, 0));
		// Two stars earn 250 coins; the counter first shows the old balance, 20, and 270 only once
		// the reward appears.
		Assert.Equal(250, scene.m_missionCoinsEarned);
		Assert.Equal(270, Options.s_coins);
		Assert.Contains("20", texts());
		Assert.True(logged("LEVEL_FINISH  World 2 Mission 1"));
		// The "+ 250" reward text appears between 30 and 60 frames into the summary.
		frame(30);
		Assert.DoesNotContain("+ 250", texts());
		frame(30);
		Assert.Contains("+ 250", texts());
		Assert.Contains("270", texts());
		Assert.Contains("Your time : " + ToolBox.getTimeStringFromSeconds(Timer.TimerValue), texts());
		Assert.True(button("m_nextButton").isVisible);
		// Two stars do not unlock the next mission.
		Assert.False(Missions.HasNextMissionUnlocked(1, 0));
	}

	[Fact]
	public void FailedFlightShowsTheFailedDescriptionAndShop()
	{
		start(1, 0);
		fly(0);

		Assert.Same(summary, currentState());
		Assert.False(scene.m_lastMissionSucceeded);
		// The failure count is kept per mission under "Mission_<system>_<mission>_failedCount".
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_1_0_failedCount"));
		Assert.True(logged("LEVEL_FAIL  World 2 Mission 1"));
		Assert.True(logged("TRY_STOP"));
		Assert.Contains("Mission failed\nCollect 10 coins", texts());
		Assert.True(button("m_shopButton").isVisible);
		Assert.Null(button("m_nextButton"));
		frame(25);
		// A first failure brings no pop-up.
		Assert.False(UiNotifications.popupOnScreen);
	}

	[Fact]
	public void RetryByTapOrR1StartsANewTry()
	{
		start(1, 0);
		fly(0);
		tap(button("m_resetButton"));

		Assert.Same(scene.state_game, currentState());
		Assert.False(scene.m_flyingRabbid.m_hasBeenLaunched);
		Assert.Equal(0f, Timer.TimerValue);
		// Each retry starts a new try: 2 after one retry by tap, and 3 after the R1 key.
		Assert.Equal(2, MSDKTracking.TryID);
		fly(3);
		key("R1");
		Assert.Same(scene.state_game, currentState());
		Assert.Equal(3, MSDKTracking.TryID);
	}

	[Fact]
	public void NextAfterThreeStarsStartsTheNextMission()
	{
		start(1, 0);
		fly(3);
		Assert.True(Missions.HasNextMissionUnlocked(1, 0));
		tap(button("m_nextButton"));

		// Next passes through the intro state for one frame before play begins, with the mission
		// index moved to 1.
		Assert.Same(scene.state_intro, currentState());
		Assert.Equal(1, Main.selectedMission);
		frame();
		Assert.Same(scene.state_game, currentState());
		Assert.True(logged("LEVEL_START  World 2 Mission 2"));
	}

	[Fact]
	public void NextAfterASystemsLastMissionGoesToTheNextSystemAndTheMenu()
	{
		// Mission 14 is the last of system 1 here, so Next goes to the menu with system 2 and
		// mission 0 selected.
		start(1, 14);
		fly(3);
		tap(button("m_nextButton"));

		Assert.Same(Main.m_menuScene, Main.m_sceneManager.getCurrentScene());
		Assert.Equal(2, Main.selectedSolarSystem);
		Assert.Equal(0, Main.selectedMission);
		Assert.True(Missions.HasNextMissionUnlocked(1, 14));
	}

	[Fact]
	public void ExitByTapBOrBackGoesBackToTheMenu()
	{
		start(1, 0);
		fly(1);
		tap(button("m_exitButton"));
		Assert.Same(Main.m_menuScene, Main.m_sceneManager.getCurrentScene());
		Assert.True(logged("TRY_STOP"));
		Assert.True(logged("LEVEL_STOP"));
		Assert.True(Main.cameFromGameScene);

		start(1, 0);
		fly(0);
		key("B");
		Assert.Same(Main.m_menuScene, Main.m_sceneManager.getCurrentScene());

		start(1, 0);
		fly(0);
		// Escape is fed through Input.keysDown, and the back-key flag is cleared again once it has
		// been handled.
		Input.keysDown.Add("escape");
		frame();
		Assert.Same(Main.m_menuScene, Main.m_sceneManager.getCurrentScene());
		Assert.False(Main.BACK_KEY_PRESSED);
	}

	[Fact]
	public void ShopByTapOrXOpensTheGearShop()
	{
		start(1, 0);
		fly(0);
		tap(button("m_shopButton"));
		Assert.Same(scene.state_inGameGear, currentState());

		start(1, 0);
		fly(0);
		key("X");
		Assert.Same(scene.state_inGameGear, currentState());
	}

	[Fact]
	public void PadMovesAlongTheWinAndLooseMappings()
	{
		start(1, 0);
		fly(2);
		// After a win the pad starts on Next; up goes to Retry and left to Exit. After a loss it
		// starts on Retry, and down goes to Shop.
		Assert.Equal("m_nextButton", ControllerMapping.selectedButton);
		key("up");
		Assert.Equal("m_resetButton", ControllerMapping.selectedButton);
		key("left");
		Assert.Equal("m_exitButton", ControllerMapping.selectedButton);
		Assert.True(button("m_exitButton").isHighlighted);
		key("A");
		Assert.Same(Main.m_menuScene, Main.m_sceneManager.getCurrentScene());

		start(1, 0);
		fly(0);
		Assert.Equal("m_resetButton", ControllerMapping.selectedButton);
		key("down");
		Assert.Equal("m_shopButton", ControllerMapping.selectedButton);
		key("A");
		Assert.Same(scene.state_inGameGear, currentState());
	}

	[Fact]
	public void OnlyStarsAboveTheBestPayAndThreeUnlockTheNextMission()
	{
		start(1, 0);
		fly(2);
		Assert.False(Missions.HasNextMissionUnlocked(1, 0));
		key("R1");
		fly(3);

		// After a 2-star win leaves the balance at 270, the 3-star run reports 200 earned and
		// takes the balance to 500, a gain of 230.
		Assert.Equal(200, scene.m_missionCoinsEarned);
		Assert.Equal(270 + 230, Options.s_coins);
		Assert.Equal(3, Missions.GetWonStars(1, 0));
		Assert.True(Missions.HasNextMissionUnlocked(1, 0));
	}

	[Fact]
	public void SecondFailureRemindsOfTheBlackHoleAndAcceptRestartsWithIt()
	{
		PlayerPrefs.SetInt("coins", 500);
		start(1, 0);
		fly(0);
		key("R1");
		fly(0);
		// The reminder comes on the second failure in a row; with 500 coins, accepting brings the
		// balance to 100.
		answerPopup(PopupType.RemindBlackHole, true);

		Assert.Same(scene.state_game, currentState());
		GameState game = (GameState)scene.state_game;
		// The black hole goes into boost slot 0, that slot's button is disabled, and the item is
		// active for the new try.
		Assert.Equal(ConsumableItemId.BLACK_HOLE, game.SelectedBoosts[0]);
		Assert.Equal(ConsumableItemId.UNDEFINED, game.SelectedBoosts[1]);
		Assert.False(game.BoostSlotButtons[0].active);
		Assert.Contains(ConsumableItemId.BLACK_HOLE, ItemManager.Instance.m_activeItems);
		Assert.Equal(100, Options.s_coins);
		Assert.False(scene.m_flyingRabbid.m_hasBeenLaunched);
	}

	[Fact]
	public void UnderFourHundredCoinsTheReminderOpensTheGearShopAndBuysNothing()
	{
		PlayerPrefs.SetInt("coins", 100);
		start(1, 0);
		fly(0);
		key("R1");
		fly(0);
		answerPopup(PopupType.RemindBlackHole, true);

		Assert.Same(scene.state_inGameGear, currentState());
		// With only 100 coins, accepting opens the gear shop on category 2, and no coins or items
		// change.
		Assert.Equal(2, GearShop.m_selectedCategory);
		Assert.Equal(100, Options.s_coins);
		Assert.Empty(ItemManager.Instance.m_activeItems);
		Assert.Equal(ConsumableItemId.UNDEFINED, ((GameState)scene.state_game).SelectedBoosts[0]);
	}

	[Fact]
	public void NoReminderOnAUseBoostMissionOrTheFirstMissionsOfTheFirstSystem()
	{
		// Mission 6 of system 1 and mission 2 of system 0 both show no reminder after two
		// failures.
		start(1, 6);
		fly(0);
		key("R1");
		fly(0);
		frame(25);
		Assert.False(UiNotifications.popupOnScreen);

		start(0, 2);
		fly(0);
		key("R1");
		fly(0);
		frame(25);
		Assert.False(UiNotifications.popupOnScreen);
	}

	[Fact]
	public void ThirdFailureOffersToFinishAndOnlyAPaidAnswerFinishes()
	{
		start(1, 0);
		fly(0);
		key("R1");
		fly(0);
		// The reminder is declined here, so the third failure brings the finish offer, a Question
		// pop-up.
		answerPopup(PopupType.RemindBlackHole, false);
		tap(button("m_resetButton"));
		fly(0);
		answerPopup(PopupType.Question, true);

		// An unpaid answer stays on the summary with nothing unlocked and the same mission
		// selected.
		Assert.Same(summary, currentState());
		Assert.False(Missions.HasNextMissionUnlocked(1, 0));
		Assert.Equal(0, Main.selectedMission);
		Assert.True(button("m_resetButton").isVisible);

		key("R1");
		fly(0);
		// With billing set to pay, the same answer unlocks the next mission, selects it and starts
		// play.
		BillingService.s_answerPaid = true;
		answerPopup(PopupType.Question, true);
		Assert.True(Missions.HasNextMissionUnlocked(1, 0));
		Assert.Equal(1, Main.selectedMission);
		Assert.Same(scene.state_game, currentState());
	}

	[Fact]
	public void FirstWinUnderThreeStarsOffersThreeStarsOnlyOnce()
	{
		start(1, 0);
		fly(2);
		// The 60 frames let the summary finish before Next is tapped; the three-star offer appears
		// on that tap.
		frame(60);
		tap(button("m_nextButton"));
		answerPopup(PopupType.Question, true);

		// Declined or unpaid, the stars stay at 2 and Next stays available.
		Assert.Same(summary, currentState());
		Assert.Equal(2, Missions.GetWonStars(1, 0));
		Assert.False(Missions.HasNextMissionUnlocked(1, 0));
		Assert.True(button("m_nextButton").isVisible);

		key("R1");
		// A later win below three stars gets no offer, and Next goes straight to mission 1.
		fly(1);
		tap(button("m_nextButton"));
		Assert.False(UiNotifications.popupOnScreen);
		Assert.Equal(1, Main.selectedMission);
	}

	[Fact]
	public void PaidThreeStarPurchaseKeepsThreeStarsAndShowsThemOnce()
	{
		start(1, 0);
		fly(2);
		frame(60);
		tap(button("m_nextButton"));
		BillingService.s_answerPaid = true;
		answerPopup(PopupType.Question, true);

		Assert.Equal(3, Missions.GetWonStars(1, 0));
		Assert.True(Missions.HasNextMissionUnlocked(1, 0));
		Assert.True(Main.isPurchasedComplete3star);
		// Right after the purchase, three unlit stars and one "MISSION COMPLETE" text are shown;
		// 60 frames later all three stars are lit and the coin reward is displayed.
		Assert.Equal(3, images("MENU1_MISSION_COMPLETE_RABBID_STAR_OFF"));
		Assert.Single(texts().FindAll(text => text == "MISSION COMPLETE"));
		frame(60);
		Assert.Equal(3, images("MENU1_MISSION_COMPLETE_RABBID_STAR_ON"));
		Assert.Equal(1, images("SHOP_COIN"));
		Assert.Contains("+ 250", texts());
		Assert.Contains("270", texts());
	}
}
