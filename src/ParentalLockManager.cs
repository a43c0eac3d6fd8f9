using UnityEngine;

/// <summary>
/// The parental lock's setting (kept in the options), and whether this build offers the lock, from
/// the game's settings (the Settings resource, NAME=value lines).
/// </summary>
public class ParentalLockManager
{
	public delegate void ParentalCheckCallbackDelegate(bool p_passed);

	private static ParentalLockManager s_instance;

	public static ParentalLockManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ParentalLockManager();
			}
			return s_instance;
		}
	}

	private bool m_parentalCheckEnabled = false;

	/// <summary>
	/// Whether this build offers the lock in the options menu.
	/// </summary>
	public bool ParentalCheckEnabled
	{
		get { return m_parentalCheckEnabled; }
	}

	public ParentalLockManager()
	{
		TextAsset settings = (TextAsset)Resources.Load("Settings");
		foreach (string line in settings.text.Split('\n'))
		{
			if (line.Trim() == "ParentalCheckEnabled=1")
			{
				m_parentalCheckEnabled = true;
			}
		}
	}

	public bool IsParentalLockEnabled()
	{
		return Options.ParentalLock;
	}

	/// <summary>
	/// Turns the lock on or off, saves it and shows it on the main menu's lock entry (its OFF
	/// image while off), then tells the callback.
	/// </summary>
	public void OnToggleParentalLockRequested(ParentalCheckCallbackDelegate callback)
	{
		Options.ParentalLock = !Options.ParentalLock;
		Options.save();
		TitleScreenSubmenu.TitleScreenSubmenuButton button = ((MainMenuState)Main.m_menuScene.state_mainMenu).ParentalLockToggleButton;
		if (button != null)
		{
			button.setState(Options.ParentalLock, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		}
		if (callback != null)
		{
			callback(true);
		}
	}
}
