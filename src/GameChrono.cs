using UnityEngine;

/// <summary>
/// The on-screen mission timer: Timer's value at the top of the screen while it is shown.
/// </summary>
public class GameChrono
{
	public bool m_isVisible = false;
	private int m_textId = -1;

	/// <summary>
	/// The string made by show: the font engine may have been cleared since, and its id given to
	/// another string.
	/// </summary>
	private FSprite m_textSprite;

	public void hide()
	{
		m_isVisible = false;
		if (m_textId != -1 && Main.m_fontEngineSmall.m_spriteEngine.m_sprites[m_textId] == m_textSprite)
		{
			Main.m_fontEngineSmall.removeStringWithAnchor(m_textId);
		}
		m_textId = -1;
		m_textSprite = null;
	}

	public void show()
	{
		hide();
		m_isVisible = true;
		m_textId = Main.m_fontEngineSmall.createDropShadowString(getText(), new Vector2(0f, Screen.height * 0.5f - 20f * Main.m_globalSizeScale), 0.5f * Main.m_globalSizeScale, Color.white, FAlign.CENTER, FAlign.CENTER);
		m_textSprite = Main.m_fontEngineSmall.m_spriteEngine.m_sprites[m_textId];
	}

	/// <summary>
	/// Shows the timer's value of this frame.
	/// </summary>
	public void update()
	{
		if (m_isVisible && Main.m_fontEngineSmall.m_spriteEngine.m_sprites[m_textId] == m_textSprite)
		{
			Main.m_fontEngineSmall.updateDropShadowString(m_textId, getText(), 0.5f * Main.m_globalSizeScale, Color.white, FAlign.CENTER, FAlign.CENTER);
		}
	}

	private string getText()
	{
		return ToolBox.getTimeStringFromSeconds(Timer.TimerValue);
	}
}
