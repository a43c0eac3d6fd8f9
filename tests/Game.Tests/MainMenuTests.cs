/*
 * Tests of the main menu, started without a mission, so the first frame lands in the menu, which
 * with empty prefs opens on the daily bonus pop-up. Each test claims or dismisses that pop-up,
 * then drives buttons by touch or pad keys and checks the menu's state machine, UiNotifications,
 * the sound engine, ControllerMapping's selection and saved prefs. Standard error, where Debug
 * writes, is captured so that logged toasts, tracking and store lines can be checked. Bonus timing
 * is set by writing the last claim as DateTime binary text relative to now.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest, IDisposable
{
	/// <summary>
	/// Collects everything written to standard error during the test.
	/// </summary>
	StringWriter m_log = new StringWriter();
	/// <summary>
	/// Kept so that disposal can restore the real stream for the tests that follow.
	/// </summary>
	TextWriter m_error = Console.Error;

	public MainMenuTests()
	{
		Console.SetError(m_log);
	}

	/// <summary>
	/// Because the class names IDisposable again, this explicit method is the one called on
	/// disposal: it restores standard error first, then runs the base Dispose, which deletes the
	/// prefs file.
	/// </summary>
	void IDisposable.Dispose()
	{
		Console.SetError(m_error);
		Dispose();
	}

	MainMenuState menu()
	{
		return (MainMenuState)Main.m_menuScene.state_mainMenu;
	}

	MenuButton button(string name)
	{
		// A name that matches no field gives null from GetField, and the GetValue call then
		// throws.
		return field<MenuButton>(menu(), name);
	}

	TitleScreenSubmenu.TitleScreenSubmenuButton entry(string name)
	{
		return field<TitleScreenSubmenu.TitleScreenSubmenuButton>(menu(), name);
	}

	/// <summary>
	/// Whether the button shows an image of that frame besides its own.
	/// </summary>
	static bool shows(MenuButton button, string frame)
	{
		// A sprite that is hidden, or has scale 0 itself or through its entity, does not count.
		return button.m_entityEngine.m_entities[button.entityId].sprites.Exists(s => s.frame.name == frame && s.isShown());
	}

	static bool onScreen(string frame)
	{
		// Looks through every engine not yet destroyed; removed sprite slots are null and are
		// skipped.
		return FSpriteEngine.s_engines.Exists(e => Array.Exists(e.m_sprites, s => s != null && s.isShown() && s.frame.name == frame));
	}

	static void lastClaim(double hoursAgo, int dayCount)
	{
		// The claim is stamped hoursAgo before now; the tests below use 23 hours (too soon), 36
		// (streak goes on) and 50 (streak restarts).
		PlayerPrefs.SetString("LastTime", DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
		PlayerPrefs.SetInt("DayCount", dayCount);
	}

	void claimBonus()
	{
		// button1 claims; the 12 frames let the pop-up go before anything else is checked.
		tap(UiNotifications.button1);
		frame(12);
	}

	void back()
	{
		// The next frame clears the key again, so each call gives a single press.
		Input.keysDown.Add("escape");
		frame();
	}

	[Fact]
	public void DailyBonusClaimAddsTheDayCoinsSavesTheStreakAndLogs()
	{
		// Play is expected to stay hidden until the bonus is claimed.
		start();
		Assert.Equal(PopupType.DailyBonus, UiNotifications.popupType);
		Assert.False(button("m_playButton").isVisible);

		claimBonus();

		Assert.False(UiNotifications.popupOnScreen);
		Assert.Equal(100, Options.s_coins);
		Assert.Equal(100, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("DayCount"));
		// LastTime is parsed back from its binary text; being under a minute old shows it was
		// stamped at the claim.
		Assert.True((DateTime.Now - DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("LastTime")))).TotalMinutes < 1);
		Assert.Contains("Toast: Daily bonus, day 1: 100 coins!", m_log.ToString());
		Assert.Contains("DAILYBONUS  100", m_log.ToString());
		Assert.True(button("m_playButton").isVisible);
	}

	[Fact]
	public void PromotionalOfferAfterTheBonusAsksBillingThenFreesTheMenu()
	{
		// Without this flag a claim leaves no pop-up, as the first test checks; with it, the
		// promotional page follows the bonus.
		PlayerPrefs.SetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial", 1);
		start();
		claimBonus();

		Assert.Equal(PopupType.PromotionalPage, UiNotifications.popupType);
		// A tap on play while the page is up must leave the menu state unchanged.
		tap(button("m_playButton"));
		Assert.Same(menu(), currentState());

		// button2 asks to buy; the purchase is expected to fail in the log, then the page closes
		// and every start pop-up counts as shown.
		tap(UiNotifications.button2);
		frame();

		Assert.Contains("StoreAction=Failed", m_log.ToString());
		Assert.False(UiNotifications.popupOnScreen);
		Assert.True(MainMenuState.hasShowAllPopups);
		Assert.True(button("m_playButton").isVisible);
		tap(button("m_playButton"));
		Assert.Same(Main.m_menuScene.state_solarSystemSelect, currentState());
	}

	[Fact]
	public void OptionsSubMenuTogglesAndSavesMusicSoundsAndParentalLockAndOpensInfo()
	{
		start();
		claimBonus();
		// Taken once, since the same logo sprite turns as options open and close.
		FSprite logo = menu().SpriteEngine.m_sprites[menu().LogoSpriteId];
		Assert.Equal("BIGBANG_MAIN_FULLMIX", Main.m_soundEngine.m_music);

		tap(button("m_optionButton"));
		Assert.True(field<TitleScreenSubmenu>(menu(), "m_optionsSubmenu").IsVisible);
		// Opening options turns the logo to -60 degrees; parental lock starts off, which its entry
		// shows with a TS_OFF image.
		Assert.Equal(-60f, logo.rotation);
		Assert.True(shows(entry("m_parentalLockToggleButton").m_button, "TS_OFF"));

		// One tap each: music stops, sounds mute and parental lock turns on, each saved as 1.
		tap(entry("m_musicToggleButton").m_button);
		tap(entry("m_sfxToggleButton").m_button);
		tap(entry("m_parentalLockToggleButton").m_button);

		Assert.Null(Main.m_soundEngine.m_music);
		Assert.True(Main.m_soundEngine.m_soundsMuted);
		Assert.Equal(1, PlayerPrefs.GetInt("pref_musicOff"));
		Assert.Equal(1, PlayerPrefs.GetInt("pref_soundsOff"));
		Assert.Equal(1, PlayerPrefs.GetInt("ParentalLock"));
		Assert.True(ParentalLockManager.Instance.IsParentalLockEnabled());
		Assert.True(shows(entry("m_musicToggleButton").m_button, "TS_OFF"));
		Assert.True(shows(entry("m_sfxToggleButton").m_button, "TS_OFF"));
		Assert.False(shows(menu().ParentalLockToggleButton.m_button, "TS_OFF"));

		// The first entry's touch area covers the options button's upper half.
		tap(80, 20);
		// At the default 960 by 640 screen, the tap at pixel (80, 20) is scene point (-400, -300);
		// it closes options instead of pressing an entry, and the logo turns back to 10.
		Assert.False(field<TitleScreenSubmenu>(menu(), "m_optionsSubmenu").IsVisible);
		Assert.Equal(10f, logo.rotation);

		tap(button("m_optionButton"));
		tap(entry("m_infoButton").m_button);
		Assert.Same(Main.m_menuScene.state_info, currentState());
	}

	[Fact]
	public void SavedTogglesAreReadAtStartAndTurnedBackOn()
	{
		// Saved as off before start, so music is expected never to begin and sounds to start
		// muted.
		PlayerPrefs.SetInt("pref_musicOff", 1);
		PlayerPrefs.SetInt("pref_soundsOff", 1);
		start();
		claimBonus();

		Assert.Null(Main.m_soundEngine.m_music);
		Assert.True(Main.m_soundEngine.m_soundsMuted);
		tap(button("m_optionButton"));
		Assert.True(shows(entry("m_musicToggleButton").m_button, "TS_OFF"));

		tap(entry("m_musicToggleButton").m_button);
		tap(entry("m_sfxToggleButton").m_button);

		// Music turned back on plays CHILI_WITHOUTVOCALS_01, not the BIGBANG_MAIN_FULLMIX of an
		// ordinary start.
		Assert.Equal("CHILI_WITHOUTVOCALS_01", Main.m_soundEngine.m_music);
		Assert.False(Main.m_soundEngine.m_soundsMuted);
		Assert.Equal(0, PlayerPrefs.GetInt("pref_musicOff"));
		Assert.Equal(0, PlayerPrefs.GetInt("pref_soundsOff"));
		Assert.False(shows(entry("m_musicToggleButton").m_button, "TS_OFF"));
	}

	[Fact]
	public void QuitOpensTheExitConfirmationWhereCancelClosesAndConfirmQuits()
	{
		start();
		claimBonus();

		tap(button("m_miscButton"));
		// The exit confirmation is checked only after one more frame.
		frame();
		Assert.Equal(PopupType.ExitConfirmation, UiNotifications.popupType);
		Assert.True(UiNotifications.popupOnScreen);
		// button1 cancels: the pop-up closes, the selection returns to play and the game does not
		// quit.
		tap(UiNotifications.button1);
		Assert.False(UiNotifications.popupOnScreen);
		Assert.Equal("m_playButton", ControllerMapping.selectedButton);
		Assert.False(Application.isQuitting);

		// Frames for the pop-up to go; then back opens the confirmation again, and button2 sets
		// Application.isQuitting.
		frame(12);
		back();
		Assert.Equal(PopupType.ExitConfirmation, UiNotifications.popupType);
		tap(UiNotifications.button2);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void BackKeyClosesAnOpenSubMenuBeforeAskingToQuit()
	{
		start();
		claimBonus();
		tap(button("m_optionButton"));

		// The first back only closes options; only the second one reaches the exit confirmation.
		back();

		Assert.False(field<TitleScreenSubmenu>(menu(), "m_optionsSubmenu").IsVisible);
		Assert.False(UiNotifications.popupOnScreen);
		back();
		Assert.Equal(PopupType.ExitConfirmation, UiNotifications.popupType);
	}

	[Fact]
	public void AboutGoesToAboutAndHelp()
	{
		start();
		claimBonus();

		tap(button("m_tvButton"));

		Assert.Same(Main.m_menuScene.state_aboutAndHelp, currentState());
	}

	[Fact]
	public void SupportShowsTheCustomerServicePageAndClosingReentersTheMenu()
	{
		start();
		claimBonus();
		// Kept to show that closing the support page rebuilds the menu: the play button found
		// afterwards is another object.
		MenuButton play = button("m_playButton");

		tap(button("m_supportButton"));
		Assert.Equal(PopupType.CSPage, UiNotifications.popupType);
		Assert.True(UiNotifications.popupOnScreen);
		tap(UiNotifications.s_closeButton);
		frame();

		Assert.False(UiNotifications.popupOnScreen);
		Assert.Same(menu(), currentState());
		Assert.NotSame(play, button("m_playButton"));
		Assert.True(button("m_playButton").isVisible);
	}

	[Fact]
	public void PlayGoesToSolarSystemSelect()
	{
		start();
		claimBonus();

		tap(button("m_playButton"));

		Assert.Same(Main.m_menuScene.state_solarSystemSelect, currentState());
	}

	[Fact]
	public void PadMovesAlongTheMappingPressesWithAAndClosesWithB()
	{
		// With a joystick name present the menu takes pad keys; B dismisses the daily bonus, which
		// is still expected to pay its 100 coins.
		Input.joystickNames = new string[] { "Gamepad" };
		start();
		key("B");
		frame(12);
		Assert.Equal(100, Options.s_coins);
		Assert.True(button("m_playButton").isHighlighted);

		// From play, left selects m_tvButton and a second left the options button; A opens
		// options, and the selection moves to m_optionButtonActive.
		key("left");
		Assert.Equal("m_tvButton", ControllerMapping.selectedButton);
		Assert.True(button("m_tvButton").isHighlighted);
		Assert.False(button("m_playButton").isHighlighted);
		key("left");
		key("A");
		frame();
		Assert.True(field<TitleScreenSubmenu>(menu(), "m_optionsSubmenu").IsVisible);
		Assert.Equal("m_optionButtonActive", ControllerMapping.selectedButton);

		// Sideways from the open sub-menu goes nowhere; up enters its column, which only B leaves.
		key("right");
		Assert.Equal("m_optionButtonActive", ControllerMapping.selectedButton);
		key("up");
		key("down");
		// After up and down the selection is on sfx and one more up puts it on music; an entry
		// shows its HIGHLIGHTED image only while selected.
		Assert.Equal("m_sfxToggleButton", ControllerMapping.selectedButton);
		Assert.True(shows(entry("m_sfxToggleButton").m_button, "SFX_HIGHLIGHTED"));
		key("up");
		Assert.Equal("m_musicToggleButton", ControllerMapping.selectedButton);
		Assert.True(shows(entry("m_musicToggleButton").m_button, "MUSIC_HIGHLIGHTED"));
		Assert.False(shows(entry("m_sfxToggleButton").m_button, "SFX_HIGHLIGHTED"));
		key("A");
		// A on the selected music entry toggles music off.
		Assert.False(Options.pref_musicOn);

		// B closes options back to m_optionButton; a second B opens the exit confirmation with
		// button2, the one that quits, selected.
		key("B");
		Assert.False(field<TitleScreenSubmenu>(menu(), "m_optionsSubmenu").IsVisible);
		Assert.Equal("m_optionButton", ControllerMapping.selectedButton);
		Assert.False(UiNotifications.popupOnScreen);

		key("B");
		Assert.Equal(PopupType.ExitConfirmation, UiNotifications.popupType);
		Assert.Equal("button2", ControllerMapping.selectedButton);
		key("left");
		Assert.Equal("button1", ControllerMapping.selectedButton);
		Assert.True(UiNotifications.button1.isHighlighted);
		key("right");
		key("left");
		// A on button1 cancels, so the game keeps running and play is selected again.
		key("A");
		Assert.False(UiNotifications.popupOnScreen);
		Assert.False(Application.isQuitting);
		Assert.Equal("m_playButton", ControllerMapping.selectedButton);
	}

	[Fact]
	public void PadOnAtEntryAddsControllerHelp()
	{
		// A pad connected when the menu is entered is expected to add a controller help entry to
		// options.
		Input.joystickNames = new string[] { "Gamepad" };
		start();
		key("B");
		frame(12);

		tap(button("m_optionButton"));
		tap(entry("m_controllerHelpButton").m_button);

		Assert.Same(Main.m_menuScene.state_controllerHelp, currentState());
	}

	[Fact]
	public void APopUpOverTheControllerHelpEntryMovesTheSelectionToOptions()
	{
		PlayerPrefs.SetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial", 1);
		Input.joystickNames = new string[] { "Gamepad" };
		start();
		key("B");
		// Only one frame after B here, so the promotional page has not opened yet.
		frame();
		key("left");
		key("left");
		key("A");
		frame();
		for (int i = 0; i < 4; i++)
			key("up");
		// Four ups from where opening options left the selection reach the controller help entry.
		Assert.Equal("m_controllerHelpButton", ControllerMapping.selectedButton);

		frame(3);

		Assert.Equal(PopupType.PromotionalPage, UiNotifications.popupType);
		// The promotional page comes up a few frames later over that entry, and the selection is
		// expected to move to m_optionButton.
		Assert.Equal("m_optionButton", ControllerMapping.selectedButton);
	}

	[Fact]
	public void StreakWrapsAfterTheSeventhDayAndDrawsClaimedDaysDisabled()
	{
		// Day 6 was claimed 36 hours ago, so day 7 is due: day 6 is drawn disabled, day 7 pays 500
		// coins, and the count wraps from 6 to 0.
		lastClaim(36, 6);
		start();

		Assert.True(onScreen("DAILYBONUS_DAY6_DISABLE"));
		Assert.True(onScreen("DAILYBONUS_DAY7"));
		claimBonus();

		Assert.Equal(500, Options.s_coins);
		Assert.Equal(0, PlayerPrefs.GetInt("DayCount"));
	}

	[Fact]
	public void GapOfTwoDaysRestartsTheStreakAtDayOne()
	{
		// 50 hours after day 4, the streak restarts and pays day 1's 100 coins.
		lastClaim(50, 4);
		start();
		claimBonus();

		Assert.Equal(100, Options.s_coins);
		Assert.Equal(1, PlayerPrefs.GetInt("DayCount"));
	}

	[Fact]
	public void NoBonusAgainWithinADayOfTheLastClaim()
	{
		// 23 hours is too soon: no pop-up is queued and the count stays at 2.
		lastClaim(23, 2);
		start();

		Assert.False(UiNotifications.popupOnScreen);
		Assert.Equal(0, UiNotifications.popupQueueItems);
		Assert.True(button("m_playButton").isVisible);
		Assert.Equal(2, PlayerPrefs.GetInt("DayCount"));
	}

	[Fact]
	public void EachPromotionalItemIsOfferedOnce()
	{
		PlayerPrefs.SetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial", 1);
		// A claim an hour ago skips the bonus, so each run opens straight on the promotional page.
		lastClaim(1, 0);
		start();
		for (int run = 1; run <= 3; run++)
		{
			Assert.Equal(PopupType.PromotionalPage, UiNotifications.popupType);
			// Run n expects n items saved as offered, so each item is marked as soon as it is
			// shown.
			Assert.Equal(run, Array.FindAll(IAP.promotionalItem, id => PlayerPrefs.GetInt("PromotionalItem_" + id) == 1).Length);
			tap(UiNotifications.button1);
			frame(12);
			// The next run: the menu is entered again with its start pop-ups not yet checked.
			MainMenuState.hasRemindedPromotionalPage = false;
			MainMenuState.hasShowAllPopups = false;
			Main.m_menuScene.m_stateMachine.changeState(menu());
			frame();
		}

		// The fourth entry offers no page, and the start pop-ups count as all shown.
		Assert.False(UiNotifications.popupOnScreen);
		Assert.True(MainMenuState.hasShowAllPopups);
		Assert.True(button("m_playButton").isVisible);
	}
}
