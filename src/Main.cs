using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The script the engine starts: it builds the cameras, engines, scenes and sound, loads the
/// saved options and the texts, enters the first scene, then runs one frame per Update.
/// </summary>
public class Main : MonoBehaviour
{
	public static FSpriteEngine m_shortCutSpriteEngine;
	public static MenuScene m_menuScene;
	public static GameScene m_gameScene;
	public static SceneManager m_sceneManager;
	public static Camera m_uiCam;
	public static Camera m_missionCompleteCam;
	public static Transform m_mainCamTransform;
	public static SoundEngine m_soundEngine;
	public static FFontEngine m_fontEngineSmall;
	public static FFontEngine m_fontEngineBig;

	/// <summary>
	/// Layout positions are given for a 320 pixel high screen and multiplied by this scale.
	/// </summary>
	public static float m_globalSizeScale = 1f;
	public static float m_realGlobalScale = 1f;
	public static bool isAmazonSetTopBox = false;

	/// <summary>
	/// Raised by the device's back key and kept until a screen handles it.
	/// </summary>
	public static bool BACK_KEY_PRESSED = false;
	public static bool CameFromGameEnd = false;
	public static bool cameFromGameScene = false;
	public static bool isPurchasedComplete3star = false;
	public static TimeSpan timeDifference = TimeSpan.Zero;
	public static int selectedSolarSystem = 0;
	public static int selectedMission = 0;

	/// <summary>
	/// Set in the scene: the game starts in the game scene at the selected mission instead of the
	/// menu.
	/// </summary>
	public bool m_startInGameScene = false;

	public void Start()
	{
		m_globalSizeScale = Screen.height / 320f;
		m_realGlobalScale = m_globalSizeScale;
		m_uiCam = new Camera();
		m_missionCompleteCam = new Camera();
		m_mainCamTransform = new Transform();
		m_soundEngine = new SoundEngine();
		Options.load();
		m_soundEngine.muteSounds(!Options.pref_soundsOn);
		Strings.load();
		ResourcesDataBank data = ResourcesDataBank.Instance;
		m_fontEngineSmall = new FFontEngine(data.BillyFontMaterial, 500, m_uiCam, 8, false, new FCrop(0, 0, 0, 0), data.BillyFontProperties, null, true, 1f);
		m_fontEngineBig = new FFontEngine(data.BillyFontMaterial, 500, m_uiCam, 8, false, new FCrop(0, 0, 0, 0), data.BillyFontProperties, null, true, 1f);
		m_shortCutSpriteEngine = new FSpriteEngine(data.MenuSheet4Material, m_uiCam, 8, 50, 1024, 1024, true, true, null);
		m_menuScene = new MenuScene();
		m_gameScene = new GameScene();
		m_sceneManager = new SceneManager();
		UiNotifications.initAndLoadResources();
		MSDKTracking.initializeCountryUniqueIdNetworkType();
		MSDKTracking.firstLaunchTime = DateTime.Now;
		MSDKTracking.logEvent_START_SESSION();
		m_sceneManager.changeScene(m_startInGameScene ? (Scene)m_gameScene : m_menuScene);
	}

	/// <summary>
	/// One frame: input, buttons, the back key, the current scene's state, then the pop-ups.
	/// </summary>
	public void Update()
	{
		Time.advance();
		MSDKTracking.totalTimePlayed = MSDKTracking.SessionPlaytime = MSDKTracking.calculateTotalPlayedTime();
		ControllerMapping.update();
		FTouchManager.update();
		MenuButton.updateButtons();
		if (Input.GetKeyDown("escape"))
		{
			BACK_KEY_PRESSED = true;
		}
		BillingService.update();
		m_sceneManager.update();
		UiNotifications.updateLogic();
		UiNotifications.updateVisuals();
	}

	/// <summary>
	/// Leaves the menu scene, when the game quits from it, so that its time counts, then ends the
	/// session.
	/// </summary>
	public void OnApplicationQuit()
	{
		if (m_sceneManager.getCurrentScene() == m_menuScene)
		{
			m_menuScene.exit();
		}
		MSDKTracking.logEvent_STOP_SESSION();
	}

	/// <summary>
	/// Shows a short message on the log: the entry of the toast list at index. The list holds one
	/// entry per IAP price, four purchase notices, then one entry per daily bonus day.
	/// </summary>
	public static void showToast(int index)
	{
		List<string> toasts = new List<string>();
		foreach (int price in IAP.prices)
		{
			toasts.Add("Paid " + price + " yuan, thank you!");
		}
		toasts.Add("Purchase failed. Please try again.");
		toasts.Add("Purchase cancelled.");
		toasts.Add("In-app purchases are not enabled.");
		toasts.Add("Purchase complete!");
		for (int day = 0; day < IAP.dailyBonus.Length; day++)
		{
			toasts.Add("Daily bonus, day " + (day + 1) + ": " + IAP.dailyBonus[day] + " coins!");
		}
		Debug.Log("Toast: " + toasts[index]);
	}

	/// <summary>
	/// Turns the music on or off and saves it. Turned on, the menu music starts again: from its
	/// first piece when playFirstMusic, else from its loop.
	/// </summary>
	public static void toggleMusic(bool playFirstMusic)
	{
		Options.pref_musicOn = !Options.pref_musicOn;
		Options.save();
		if (!Options.pref_musicOn)
		{
			AudioStorage.stopMusic();
		}
		else if (playFirstMusic)
		{
			AudioStorage.playMusic(HSound.BIGBANG_MAIN_FULLMIX, 1.0f, "firstMusic", false);
			AudioStorage.enqueueMusic(HSound.CHILI_WITHOUTVOCALS_01, 0.2f, "loopMusic", true);
		}
		else
		{
			AudioStorage.playMusic(HSound.CHILI_WITHOUTVOCALS_01, 0.2f, "loopMusic", true);
		}
	}

	/// <summary>
	/// Turns the sound effects on or off, saves it and mutes or unmutes them in the sound engine.
	/// </summary>
	public static void toggleSounds()
	{
		Options.pref_soundsOn = !Options.pref_soundsOn;
		Options.save();
		m_soundEngine.muteSounds(!Options.pref_soundsOn);
	}
}
