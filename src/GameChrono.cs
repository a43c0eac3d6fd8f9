/// <summary>
/// The on-screen mission timer.
/// </summary>
public class GameChrono
{
	public bool m_isVisible = true;

	public void hide()
	{
		m_isVisible = false;
	}

	public void show()
	{
		m_isVisible = true;
	}
}
