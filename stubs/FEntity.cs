using System.Collections.Generic;
using UnityEngine;

// Stand-in for the 2D renderer's entity: a group of sprites with a position, a scale and a touch
// rectangle centred on its position.
public class FEntity
{
	public EntityType type;
	public Vector3 position;
	public float scale = 1f;
	public float visualScale = 1f;
	public float rotation;
	public float order;
	public Vector2 touchSize;
	public List<FSprite> sprites = new List<FSprite>();
}
