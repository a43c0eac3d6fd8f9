/*
 * Collects analytics state in static fields and turns it into named tracking events. Other game
 * code writes the shared fields (durations, counters, store, login and sharing details) and then
 * calls one logEvent_ method. Each such method copies those fields, plus live state read from
 * Main, Options, Missions and the game scene, into a string dictionary. It then sends the
 * dictionary through Analytics, echoes it with Debug.Log in development builds running on a
 * device, and writes it to the InfoConsole. Durations are measured as now minus a stored start
 * time and are formatted by getPrecisedTime.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// This class is for tracking as part of MSDK. 
/// </summary>
public static class MSDKTracking
{
    /// <summary>
    /// String constants all related to tracking
    /// </summary>    
    //The actual string constants
    public const string FE_START_SESSION = "1_START_SESSION";
    /// <summary>
    /// Each constant is the event name passed to Analytics.logEvent by the matching logEvent_
    /// method. The numeric prefix is part of the name, so changing a value changes the event that
    /// is reported.
    /// </summary>
    public const string FE_SHOP_EXIT = "10_SECONDARY_SHOP_EXIT";
    public const string FE_LEVEL_STOP = "4_LEVEL_STOP";
    public const string FE_TRY_STOP = "22_TRY_STOP";
    public const string FE_STOP_SESSION = "2_STOP_SESSION";
    public const string FE_RABBIT_MGMT = "25_RABBIT_MGMT";
    /// <summary>
    /// Unlike the other event names, this one has no numeric prefix; logEvent_RABBIT_POS also
    /// passes it to InfoConsole as the dictionary label.
    /// </summary>
    public const string FE_RABBIT_POS = "RABBIT_POS";
    public const string FE_SECONDARY_STORE_PURCHASE = "9_SECONDARY_STORE_PURCHASE";
    public const string FE_AUTHENTIFICATION = "3_AUTHENTIFICATION";
    public const string FE_IAP = "7_IAP";
    public const string FE_VIRALITY = "14_VIRALITY";
    public const string FE_ERRORS = "15_ERRORS";
    public const string FE_ACHIEVEMENTS = "24_ACHIEVEMENTS";
    public const string FE_PAD = "28_PAD";
    public const string Unknown_Text = "UNKNOWN VALUE";

    /// <summary>
    /// The time data
    /// </summary>
    public static TimeSpan MissionTime = TimeSpan.Zero;
    /// <summary>
    /// This class only reads these durations, apart from resetLevelStop zeroing MissionTime. Other
    /// code must assign them, for example from the calculate methods, before the log method that
    /// reports them runs.
    /// </summary>
    public static TimeSpan levelsTime = TimeSpan.Zero;
    public static TimeSpan timeSpentInShop = TimeSpan.Zero;
    public static TimeSpan shopTime = TimeSpan.Zero;
    public static TimeSpan totalShopTime = TimeSpan.Zero;
    public static TimeSpan totalLevelsTime = TimeSpan.Zero;
    public static TimeSpan menuTime = TimeSpan.Zero;
    public static TimeSpan totalMenuTime = TimeSpan.Zero;
    public static TimeSpan totalTimePlayed = TimeSpan.Zero;
    /// <summary>
    /// SessionPlaytime, the per-period times and their totals are all reported by
    /// logEvent_STOP_SESSION. totalTimePlayed is also reported as GlobalPlaytime by several other
    /// events.
    /// </summary>
    public static TimeSpan SessionPlaytime = TimeSpan.Zero;

    /// <summary>
    /// Public data
    /// </summary>    
    public static bool enteredInMenu = false;
    public static bool isInSession = false;
    public static string Country = "UNKNOWN";    
    public static string uniqueID = "UNKNOWN";
    public static string previousPage;
    /// <summary>
    /// previousPage and nextPage are reported as PagePrevious and PageNext by the RABBIT_MGMT and
    /// ERRORS events. previousPage has no initializer, so it is null until assigned.
    /// </summary>
    public static string nextPage = "Start Game";
    public static string USER_ID = string.Empty;       
    public static string ItemID;
    public static string whereSpent;
    /// <summary>
    /// Holds the fallback "1.0.0" until getAppVersion overwrites it with the value returned by the
    /// Java bridge.
    /// </summary>
    private static string appVersion = "1.0.0";
    /// <summary>
    /// DateTime.MinValue until set. calculateTotalPlayedTime subtracts it from now, so before
    /// assignment the result spans almost the whole DateTime range.
    /// </summary>
    public static DateTime firstLaunchTime = DateTime.MinValue;
    public static int totalCoinsSpentInShop = 0;
    // BatteringRabbit
    public static int battingLVLEntering;
    public static int battingLVLLeaving;
    // JetPackLevel
    public static int propelerLVLEntering;
    public static int propelerLVLLeaving;
    //Store
    public static int numItemBought = 0;
    public static int numStoreVisit = 0;
    /// <summary>
    /// softCurrencyBuyingCount is sent under several keys: TotalSoftMoneySpent in START_SESSION,
    /// TotalCoinSpent in SHOP_EXIT, and SoftCurrencyBuyingCount in SECONDARY_STORE_PURCHASE.
    /// </summary>
    public static int softCurrencyValue;
    public static int softCurrencyBuyingCount;
    //GamePlay
    public static int numRefuel = 0;
    /// <summary>
    /// Tries are counted from 1, and resetLevelStop restores this same starting value. TRY_STOP,
    /// LEVEL_STOP and RABBIT_POS all read it.
    /// </summary>
    public static int TryID = 1;
    public static TimeSpan tryTime;
    public static int LastMission;
    public static bool isMissionRetried = false;
    public static int SessionId;
    //MENU-HARD-STORE
    public static DateTime enteredTimeInShop;
    public static DateTime enteredInMenuTime;
    // Ingame
    public static DateTime firstTimeMissionStart;
    public static DateTime firstTryStartTime;    
    /// <summary>
    /// Starts as "NA" and is replaced by the Java bridge in initializeCountryUniqueIdNetworkType.
    /// START_SESSION and SHOP_EXIT report it as ConnectionType.
    /// </summary>
    public static string networkType = "NA";
    //Login
    public static string userAuthentificationType = "others";
    public static string userAction = "confirm";
    public static string authentificationError = "NA";
    // MSDK Trackings
    public static float moneySpent = 0f;
    public static string moneyCurrency = "NA";
    public static string packID = "Not Purchased";
    public static string offerType = "NA";
    public static string vallaraTransactionID = "NA";
    /// <summary>
    /// The default "Failed" means logEvent_IAP sends only the event and skips the payCoins and
    /// payItems calls. The caller must set "Success" or "Restore Purchase" to record a payment.
    /// </summary>
    public static string storeAction = "Failed";
    /// <summary>
    /// Shared by logEvent_IAP, where a value above zero selects payCoins over payItems, and by
    /// logEvent_DAILYBONUS, which reports it as the bonus amount.
    /// </summary>
    public static int coinEarned = 0;
    public static int outfitID = 0;
    //ACHIEVEMENTS
    public static string achievementID;
    public static int numOfAchievements;
    //ERRORS    
    public static string ErrorID = "NA";
    //VIRALITY
    public static string sharingMedia = "NA";
    public static string sharingAction = "NA";
    //GLOBAL
    public static float totalHardMoneySpent;
    public static int consecutiveWins;
    public static int numOfLevelsPlayed;


    /// <summary>
    /// Called to check if the device has internet
    /// </summary>
    /// <returns></returns>
    public static bool hasInternet()
    {
        // Any reachability other than NotReachable counts as online, whether through carrier data
        // or a local network. It does not prove that a server can be reached.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Clears the per-mission values that logEvent_LEVEL_STOP and logEvent_TRY_STOP report. Call it
    /// after those events are logged, or they would report zero time, zero refuels and try 1.
    /// </summary>
    public static void resetLevelStop()
    {        
        MissionTime = TimeSpan.Zero;
        numRefuel = 0;
        TryID = 1;
        tryTime = TimeSpan.Zero;
    }    

    /// <summary>
    /// Used to initialize three necessary information country, phone id and network type
    /// </summary>
    public static void initializeCountryUniqueIdNetworkType()
    {        
        // Phone ID and country are assigned before the Java bridge is touched, so they are already
        // set even if the Java call fails.
        uniqueID = setPhoneID();
        Country = setCountry();

        using AndroidJavaClass NetworkState = new AndroidJavaClass("com.valdemex.NetworkState");
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Passes the current Android activity to a static Java method and stores the
                // string it returns as the network type.
                networkType = NetworkState.CallStatic<string>("checknetworkStatus", obj_Activity);
            }
        }
    }

    /// <summary>
    /// Used to get the appVersion
    /// </summary>
    /// <returns></returns>
    public static string getAppVersion()
    {  
        using AndroidJavaClass NetworkState = new AndroidJavaClass("com.valdemex.NetworkState");
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Uses the same activity lookup as the network check, then caches the returned
                // version in the static field before returning it.
                appVersion = NetworkState.CallStatic<string>("getAppVersion", obj_Activity);
            }
        }        
        return appVersion;
    }

    /// <summary>
    /// Used to calculate total menu time
    /// </summary>
    /// <returns></returns>
    public static TimeSpan calculateTotalMenuTime()
    {
        // These durations measure from the stored start time to now; enteredInMenuTime is set
        // when the menu scene is entered.
        return (DateTime.Now - enteredInMenuTime);
    }
    /// <summary>
    /// Used to calculate total time played
    /// </summary>
    /// <returns></returns>
    public static TimeSpan calculateTotalPlayedTime()
    {
        // firstLaunchTime is set when the game starts.
        return (DateTime.Now - firstLaunchTime);
    }
    /// <summary>
    /// Used to calculate time spent in store
    /// </summary>
    /// <returns></returns>
    public static TimeSpan calculateTimespentinShop()
    {
        // Measures time from the shop entry to now. The caller stores the result, for example in
        // timeSpentInShop, which logEvent_SHOP_EXIT reports.
        return (DateTime.Now - enteredTimeInShop);
    }
    /// <summary>
    /// Used to calculate mission time 
    /// </summary>
    /// <returns></returns>
    public static TimeSpan calculateMissionTime()
    {
        // Measures from firstTimeMissionStart to now. Each call gives a new, larger value, so the
        // caller takes one reading and stores it in MissionTime.
        return (DateTime.Now - firstTimeMissionStart);
    }
    /// <summary>
    /// Used to calculate try time
    /// </summary>
    /// <returns></returns>
    public static TimeSpan calculateTryTime()
    {
        // Measures from firstTryStartTime to now. The result is meant for tryTime, which TRY_STOP
        // and RABBIT_POS report.
        return (DateTime.Now - firstTryStartTime);
    }

    /// <summary>
    /// Used to set the country
    /// </summary>
    /// <returns></returns>
    public static string setCountry()
    {        
        // Always returns the fixed code "CN"; initializeCountryUniqueIdNetworkType stores it in
        // Country.
        return "CN";
    }

    /// <summary>
    /// Used to set the phone ID 
    /// </summary>
    public static string setPhoneID()
    {
        // Returns string.Empty, which initializeCountryUniqueIdNetworkType stores in uniqueID.
        return string.Empty;
    }

    /// <summary>
    /// Used to get precised time
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string getPrecisedTime(TimeSpan time)
    {
        // Zero is returned directly as "00:00:00", which matches what TimeSpan.ToString gives for
        // zero.
        if (time == TimeSpan.Zero)
        {
            return "00:00:00";
        }

        // TimeSpan.ToString uses the form [d.]hh:mm:ss[.fffffff], so splitting on '.' isolates the
        // day count and the seven-digit fraction. For example, 01:02:03.4567890 splits into
        // "01:02:03" and "4567890".
        string[] timeArray = time.ToString().Split('.');
        // The trim runs only when the ticks are not a whole number of seconds, because only then
        // is the last piece a fraction. With a whole-second span such as 1.02:03:04, the last
        // piece is "02:03:04" and must stay intact.
        if (time.Ticks % TimeSpan.TicksPerSecond != 0)
        {
            // Keeps the first two fraction digits, so 01:02:03.4567890 becomes 01:02:03.45. The
            // digits are truncated, not rounded.
            timeArray[timeArray.Length - 1] = timeArray[timeArray.Length - 1].Substring(0, 2);
        }
        return string.Join(".", timeArray);
    }

    /// <summary>
    /// Log START_SESSION event in Tracking system. 
    /// Count: once per session.
    /// </summary>
    public static void logEvent_START_SESSION()
    {
		// Each event builds a new dictionary, and each key is added once. Dictionary.Add throws on
		// a duplicate key, so adding the same key twice would abort the event before anything is
		// sent.
		Dictionary<string,string> parameters = new Dictionary<string, string>();		
        parameters.Add("Country", Country);
        parameters.Add("ConnectionType", networkType);
        // The "" + value pattern turns numbers into strings, and turns a null string into an empty
        // one.
        parameters.Add("GlobalPlaytime", ""+getPrecisedTime(totalTimePlayed));
        parameters.Add("TotalSoftMoneySpent", ""+softCurrencyBuyingCount);
        parameters.Add("TotalHardMoneySpent", ""+totalHardMoneySpent);        
        parameters.Add("NbOfAchievements", ""+numOfAchievements);

        Analytics.logEvent(FE_START_SESSION, parameters);

        // The per-key echo runs only in development builds on a device, not in the editor. The
        // InfoConsole line after it runs in every build.
        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_START_SESSION " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "START_SESSION"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log SECONDARY_SHOP_EXIT event in Tracking system.
    /// Count: everytime user exits the store.
    /// </summary>
    public static void logEvent_SHOP_EXIT()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("ConnectionType", networkType);
        // LastMissionPlayed and BestMissionCompleted are both built from the currently selected
        // world and mission, so they always carry the same text. The +1 turns zero-based indices
        // into numbers starting at 1; for example, system 0 and mission 2 give "World 1 Mission
        // 3".
        parameters.Add("LastMissionPlayed", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));
        parameters.Add("BestMissionCompleted", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));
        // Reports timeSpentInShop as it was last assigned. CoinsSpent comes from
        // totalCoinsSpentInShop, and TotalCoinSpent from softCurrencyBuyingCount.
        parameters.Add("TimeSpent", "" + getPrecisedTime(timeSpentInShop));
        parameters.Add("CoinsAvailable", "" + Options.s_coins);
        parameters.Add("CoinsSpent", "" + totalCoinsSpentInShop);
        parameters.Add("NbStoreVisits", "" + numStoreVisit);
        parameters.Add("NbItemBought", "" + numItemBought);
        parameters.Add("TotalCoinSpent", "" + softCurrencyBuyingCount);
        parameters.Add("TotalHardCurrencySpent", "" + totalHardMoneySpent);

        Analytics.logEvent(FE_SHOP_EXIT, parameters); 

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_SECONDARY_SHOP_EXIT " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "SHOP_EXIT"), InfoConsoleCategory.Trackings);
    }


    /// <summary>
    /// Log LEVEL_STOP event in Tracking system.
    /// Count: everytime a mission exits. Win or Loss.
    /// </summary>
    public static void logEvent_LEVEL_STOP()
    {        
        Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("MissionId", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));
        parameters.Add("NbOfTries", "" + TryID);
        // A success is reported as the number of won stars followed by " Star", for example "3
        // Star". A failure is reported as " Failure", with a leading space.
        if (Main.m_gameScene.m_lastMissionSucceeded)
        {
			parameters.Add("MissionOutcome", ""+Missions.getWonStarsCount() + " Star");
        }
        else
        {
            parameters.Add("MissionOutcome", " Failure");
        }
		parameters.Add("MissionTime", "" + getPrecisedTime(MissionTime));
        // MissionCoins adds coins collected in the level to coins earned for the mission, while
        // LevelCoins is only the collected part. For example, 40 collected and 25 earned give
        // MissionCoins 65 and LevelCoins 40.
        parameters.Add("MissionCoins", "" + (Main.m_gameScene.m_collectedCoins + Main.m_gameScene.m_missionCoinsEarned));
        parameters.Add("LevelCoins", "" + Main.m_gameScene.m_collectedCoins);
        parameters.Add("NbRefuel", "" + numRefuel);

        Analytics.logEvent(FE_LEVEL_STOP, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_LEVEL_STOP " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "LEVEL_STOP"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log TRY_STOP event in Tracking system. 
    /// Count: everytime a try is ended. Win or Loss.
    /// </summary>
    public static void logEvent_TRY_STOP()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("TryID", "" + TryID);
        if (Main.m_gameScene.m_lastMissionSucceeded)
        {
            parameters.Add("TryOutput", "" + Missions.getWonStarsCount() + " Star");
        }
        else
        {
            parameters.Add("TryOutput", " Failure");
        }
        parameters.Add("TryTime", "" + getPrecisedTime(tryTime));
        parameters.Add("TryCoins", "" + Main.m_gameScene.m_collectedCoins);
        parameters.Add("TryGas", "" + Main.m_gameScene.m_collectedGasTanks);
        // Item levels are read with false and shifted by +1, so a level 0 from RabbidItems is
        // reported as 1.
        parameters.Add("MissionRabbitStick", "" + (RabbidItems.getBatItemLevel(false) + 1));
        parameters.Add("MissionRabbitPropeler", "" + (RabbidItems.getRocketItemLevel(false) + 1));
        parameters.Add("NbRefuel", "" + numRefuel);
        parameters.Add("MissionID", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));

        Analytics.logEvent(FE_TRY_STOP, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_TRY_STOP " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "TRY_STOP"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log STOP_SESSION event in Tracking system.
    /// </summary>
    public static void logEvent_STOP_SESSION()
    {
        Dictionary<string,string> parameters = new Dictionary<string,string>();                
        parameters.Add("NbStoreVisit", "" + numStoreVisit);
        // The per-period times are reported next to their running totals, so both pairs of fields
        // must be up to date before this call.
        parameters.Add("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed));
        parameters.Add("SessionPlaytime", "" + getPrecisedTime(SessionPlaytime));
        parameters.Add("MenuTime", "" + getPrecisedTime(menuTime));
        parameters.Add("LevelsTime", "" + getPrecisedTime(levelsTime));
        parameters.Add("ShopTime", "" + getPrecisedTime(shopTime));
        parameters.Add("TotalMenuTime", "" + getPrecisedTime(totalMenuTime));
        parameters.Add("TotalLevelsTime", "" + getPrecisedTime(totalLevelsTime));
        parameters.Add("TotalShopTime", "" + getPrecisedTime(totalShopTime));
        parameters.Add("PlayerCoins", "" + Options.s_coins);

        Analytics.logEvent(FE_STOP_SESSION, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_STOP_SESSION " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "STOP_SESSION"), InfoConsoleCategory.Trackings);
    }


    /// <summary>
    /// Log RABBIT_MGMT event in Tracking system. 
    /// Count: Everytime user quits rabbideum where there was a change in any rabbid's level
    /// </summary>
    public static void logEvent_RABBIT_MGMT()
    {        
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("ApplicationID", "" + uniqueID);
        parameters.Add("BeatingLvlEntering", "" + battingLVLEntering);
        parameters.Add("BeatingLvlLeaving", "" + battingLVLLeaving);
        parameters.Add("PropelerLvlEntering", "" + propelerLVLEntering);
        parameters.Add("PropelerLvlLeaving", "" + propelerLVLLeaving);
        // previousPage is added without the "" + prefix, so a null value is stored as null here.
        // logEvent_ERRORS, by contrast, turns it into an empty string.
        parameters.Add("PagePrevious", previousPage);
        parameters.Add("PageNext", nextPage);        
        parameters.Add("LastMissionPlayed", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));

        Analytics.logEvent(FE_RABBIT_MGMT, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_RABBIT_MGMT " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "RABBIT_MGMT"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log RABBIT_POS event in Tracking system.
    /// Count: NA.
    /// </summary>
    public static void logEvent_RABBIT_POS()
    {        
        Dictionary<string, string> parameters = new Dictionary<string, string>();                
        // The same USER_ID value is sent under two keys.
        parameters.Add("FlurryId", "" + USER_ID);
        parameters.Add("UserId", "" + USER_ID);
        // Reports the batter's current position from the game scene at the moment of the call.
        // This event has no Debug.Log echo.
        parameters.Add("TryPosX", "" + Main.m_gameScene.m_batterLocation.x);
        parameters.Add("TryPosY", "" + Main.m_gameScene.m_batterLocation.y);                
        parameters.Add("TryNumber", "" + TryID);
        parameters.Add("MissionID", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));        
        // SystemID is the raw zero-based index, while MissionID uses the 1-based form. For system
        // 0, SystemID is "0" and MissionID starts with "World 1".
        parameters.Add("SystemID", "" + Main.selectedSolarSystem);
        parameters.Add("TryTimeFromStart", "" + getPrecisedTime(tryTime));
                                                      
        Analytics.logEvent(FE_RABBIT_POS, parameters);        

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, FE_RABBIT_POS), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log SECONDARY_STORE_PURCHASE event in Tracking system.
    /// Count: Everytime a purchase is completed using soft money.
    /// </summary>
    public static void logEvent_SECONDARY_STORE_PURCHASE()
    {
        GameScene scene = Main.m_gameScene;
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
        parameters.Add("ItemID", "" + ItemID);
        parameters.Add("SoftCurrencyValue", "" + softCurrencyValue);
        parameters.Add("WhereSpent", "" + whereSpent);
        parameters.Add("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed));
        // The mission is reported only when the game scene is the current scene and its state
        // machine is in the gameplay state. Purchases made anywhere else send the literal text
        // "null".
        if (Main.m_sceneManager.getCurrentScene() == scene && scene.m_stateMachine.getCurrentState() == scene.state_game)
        {
            parameters.Add("MissionID", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));            
        }
        else
        {
            parameters.Add("MissionID", "null");
        }
        parameters.Add("SoftCurrencyBuyingCount", "" + softCurrencyBuyingCount);

        Analytics.logEvent(FE_SECONDARY_STORE_PURCHASE, parameters);
        // Besides the generic event, the same item and price go to Analytics.buyItems. Both
        // therefore see the same ItemID and softCurrencyValue, which the caller must set first.
        Analytics.buyItems(ItemID, softCurrencyValue);
        
        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_SECONDARY_STORE_PURCHASE " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "SECONDARY_STORE_PURCHASE"), InfoConsoleCategory.Trackings);
    }


    /// <summary>
    /// Log AUTHENTIFICATION event in Tracking system.
    /// Count: everytime an attempt is made to authenticate user.
    /// </summary>
    public static void logEvent_AUTHENTIFICATION()
    {
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
        parameters.Add("ApplicationID", "" + uniqueID);
        parameters.Add("UserAuthentification", userAuthentificationType);
        parameters.Add("UserAction", userAction);        
        parameters.Add("AuthentificationError", authentificationError);        

        Analytics.logEvent(FE_AUTHENTIFICATION, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_AUTHENTIFICATION " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "AUTHENTIFICATION"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log IAP event in Tracking system.
    /// Count: called only when making an in-app purchase using hard money.
    /// </summary>
    public static void logEvent_IAP()
    {
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
        parameters.Add("ApplicationID", "" + uniqueID);
        parameters.Add("StoreAction", "" + storeAction);
        parameters.Add("MoneyCurrency", "" + moneyCurrency);
        parameters.Add("MoneySpent", "" + moneySpent);
        parameters.Add("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed));        
        parameters.Add("StoreVisits", "" + numStoreVisit);
        parameters.Add("PackID", "" + packID);
        parameters.Add("OfferType", "" + offerType); 
        parameters.Add("VallaraTransactionID", "" + vallaraTransactionID);
        
        Analytics.logEvent(FE_IAP, parameters);
        // Only a success or a restored purchase is recorded as a payment; any other storeAction
        // sends just the event.
        if (storeAction.Equals("Success") || storeAction.Equals("Restore Purchase"))
        {
            // A positive coinEarned records the purchase as coins; otherwise it is recorded as an
            // item identified by packID.
            if (coinEarned > 0)
            {
                Analytics.payCoins(moneySpent, coinEarned);
            }
            else
            {
                Analytics.payItems(moneySpent, packID);
            }
        }

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_IAP " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "IAP"), InfoConsoleCategory.Trackings);
    }


    /// <summary>
    /// Log VIRALITY event in Tracking system.
    /// Count: everytime user share something else.
    /// </summary>
    public static void logEvent_VIRALITY()
    {
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
        parameters.Add("ApplicationID", "" + uniqueID);
        parameters.Add("SharingMedia", "" + sharingMedia);        
        parameters.Add("SharingAction", "" + sharingAction);
        
        Analytics.logEvent(FE_VIRALITY, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_VIRALITY " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "VIRALITY"), InfoConsoleCategory.Trackings);
    }


    /// <summary>
    /// Log ERRORS event in Tracking system.
    /// Count: Something went wrong in game. This should never happen, especially that frequent.
    /// </summary>
    public static void logEvent_ERRORS()
    {
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
        parameters.Add("ApplicationID", "" + uniqueID);
        parameters.Add("ErrorID", ErrorID);
        parameters.Add("LastMissionPlayed", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));
        parameters.Add("PagePrevious", "" + previousPage);
        parameters.Add("PageNext", "" + nextPage);
        
        Analytics.logEvent(FE_ERRORS, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_ERRORS " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "ERRORS"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log ACHIEVEMENTS event in Tracking system.
    /// Count: everytime user unlocks an achievement (e.g. wins a mission).
    /// </summary>
    public static void logEvent_ACHIEVEMENTS()
    {
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
        parameters.Add("ApplicationID", "" + uniqueID);
        parameters.Add("AchievementID", achievementID);
        parameters.Add("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed));
        parameters.Add("SessionNumber", "" + SessionId); 
        Analytics.logEvent(FE_ACHIEVEMENTS, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_ACHIEVEMENTS " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "ACHIEVEMENTS"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log FE_PAD event in Tracking system.
    /// Count: at the end of the mission, if a pad controller is attached. 
    /// </summary>
    public static void logEvent_PAD()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        String Padnames = "Connected Controllers: ";

        // Builds a " , " separated list after the prefix, with no separator after the last name.
        // Two pads named A and B give "Connected Controllers: A , B"; with no pads only the prefix
        // remains.
        for (int i = 0; i < Input.GetJoystickNames().Length; i++)
        {
            if (i == Input.GetJoystickNames().Length - 1)
            {
                Padnames += Input.GetJoystickNames()[i];
            }
            else
            {
                Padnames += Input.GetJoystickNames()[i] + " , ";
            }
        }

        parameters.Add("Last_Map", "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1));
        parameters.Add("Pad_ID", Padnames);
        parameters.Add("Session_nb", "" + SessionId);
        // XP is filled with the player's star count from Options.
        parameters.Add("XP", "" + Options.stat_starCount);

        Analytics.logEvent(FE_PAD, parameters);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            foreach (KeyValuePair<string, string> item in parameters)
            {
                Debug.Log("DIR_PAD " + item.Key + "  " + item.Value);
            }
        }

        InfoConsole.Log(ToolBox.DictionaryToString(parameters, "PAD"), InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log LEVEL_START event in Tracking system.
    /// Count: whe the mission is launched. 
    /// </summary>
    public static void logEvent_LEVEL_START()
    {
        // The level ID uses the same 1-based "World N Mission M" form as the dictionary events, so
        // level start, finish and fail entries can be matched by this string. The parentheses make
        // the +1 an addition rather than string concatenation.
        string levelID = "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1);

        Analytics.levelStart(levelID);

        if (Debug.isDebugBuild && !Application.isEditor)
        {            
            Debug.Log("DIR_LEVEL_START levelID  " + levelID);
        }

        InfoConsole.Log("LEVEL_START  " + levelID, InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log LEVEL_FINISH event in Tracking system.
    /// Count: when the player finishes a mission, dies or goes back to menu/rabbideum (or maybe quits?). 
    /// </summary>
    public static void logEvent_LEVEL_FINISH()
    {
        string levelID = "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1);

        // Sends only the level ID to Analytics.levelFinish, with no outcome or time.
        Analytics.levelFinish(levelID);

        if (Debug.isDebugBuild && !Application.isEditor)
        {            
            Debug.Log("DIR_LEVEL_FINISH levelID  " + levelID);
        }

        InfoConsole.Log("LEVEL_FINISH  " + levelID, InfoConsoleCategory.Trackings);
    }

    public static void logEvent_LEVEL_FAIL()
    {
        string levelID = "World " + (Main.selectedSolarSystem + 1) + " Mission " + (Main.selectedMission + 1);

        // The failure counterpart of logEvent_LEVEL_FINISH; it builds the same ID for
        // Analytics.levelFail.
        Analytics.levelFail(levelID);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            Debug.Log("DIR_LEVEL_FAIL levelID  " + levelID);
        }

        InfoConsole.Log("LEVEL_FAIL  " + levelID, InfoConsoleCategory.Trackings);
    }

    /// <summary>
    /// Log DAILYBONUS event in Tracking system.
    /// Count: when the player taps achieve back to menu button. 
    /// </summary>
    public static void logEvent_DAILYBONUS()
    {        
        // Reports the shared coinEarned field, so the caller must set it to the bonus amount
        // first. A value left over from an IAP would otherwise be reported here.
        Analytics.bonus(coinEarned);

        if (Debug.isDebugBuild && !Application.isEditor)
        {
            Debug.Log("DIR_DAILYBONUS COIN  " + coinEarned);
        }

        InfoConsole.Log("DAILYBONUS  " + coinEarned, InfoConsoleCategory.Trackings);
    }

   
}
