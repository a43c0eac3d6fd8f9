/*
 * Tests of the game scene: each one starts a mission through the base class's start, drives it
 * with taps, pad keys and frames, and checks the scene's state machine, the HUD's buttons, Timer,
 * Missions and the saved coins. The flight's fuel and outcome are set directly on the FlyingRabbid
 * object, and the HUD's response is checked only after the next frame or tap has run.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's play: the intro, the HUD's buttons and the flight until it ends.
/// </summary>
public class GameSceneTests : GameTest
{
	static GameScene scene { get { return Main.m_gameScene; } }

	static GameState game { get { return (GameState)scene.state_game; } }

	[Fact]
	public void IntroStartsTheMissionThenPlayOrTheTutorialImage()
	{
		// Solar system 1 and mission 0 are counted from zero, while the tracking line names them
		// from one, as World 2 Mission 1.
		start(1, 0);
		Assert.Same(scene.state_game, currentState());
		Assert.Contains("LEVEL_START  World 2 Mission 1", InfoConsole.s_messages[InfoConsoleCategory.Trackings]);

		// Mission 1 of solar system 0 is expected to open on its tutorial image instead of going
		// straight to play.
		start(0, 1);
		Assert.Same(scene.state_tutImage, currentState());
	}

	[Fact]
	public void LaunchRunsTheTimerPauseHoldsItAndTheFlightsEnd()
	{
		start(1, 0);
		tap(game.m_launchButton);
		Assert.True(scene.m_flyingRabbid.m_hasBeenLaunched);
		Assert.False(game.m_launchButton.isVisible);
		Assert.False(game.BoostSlotButtons[0].isVisible);
		// At Time's default step of 1/30 s, 30 frames make one second, which gives the lower bound
		// of 1 on the timer.
		frame(30);
		Assert.True(Timer.TimerValue >= 1f);

		tap(game.m_pauseButton);
		float time = Timer.TimerValue;
		// The landing is set while paused; over 10 frames the scene stays in play and the timer
		// does not move, and the second pause tap lets the end through at once.
		scene.m_flyingRabbid.land(3);
		frame(10);
		Assert.Same(scene.state_game, currentState());
		Assert.Equal(time, Timer.TimerValue);
		tap(game.m_pauseButton);
		Assert.Same(scene.state_summary, currentState());
		Assert.Equal(3, Missions.getWonStarsCount());
	}

	[Fact]
	public void RefillOfAnEmptyTankPaysTheNextPrize()
	{
		// 350 coins pay the first two refills, 350 to 250 (100) and 250 to 50 (200); the third is
		// refused, leaving 50 coins and an empty tank.
		PlayerPrefs.SetInt("coins", 350);
		start(1, 0);
		tap(game.m_launchButton);
		Assert.False(game.m_refillButton.isVisible);
		// The refill button is expected to appear only after a frame has run with the tank at 0.
		scene.m_flyingRabbid.setFuel(0f);
		frame();
		Assert.True(game.m_refillButton.isVisible);

		tap(game.m_refillButton);
		Assert.Equal(250, Options.s_coins);
		Assert.Equal(100f, scene.m_flyingRabbid.m_fuel);
		Assert.Equal(1, MSDKTracking.numRefuel);
		Assert.False(game.m_refillButton.isVisible);
		scene.m_flyingRabbid.setFuel(0f);
		frame();
		tap(game.m_refillButton);
		Assert.Equal(50, Options.s_coins);
		// Each refill brings the fuel back above 0, so each later setFuel(0) counts another
		// emptying: two by this point.
		Assert.Equal(2, scene.m_flyingRabbid.EmptiedFuelTimes);
		scene.m_flyingRabbid.setFuel(0f);
		frame();
		tap(game.m_refillButton);
		Assert.Equal(50, Options.s_coins);
		Assert.Equal(0f, scene.m_flyingRabbid.m_fuel);
	}

	[Fact]
	public void BoostSlotsOpenThePanelAndTakeBoostsUntilResetEmptiesThem()
	{
		PlayerPrefs.SetInt("coins", 350);
		start(1, 0);
		tap(game.BoostSlotButtons[1]);
		Assert.True(game.m_boostPanel.IsShown);

		// Boosts fill the slots in order, so the third slot stays UNDEFINED; filled slots' buttons
		// turn inactive and the empty one stays active.
		ItemManager.Instance.Activate(ConsumableItemId.BIG_FUEL_ORBS);
		game.SetActiveBoost(ConsumableItemId.BIG_FUEL_ORBS);
		ItemManager.Instance.Activate(ConsumableItemId.COIN_MAGNET);
		game.SetActiveBoost(ConsumableItemId.COIN_MAGNET);
		Assert.Equal(new[] { ConsumableItemId.BIG_FUEL_ORBS, ConsumableItemId.COIN_MAGNET, ConsumableItemId.UNDEFINED }, game.SelectedBoosts);
		Assert.False(game.BoostSlotButtons[0].active);
		Assert.True(game.BoostSlotButtons[2].active);

		tap(game.m_launchButton);
		Assert.False(game.m_boostPanel.IsShown);
		// Reset is expected to bring back the launch pad: an unlaunched flight, a zeroed timer,
		// emptied boost slots and a visible launch button.
		tap(game.m_resetButton);
		Assert.Same(scene.state_game, currentState());
		Assert.False(scene.m_flyingRabbid.m_hasBeenLaunched);
		Assert.Equal(0f, Timer.TimerValue);
		Assert.Equal(ConsumableItemId.UNDEFINED, game.SelectedBoosts[0]);
		Assert.True(game.m_launchButton.isVisible);
	}

	[Fact]
	public void ShopButtonOrXOpensTheGearShop()
	{
		start(1, 0);
		tap(game.m_shopButton);
		Assert.Same(scene.state_inGameGear, currentState());

		// A second start builds a new Main, so the X key is tried from the mission's start rather
		// than from the open shop.
		start(1, 0);
		key("X");
		Assert.Same(scene.state_inGameGear, currentState());
	}
}
