/// <summary>
/// The menu scene: title screen, main menu and the menu screens reached from it.
/// </summary>
public class MenuScene : Scene
{
	public FSpriteEngine m_titleScreenSpriteEngine;
	public FSpriteEngine m_UIBackgroundSpriteEngine;
	public FSpriteEngine m_uiSpriteEngine;
	public FEntityEngine m_uiEntityEngine;
	public FEntityEngine m_bgEntityEngine;

	/// <summary>
	/// Only the main menu has its own state type. The other screens are plain State instances.
	/// </summary>
	public State state_mainMenu = new MainMenuState();
	public State state_solarSystemSelect = new State();
	public State state_missionSelect = new State();
	public State state_aboutAndHelp = new State();
	public State state_info = new State();
	public State state_controllerHelp = new State();

	public MenuScene()
	{
		ResourcesDataBank data = ResourcesDataBank.Instance;
		m_titleScreenSpriteEngine = new FSpriteEngine(data.MenuSheet3Material, Main.m_uiCam, 8, 200, 1024, 1024, true, true, null);
		m_UIBackgroundSpriteEngine = new FSpriteEngine(data.MenuSheet4Material, Main.m_uiCam, 8, 200, 1024, 1024, true, true, null);
		m_uiSpriteEngine = new FSpriteEngine(data.MenuSheet3Material, Main.m_uiCam, 8, 200, 1024, 1024, true, true, null);
		m_uiEntityEngine = new FEntityEngine();
		m_bgEntityEngine = new FEntityEngine();
	}

	public override void enter()
	{
		// Stamps the entry time for the menu time tracking that exit adds up.
		MSDKTracking.enteredInMenuTime = System.DateTime.Now;
		// Pop-ups use this scene's UI entity engine while the menu is shown.
		UiNotifications.setEntityEngine(m_uiEntityEngine);
		// Each entry starts at the main menu, whatever menu state was current before.
		m_stateMachine.changeState(state_mainMenu);
	}

	/// <summary>
	/// Adds the time spent in the menu to the tracking's menu times.
	/// </summary>
	public override void exit()
	{
		base.exit();
		System.TimeSpan timeInMenu = MSDKTracking.calculateTotalMenuTime();
		// menuTime and totalMenuTime get the same span. Main.OnApplicationQuit calls exit, so a
		// quit from the menu counts too.
		MSDKTracking.menuTime += timeInMenu;
		MSDKTracking.totalMenuTime += timeInMenu;
	}
}
