using UnityEngine;

/// <summary>
/// The selected mission's description in large text, in its failed form after a failure.
/// </summary>
public class MissionDescriptionBig
{
	private bool m_isMissionFailed;
	private FFontEngine m_fontEngine;
	private int m_textId = -1;
	private string m_text = string.Empty;

	public bool IsMissionFailed
	{
		set { m_isMissionFailed = value; }
	}

	public MissionDescriptionBig(FFontEngine fontEngine)
	{
		m_fontEngine = fontEngine;
	}

	public void refresh()
	{
		MissionParameters mission = Missions.GetCurrentMissionParameters();
		string description = string.Format(Strings.get((StringID)System.Enum.Parse(typeof(StringID), "MD_" + mission.MissionType)), mission.Value);
		m_text = m_isMissionFailed ? Strings.get(StringID.MISSION_FAILED) + "\n" + description : description;
	}

	public void animateIn()
	{
		animateOut(false);
		m_textId = m_fontEngine.createDropShadowString(m_text, new Vector2(0f, 40f) * Main.m_globalSizeScale, 0.8f * Main.m_globalSizeScale / 2f, Color.white, FAlign.CENTER, FAlign.CENTER);
	}

	public void animateOut(bool b)
	{
		if (m_textId != -1)
		{
			m_fontEngine.removeStringWithAnchor(m_textId);
		}
		m_textId = -1;
	}
}
