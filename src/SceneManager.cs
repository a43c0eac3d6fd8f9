/// <summary>
/// Holds the one current scene: changeScene exits the old scene before entering the new one, and
/// update forwards each frame to the current scene.
/// </summary>
public class SceneManager
{
	public Scene m_currentScene;

	public void changeScene(Scene scene)
	{
		if (m_currentScene != null)
		{
			m_currentScene.exit();
		}
		m_currentScene = scene;
		scene.enter();
	}

	public Scene getCurrentScene()
	{
		return m_currentScene;
	}

	public void update()
	{
		if (m_currentScene != null)
		{
			m_currentScene.update();
		}
	}
}
