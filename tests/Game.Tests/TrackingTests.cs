/*
 * Checks the tracking events that MSDKTracking sends. Each event writes a line to standard error
 * of the form "Analytics <name> key=value, ...". The same event adds an InfoConsole Trackings
 * message made of its title on the first line, then one "key : value" line per parameter. log
 * captures standard error around an action so both forms can be compared. The tests also check the
 * time format, the session stop timings and which revenue line a purchase adds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class TrackingTests : GameTest
{
	/// <summary>
	/// Runs the action with the log (standard error) captured, and gives what it wrote.
	/// </summary>
	static string log(Action action)
	{
		// The previous writer is restored in finally, so later tests still write to the real
		// stream even if the action throws.
		TextWriter error = Console.Error;
		StringWriter writer = new StringWriter();
		Console.SetError(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(error);
		}
		return writer.ToString();
	}

	static List<string> trackings()
	{
		return InfoConsole.s_messages[InfoConsoleCategory.Trackings];
	}

	[Fact]
	public void StartSendsStartSessionWithCountryAndNetworkTypeToAnalyticsAndInfoConsole()
	{
		// Start sets country CN and an empty unique id, and finds a network type other than "NA".
		string output = log(() => start());

		Assert.Equal("CN", MSDKTracking.Country);
		Assert.Equal(string.Empty, MSDKTracking.uniqueID);
		Assert.NotEqual("NA", MSDKTracking.networkType);
		Assert.Contains("Analytics 1_START_SESSION Country=CN, ConnectionType=" + MSDKTracking.networkType + ", GlobalPlaytime=00:00:00, TotalSoftMoneySpent=0, TotalHardMoneySpent=0, NbOfAchievements=0", output);
		Assert.Equal("START_SESSION\nCountry : CN\nConnectionType : " + MSDKTracking.networkType + "\nGlobalPlaytime : 00:00:00\nTotalSoftMoneySpent : 0\nTotalHardMoneySpent : 0\nNbOfAchievements : 0", trackings()[0]);
		// The reported app version is the first three parts of the game assembly's version.
		Assert.Equal(typeof(Main).Assembly.GetName().Version.ToString(3), MSDKTracking.getAppVersion());
	}

	[Fact]
	public void EventsWithNoMomentInTheGameStillSendTheirParametersUnderTheirOwnTitle()
	{
		start();
		// Set before the events are logged, so that the error id and both pad names appear in
		// their parameters.
		MSDKTracking.ErrorID = "E7";
		UnityEngine.Input.joystickNames = new string[] { "Pad A", "Pad B" };

		string output = log(() =>
		{
			MSDKTracking.logEvent_RABBIT_POS();
			MSDKTracking.logEvent_AUTHENTIFICATION();
			MSDKTracking.logEvent_VIRALITY();
			MSDKTracking.logEvent_ERRORS();
			MSDKTracking.logEvent_ACHIEVEMENTS();
			MSDKTracking.logEvent_PAD();
		});

		// The analytics names carry a number prefix, RABBIT_POS excepted, while the console titles
		// in the messages below drop it.
		foreach (string name in new string[] { "RABBIT_POS", "3_AUTHENTIFICATION", "14_VIRALITY", "15_ERRORS", "24_ACHIEVEMENTS", "28_PAD" })
			Assert.Contains("Analytics " + name + " ", output);
		Assert.Contains("ErrorID=E7, LastMissionPlayed=World 1 Mission 1", output);
		List<string> messages = trackings();
		Assert.Equal(new string[] { "RABBIT_POS", "AUTHENTIFICATION", "VIRALITY", "ERRORS", "ACHIEVEMENTS", "PAD" }, messages.GetRange(messages.Count - 6, 6).ConvertAll(m => m.Split('\n')[0]));
		// The connected pad names are joined by " , ".
		Assert.Equal("PAD\nLast_Map : World 1 Mission 1\nPad_ID : Connected Controllers: Pad A , Pad B\nSession_nb : 0\nXP : 0", messages[messages.Count - 1]);
	}

	[Fact]
	public void StopSessionReportsTheTimeSpentInTheMenuWhenTheGameQuitsFromIt()
	{
		start();
		tap(UiNotifications.button1);
		frame(12);
		// Moving the launch and menu-entry times back three minutes makes every reported playtime
		// and menu time read 00:03:00.
		MSDKTracking.firstLaunchTime -= TimeSpan.FromMinutes(3);
		MSDKTracking.enteredInMenuTime -= TimeSpan.FromMinutes(3);
		tap(field<MenuButton>(Main.m_menuScene.state_mainMenu, "m_miscButton"));
		frame();
		// Misc opens a pop-up whose second button quits the application; the quit callback then
		// sends the stop event.
		tap(UiNotifications.button2);
		Assert.True(UnityEngine.Application.isQuitting);
		string output = log(() => m_main.OnApplicationQuit());

		Assert.Contains("Analytics 2_STOP_SESSION ", output);
		// The leading space in " MenuTime" keeps it from matching inside "TotalMenuTime".
		foreach (string time in new string[] { "GlobalPlaytime", "SessionPlaytime", " MenuTime", "TotalMenuTime" })
			Assert.Contains(time + "=00:03:00", output);
	}

	[Fact]
	public void PrecisedTimeKeepsTwoTruncatedDecimalsOnlyWhenThereIsAFraction()
	{
		Assert.Equal("00:00:00", MSDKTracking.getPrecisedTime(TimeSpan.Zero));
		Assert.Equal("00:01:05", MSDKTracking.getPrecisedTime(TimeSpan.FromSeconds(65)));
		// 654567890 ticks is 65.456789 seconds, so the result is "00:01:05.45": the fraction is
		// cut, not rounded. 500 ms gives ".50", a day count is prefixed as "1.", and whole seconds
		// carry no fraction.
		Assert.Equal("00:01:05.45", MSDKTracking.getPrecisedTime(TimeSpan.FromTicks(654567890)));
		Assert.Equal("1.02:03:04.50", MSDKTracking.getPrecisedTime(new TimeSpan(1, 2, 3, 4, 500)));
		Assert.Equal("1.02:03:04", MSDKTracking.getPrecisedTime(new TimeSpan(1, 2, 3, 4)));
	}

	[Fact]
	public void IapEventReportsRevenueOnlyForAPaidPurchaseAsCoinsOrAsItsPack()
	{
		start();

		// An unpaid charge is reported as Failed with no revenue line. A paid one adds "payItems 6
		// promo_coin_magnet". Logging the IAP event with 500 coins earned adds "payCoins 6 500"
		// instead.
		string failed = log(() => { IAP.charge(IAP.Type.PromotionalMagnet, 0); frame(); });
		BillingService.s_answerPaid = true;
		string paid = log(() => { IAP.charge(IAP.Type.PromotionalMagnet, 0); frame(); });
		MSDKTracking.coinEarned = 500;
		string coins = log(() => MSDKTracking.logEvent_IAP());

		Assert.Contains("Analytics 7_IAP ApplicationID=, StoreAction=Failed, MoneyCurrency=CNY, MoneySpent=6,", failed);
		Assert.DoesNotContain("payItems", failed);
		Assert.DoesNotContain("payCoins", failed);
		Assert.Contains("StoreAction=Success", paid);
		Assert.Contains("Analytics payItems 6 promo_coin_magnet", paid);
		Assert.DoesNotContain("payCoins", paid);
		Assert.Contains("Analytics payCoins 6 500", coins);
		Assert.DoesNotContain("payItems", coins);
		Assert.StartsWith("IAP\nApplicationID : \nStoreAction : Success", trackings()[trackings().Count - 1]);
	}
}
