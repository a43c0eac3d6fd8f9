using UnityEngine;

/// <summary>
/// The selected mission's description in large text, in its failed form after a failure.
/// </summary>
public class MissionDescriptionBig
{
	private bool m_isMissionFailed;
	private FFontEngine m_fontEngine;
	private int m_textId = -1;

	/// <summary>
	/// The string made by animateIn: the font engine may have been cleared since, and its id given
	/// to another string.
	/// </summary>
	private FSprite m_textSprite;
	private string m_text = string.Empty;

	public bool IsMissionFailed
	{
		set { m_isMissionFailed = value; }
	}

	public MissionDescriptionBig(FFontEngine fontEngine)
	{
		m_fontEngine = fontEngine;
	}

	/// <summary>
	/// The text of the selected mission's goal.
	/// </summary>
	private static string getDescription()
	{
		MissionParameters mission = Missions.GetCurrentMissionParameters();
		string name = "MD_" + (mission.MissionType == MissionType.USE_BOOST ? "USE_BOOST_FOR" : mission.MissionType.ToString());
		StringID id;
		if (mission.Value == 1 && name.EndsWith("S") && System.Enum.TryParse(name.Substring(0, name.Length - 1), out id))
		{
			return string.Format(Strings.get(id), mission.Value);
		}
		return string.Format(Strings.get((StringID)System.Enum.Parse(typeof(StringID), name)), mission.Value);
	}

	public void refresh()
	{
		string description = getDescription();
		m_text = m_isMissionFailed ? Strings.get(StringID.MISSION_FAILED) + "\n" + description : description;
	}

	public void animateIn()
	{
		animateOut(false);
		m_textId = m_fontEngine.createDropShadowString(m_text, new Vector2(0f, 40f) * Main.m_globalSizeScale, 0.8f * Main.m_globalSizeScale / 2f, Color.white, FAlign.CENTER, FAlign.CENTER);
		m_textSprite = m_fontEngine.m_spriteEngine.m_sprites[m_textId];
	}

	public void animateOut(bool b)
	{
		if (m_textId != -1 && m_fontEngine.m_spriteEngine.m_sprites[m_textId] == m_textSprite)
		{
			m_fontEngine.removeStringWithAnchor(m_textId);
		}
		m_textId = -1;
		m_textSprite = null;
	}
}
