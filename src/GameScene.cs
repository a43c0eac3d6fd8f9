using UnityEngine;

/// <summary>
/// The game scene: the flight, its UI and the states of a mission from intro to summary.
/// </summary>
public class GameScene : Scene
{
	public FEntityEngine m_uiEntityEngine;
	public FSpriteEngine m_uiSpriteEngine;
	public FSpriteEngine m_uiSpriteEngine3;
	public FSpriteEngine m_shopSpriteEngine;
	public FSpriteEngine m_UIBackgroundSpriteEngine;
	public FSpriteEngine m_hudPlanetsSpriteEngine;
	public GameChrono GameChrono = new GameChrono();
	public MissionDescriptionBig MissionDescriptionBig;
	public GameCamera m_gameCamera = new GameCamera();
	public FlyingRabbid m_flyingRabbid = new FlyingRabbid();
	public Vector2 m_batterLocation;
	public bool m_lastMissionSucceeded = false;
	public int m_missionCoinsEarned = 0;
	public int m_collectedCoins = 0;
	public int m_collectedGasTanks = 0;

	/// <summary>
	/// Set while pauseGame holds the mission timer and the flight.
	/// </summary>
	public bool m_isPaused = false;

	public State state_intro = new MissionIntroState();
	public State state_game = new GameState();
	public State state_tutImage = new TutorialImageState();
	public State state_inGameGear = new GearShop();
	public State state_summary = new SummaryState();

	public GameScene()
	{
		ResourcesDataBank data = ResourcesDataBank.Instance;
		m_uiEntityEngine = new FEntityEngine();
		m_uiSpriteEngine = new FSpriteEngine(data.MenuSheet3Material, Main.m_uiCam, 8, 200, 1024, 1024, true, true, null);
		m_uiSpriteEngine3 = new FSpriteEngine(data.MenuSheet3Material, Main.m_uiCam, 8, 200, 1024, 1024, true, true, null);
		m_shopSpriteEngine = new FSpriteEngine(data.ShopSheetMaterial, Main.m_uiCam, 8, 200, 1992, 1418, false, true, null);
		m_UIBackgroundSpriteEngine = new FSpriteEngine(data.MenuSheet4Material, Main.m_uiCam, 8, 200, 1024, 1024, true, true, null);
		m_hudPlanetsSpriteEngine = new FSpriteEngine(data.MenuSheet3Material, Main.m_uiCam, 8, 50, 1024, 1024, true, true, null);
		MissionDescriptionBig = new MissionDescriptionBig(Main.m_fontEngineBig);
	}

	/// <summary>
	/// Sets the scene up for the selected mission and starts its intro.
	/// </summary>
	public override void enter()
	{
		UiNotifications.setEntityEngine(m_uiEntityEngine);
		Tutorial.init(m_uiEntityEngine);
		Tutorial.loadTutResources();
		restart();
		m_stateMachine.changeState(state_intro);
	}

	public override void update()
	{
		base.update();
		RabbidStar.updateStars(Time.deltaTime);
		Tutorial.updateVisuals();
	}

	public override void exit()
	{
		base.exit();
		Tutorial.destroy();
	}

	/// <summary>
	/// A new try of the selected mission: the flight back on its pad, the try's values, boosts and
	/// timer reset.
	/// </summary>
	public void restart()
	{
		m_flyingRabbid.reset();
		m_collectedCoins = 0;
		m_collectedGasTanks = 0;
		m_missionCoinsEarned = 0;
		m_isPaused = false;
		Timer.TimerValue = 0f;
		Timer.s_isRunning = false;
		((GameState)state_game).resetTry();
		ItemManager.Instance.reset();
	}

	/// <summary>
	/// Another try of the same mission, which the tracking counts as a retry.
	/// </summary>
	public void retry()
	{
		MSDKTracking.TryID++;
		MSDKTracking.firstTryStartTime = System.DateTime.Now;
		MSDKTracking.isMissionRetried = true;
		restart();
	}

	/// <summary>
	/// Stops the mission timer and the flight.
	/// </summary>
	public void pauseGame()
	{
		m_isPaused = true;
		Timer.s_isRunning = false;
		m_flyingRabbid.m_isPaused = true;
	}

	/// <summary>
	/// Starts the mission timer and the flight again, when the flight is under way.
	/// </summary>
	public void resumeGame()
	{
		m_isPaused = false;
		m_flyingRabbid.m_isPaused = false;
		Timer.s_isRunning = m_flyingRabbid.m_hasBeenLaunched && !m_flyingRabbid.HasEnded;
	}
}
