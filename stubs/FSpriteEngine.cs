using System.Collections.Generic;
using UnityEngine;

// Stand-in for the 2D renderer's sprite engine: keeps its sprites with position, scale, order,
// colour and visibility and draws nothing. Tweens take their end value at once.
public class FSpriteEngine
{
	/// <summary>
	/// Every engine not yet destroyed, so that the host can print what is on screen.
	/// </summary>
	public static List<FSpriteEngine> s_engines = new List<FSpriteEngine>();

	public FSprite[] m_sprites = new FSprite[16];

	/// <summary>
	/// Sprite ids start at 1: the game's code keeps 0 to mean "no sprite".
	/// </summary>
	private int m_count = 1;

	public FSpriteEngine(Material material, Camera camera, int layer, int maxSprites, int texWidth, int texHeight, bool a, bool b, Transform parent)
	{
		s_engines.Add(this);
	}

	public FSpriteEngine(Material material, Camera camera, int layer, int maxSprites, int texWidth, int texHeight, bool a, bool b, Vector3 offset, Transform parent) : this(material, camera, layer, maxSprites, texWidth, texHeight, a, b, parent)
	{
	}

	public int addSprite(Vector3 pos, FFrame frame)
	{
		if (m_count == m_sprites.Length)
			System.Array.Resize(ref m_sprites, m_count * 2);
		FSprite sprite = new FSprite();
		sprite.engine = this;
		sprite.id = m_count;
		sprite.globalPos = pos;
		sprite.frame = frame;
		m_sprites[m_count] = sprite;
		return m_count++;
	}

	public void setSpriteScale(int id, float scale) { m_sprites[id].scale = scale; }

	public void addTweenToSprite(int id, TweenProperty property, TweenStyle style, Vector3 from, Vector3 to, float duration, float delay)
	{
		FSprite sprite = m_sprites[id];
		if (property == TweenProperty.position)
			sprite.globalPos = to;
		else if (property == TweenProperty.scale || property == TweenProperty.child_scale || property == TweenProperty.child_and_local_scale)
			sprite.scale = to.x;
		else if (property == TweenProperty.child_rot || property == TweenProperty.local_rot || property == TweenProperty.child_and_local_rot)
			sprite.rotation = to.z;
	}

	public void setSpriteOrder(int id, int order, bool b = false) { m_sprites[id].order = order; }

	public void setSpriteVisibility(int id, bool visible, bool b) { m_sprites[id].visible = visible; }

	public void setSpritePosition(int id, Vector2 pos) { m_sprites[id].globalPos = pos; }

	public void setSpriteDimensions(int id, float width, float height)
	{
		m_sprites[id].frame.width = width;
		m_sprites[id].frame.height = height;
	}

	public void setSpriteColor(int id, Color color, bool b) { m_sprites[id].color = color; }

	public void removeSprite(int id)
	{
		if (id >= 0 && id < m_count && m_sprites[id] != null)
		{
			if (m_sprites[id].entity != null)
				m_sprites[id].entity.sprites.Remove(m_sprites[id]);
			m_sprites[id] = null;
		}
	}

	/// <summary>
	/// Moves every sprite of this engine into a new entity of the given engine, then empties this
	/// engine.
	/// </summary>
	public int createEntityFromEngineAndClear(FEntityEngine entityEngine, Vector2 pos)
	{
		int entityId = entityEngine.addEntity(EntityType.UiElement, pos);
		for (int i = 1; i < m_count; i++)
		{
			if (m_sprites[i] != null)
				entityEngine.addEntitySprite(entityId, i, this, true);
		}
		System.Array.Clear(m_sprites, 0, m_count);
		m_count = 1;
		return entityId;
	}

	public void clear()
	{
		for (int i = 1; i < m_count; i++)
			removeSprite(i);
		m_count = 1;
	}

	public void update()
	{
	}

	public void destroy()
	{
		clear();
		s_engines.Remove(this);
	}
}
