/*
 * Tests the pop-up queue in UiNotifications by driving the game through GameTest's start, frame
 * and tap helpers. Most tests begin on the main menu with no pop-up queued. They then queue
 * pop-ups directly or through the typed wrappers and step frames. They check popupType,
 * popupOnScreen, the click flags and which text sprites are shown. The alert helper can log every
 * callback call into a list, so the order of show and close is asserted alongside the state read
 * inside each callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
	/// <summary>
	/// Starts on the main menu with today's daily bonus already claimed, so no pop-up is queued.
	/// </summary>
	void startWithoutPopups()
	{
		// The value is the local time in DateTime.ToBinary form, written as a decimal string, and
		// it must be stored before start() so it is in place when the menu comes up.
		PlayerPrefs.SetString("LastTime", DateTime.Now.ToBinary().ToString());
		start();
	}

	static FSprite text(FFontEngine font, string value)
	{
		// Returns the first sprite whose text equals value exactly and skips empty slots in the
		// sprite array; null means no such text sprite exists, which tests use to check that a
		// pop-up's text was torn down.
		return Array.Find(font.m_spriteEngine.m_sprites, s => s != null && s.text == value);
	}

	static int alert(string message, List<string> events = null)
	{
		// Returns addPopupNotification's result, which is -1 when the queue refuses the pop-up.
		// With a list given, each callback call appends "show" (argument true) or "close" (false),
		// then the message, then " on screen" if a pop-up is on screen at that moment, e.g. "show
		// first on screen".
		return UiNotifications.addPopupNotification(PopupType.Alert, null, message, "OK", null, PopupAction.None, false, null, null, events == null ? null : (Popup.CallbackDelegate)(before => events.Add((before ? "show " : "close ") + message + (UiNotifications.popupOnScreen ? " on screen" : ""))));
	}

	[Fact]
	public void QueuedPopupsShowOldestFirstOneAtATimeOnceTheTimerRunsDown()
	{
		PlayerPrefs.SetInt(Missions.getMissionIdString(0, 5) + "_hasSeenTutorial", 1);
		start();

		Assert.Equal(PopupType.DailyBonus, UiNotifications.popupType);
		// The daily bonus is on screen and one more pop-up waits behind it.
		Assert.Equal(1, UiNotifications.popupQueueItems);
		tap(UiNotifications.button1);
		Assert.False(UiNotifications.popupOnScreen);
		Assert.True(UiNotifications.ClickedButton1);
		// Closing arms a 10-frame delay: after 10 frames nothing is shown yet, and the queued
		// pop-up appears on the 11th.
		Assert.Equal(10, UiNotifications.nextPopupTimer);
		frame(10);
		Assert.False(UiNotifications.popupOnScreen);
		frame();
		Assert.Equal(PopupType.PromotionalPage, UiNotifications.popupType);
		Assert.True(UiNotifications.popupOnScreen);
		// The click flag from the closed pop-up is cleared once the next one is displayed.
		Assert.False(UiNotifications.ClickedButton1);
		Assert.Equal(0, UiNotifications.popupQueueItems);
	}

	[Fact]
	public void TheQueueHoldsTenAndRefusesMoreThenShowsThemInTheOrderAdded()
	{
		startWithoutPopups();
		List<string> events = new List<string>();
		alert("first", events);
		// One frame puts "first" on screen, so the ten alerts that follow all go into the queue.
		frame();
		for (int i = 1; i <= 10; i++)
			Assert.NotEqual(-1, alert("" + i, events));

		// The eleventh waiting pop-up is refused with -1.
		Assert.Equal(-1, alert("11", events));
		for (int i = 0; i < 11; i++)
		{
			// Each round closes the current pop-up and waits the 11 frames the delay needs; 11
			// rounds cover "first" plus the ten queued.
			UiNotifications.removePopupNotification();
			frame(11);
		}
		// Only the show entries are compared; the second word of each is the message, so this
		// checks first-in, first-out order.
		Assert.Equal(new string[] { "first", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" }, events.FindAll(e => e.StartsWith("show ")).ConvertAll(e => e.Split(' ')[1]));
	}

	[Fact]
	public void CallbacksRunAfterDisplayAndBeforeTearDownAndClickFlagsOutliveTheClose()
	{
		startWithoutPopups();
		List<string> events = new List<string>();
		bool buttonAliveAtClose = false;
		UiNotifications.addPopupNotification(PopupType.Question, "Title", "Sure?", string.Empty, string.Empty, PopupAction.None, false, null, null, before =>
		{
			events.Add((before ? "show" : "close") + " clicked " + UiNotifications.ClickedButton2);
			// True only if button2 still exists when the close callback runs.
			buttonAliveAtClose = !before && UiNotifications.button2 != null;
		});
		frame();
		// Title and message are drawn as one text sprite, joined by a blank line.
		Assert.True(text(UiNotifications.m_fontEngine, "Title\n\nSure?").isShown());

		tap(UiNotifications.button2);

		// The callback runs with true once the pop-up is displayed and with false on the tap,
		// after ClickedButton2 is already set.
		Assert.Equal(new string[] { "show clicked False", "close clicked True" }, events);
		Assert.True(buttonAliveAtClose);
		Assert.False(UiNotifications.popupOnScreen);
		// The button is destroyed after the close callback, but the click flags remain readable
		// afterwards.
		Assert.Null(UiNotifications.button2);
		Assert.True(UiNotifications.ClickedButton2);
		Assert.False(UiNotifications.ClickedButton1);
		Assert.Null(text(UiNotifications.m_fontEngine, "Title\n\nSure?"));
	}

	[Fact]
	public void HideAndShowScaleThePopupAwayAndBackAndRemoveByTypeClosesOnlyThatType()
	{
		startWithoutPopups();
		List<string> events = new List<string>();
		alert("shown", events);
		alert("queued", events);
		frame();
		FSprite message = text(UiNotifications.m_fontEngine, "shown");

		// Hiding takes the message sprite off screen while the pop-up stays current.
		UiNotifications.hideCurrentPopup();
		Assert.False(message.isShown());
		UiNotifications.showCurrentPopup();
		Assert.True(message.isShown());
		// Removing a type that is not on screen leaves the current pop-up in place.
		UiNotifications.removePopupNotificationOfType(PopupType.Question);
		Assert.True(UiNotifications.popupOnScreen);
		UiNotifications.removePopupNotificationOfType(PopupType.Alert);
		Assert.False(UiNotifications.popupOnScreen);
		frame(11);
		// The close entry still reads "on screen", so the close callback runs before popupOnScreen
		// is cleared; "queued" then shows after the 11-frame delay.
		Assert.Equal(new string[] { "show shown on screen", "close shown on screen", "show queued on screen" }, events);
	}

	[Fact]
	public void LevelUnlockShowsThePlanetOfItsLevelAndClosesOnOk()
	{
		startWithoutPopups();
		// With level 2, the pop-up is expected to show the SOLAR_SYSTEM_3 name in capitals in the
		// second font, the SOLAR_SYSTEM_INGAME_ICON_5 planet sprite, and to play the new-mission
		// sound.
		UiNotifications.addLevelUnlockNotification("New planet!", 2);
		frame();

		Assert.Equal(PopupType.LevelUnlock, UiNotifications.popupType);
		Assert.True(text(UiNotifications.m_fontEngine, "New planet!").isShown());
		Assert.True(text(UiNotifications.m_fontEngine2, Strings.get(StringID.SOLAR_SYSTEM_3).ToUpper()).isShown());
		Assert.Contains(Main.m_gameScene.m_hudPlanetsSpriteEngine.m_sprites, s => s != null && s.frame.name == "SOLAR_SYSTEM_INGAME_ICON_5" && s.isShown());
		Assert.Contains(HSound.UI_NEWMISSION_01.ToString(), Main.m_soundEngine.m_playedSounds);
		tap(UiNotifications.button1);
		Assert.False(UiNotifications.popupOnScreen);
	}

	[Fact]
	public void GreetingShowsTheLoadedImageAndATapAnywhereClosesIt()
	{
		startWithoutPopups();
		UiNotifications.addGreeting("Greeting");
		frame();

		Assert.Equal(PopupType.GreetingImage, UiNotifications.popupType);
		// The greeting loads a texture named after its argument into the tutorial material, here
		// one 256 pixels wide.
		Texture texture = ResourcesDataBank.Instance.TutorialMaterial.mainTexture;
		Assert.Equal("Greeting", texture.name);
		Assert.Equal(256, texture.width);
		// A tap at (30, 600), away from any button, closes it.
		tap(30, 600);
		Assert.False(UiNotifications.popupOnScreen);
	}
}
