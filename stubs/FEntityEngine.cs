using UnityEngine;

// Stand-in for the 2D renderer's entity engine: keeps entities (groups of sprites) with position,
// scale, order and a touch rectangle (in pixels, centred on the position), and answers whether a
// point falls inside one. Tweens take their end value at once.
public class FEntityEngine
{
	public FEntity[] m_entities = new FEntity[16];
	private int m_count;

	public int addEntity(EntityType type, Vector2 pos)
	{
		if (m_count == m_entities.Length)
			System.Array.Resize(ref m_entities, m_count * 2);
		FEntity entity = new FEntity();
		entity.type = type;
		entity.position = pos;
		m_entities[m_count] = entity;
		return m_count++;
	}

	public int createEntitySprite(int entityId, FSpriteEngine engine, Vector2 pos, FFrame frame)
	{
		int spriteId = engine.addSprite(pos, frame);
		addEntitySprite(entityId, spriteId, engine, true);
		return spriteId;
	}

	public void addEntitySprite(int entityId, int spriteId, FSpriteEngine engine, bool b)
	{
		FSprite sprite = engine.m_sprites[spriteId];
		sprite.entity = m_entities[entityId];
		m_entities[entityId].sprites.Add(sprite);
	}

	public void setEntityPosition(int id, Vector3 pos) { m_entities[id].position = pos; }

	public void addEntityTween(int id, TweenProperty property, TweenStyle style, Vector3 from, Vector3 to, float duration, float delay)
	{
		FEntity entity = m_entities[id];
		if (property == TweenProperty.position)
			entity.position = to;
		else if (property == TweenProperty.scale || property == TweenProperty.child_scale || property == TweenProperty.child_and_local_scale)
			entity.visualScale = to.x;
		else if (property == TweenProperty.child_rot || property == TweenProperty.local_rot || property == TweenProperty.child_and_local_rot)
			entity.rotation = to.z;
	}

	public void setEntityPhysicalScale(int id, float scale) { m_entities[id].scale = scale; }

	public void setEntityVisualScale(int id, float scale) { m_entities[id].visualScale = scale; }

	public void setEntityTouchRect(int id, Vector2 size, bool b) { m_entities[id].touchSize = size; }

	public void setEntityOrder(int id, float order) { m_entities[id].order = order; }

	/// <summary>
	/// True when the point lies in the entity's touch rectangle; an entity scaled to 0 takes no
	/// touch.
	/// </summary>
	public bool isInside(int id, Vector2 point)
	{
		FEntity entity = m_entities[id];
		return entity != null && entity.scale != 0f && System.Math.Abs(point.x - entity.position.x) <= entity.touchSize.x / 2f && System.Math.Abs(point.y - entity.position.y) <= entity.touchSize.y / 2f;
	}

	public void removeEntity(int id)
	{
		if (id < 0 || id >= m_count || m_entities[id] == null)
			return;
		foreach (FSprite sprite in m_entities[id].sprites.ToArray())
		{
			if (sprite.engine.m_sprites.Length > sprite.id && sprite.engine.m_sprites[sprite.id] == sprite)
				sprite.engine.removeSprite(sprite.id);
		}
		m_entities[id] = null;
	}
}
