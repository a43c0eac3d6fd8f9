// Stand-in for the 2D renderer's font description (glyph sizes of a font texture).
public class FontProperties
{
}
