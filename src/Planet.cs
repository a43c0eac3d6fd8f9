using UnityEngine;

/// <summary>
/// A planet drawn behind the title screen. Its art is missing: it is an empty entity of the given
/// engine.
/// </summary>
public class Planet
{
	public int m_entityId;
	private FEntityEngine m_entityEngine;

	public Planet(string name, string displayName, Vector2 pos, string type, FEntityEngine entityEngine, int a, int b, int size, bool c, bool d, int e, int f, int g, Vector2 h, int i)
	{
		m_entityEngine = entityEngine;
		m_entityId = entityEngine.addEntity(EntityType.UiElement, pos);
	}

	public void destroy()
	{
		m_entityEngine.removeEntity(m_entityId);
	}
}
