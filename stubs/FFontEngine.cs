using UnityEngine;

// Stand-in for the 2D renderer's font engine: each string is a sprite with text in its own sprite
// engine, kept with position, scale, colour and visibility; nothing is drawn. A glyph is taken as
// 16 pixels wide at scale 1.
public class FFontEngine
{
	public float m_charSpacingScale = 1f;
	public FSpriteEngine m_spriteEngine;
	private float m_globalScale = 1f;

	/// <summary>
	/// Only the material, camera, layer and maxChars reach the sprite engine here; the crop, font
	/// properties, shader and remaining arguments change nothing.
	/// </summary>
	public FFontEngine(Material material, int maxChars, Camera camera, int layer, bool a, FCrop crop, FontProperties properties, Shader shader, bool b, float f)
	{
		m_spriteEngine = new FSpriteEngine(material, camera, layer, maxChars, 0, 0, false, false, null);
	}

	public void setGlobalScale(float scale) { m_globalScale = scale; }

	public int createString(string text, Vector2 pos, float scale, FAlign hAlign, FAlign vAlign)
	{
		int id = m_spriteEngine.addSprite(pos, new FFrame(0f, 0f, getStringWidth(text, scale), 16f * scale * m_globalScale));
		m_spriteEngine.m_sprites[id].text = text;
		return id;
	}

	public int createTextBox(string text, Vector2 pos, float scale, FAlign hAlign, FAlign vAlign, float width, bool b)
	{
		return createString(text, pos, scale, hAlign, vAlign);
	}

	public int createDropShadowString(string text, Vector2 pos, float scale, Color color, FAlign hAlign, FAlign vAlign)
	{
		int id = createString(text, pos, scale, hAlign, vAlign);
		setStringColor(id, color);
		return id;
	}

	public void updateDropShadowString(int id, string text, float scale, Color color, FAlign hAlign, FAlign vAlign)
	{
		m_spriteEngine.m_sprites[id].text = text;
		m_spriteEngine.m_sprites[id].color = color;
	}

	public float getStringWidth(string text, float scale)
	{
		return text.Length * 16f * scale * m_globalScale * m_charSpacingScale;
	}

	public void rotateString(int id, float angle) { m_spriteEngine.m_sprites[id].rotation = angle; }

	public void setStringColor(int id, Color color) { m_spriteEngine.m_sprites[id].color = color; }

	public void setStringVisibility(int id, bool visible) { m_spriteEngine.m_sprites[id].visible = visible; }

	public void removeStringWithAnchor(int id) { m_spriteEngine.removeSprite(id); }

	public void update()
	{
	}

	public void clear() { m_spriteEngine.clear(); }

	public void destroy() { m_spriteEngine.destroy(); }
}
