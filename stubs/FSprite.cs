using UnityEngine;

// Stand-in for the 2D renderer's sprite: what would be drawn, kept so that it can be printed. A
// sprite with text is a string of a font engine.
public class FSprite
{
	public FSpriteEngine engine;
	public int id;
	public Vector3 globalPos;
	public FFrame frame;
	public string text;
	public float scale = 1f;
	public float rotation;
	public int order;
	public bool visible = true;
	public Color color = Color.white;
	public FEntity entity;

	public bool isShown()
	{
		return visible && scale != 0f && (entity == null || entity.scale != 0f);
	}
}
