// Stand-in for the 2D renderer's frame: a rectangle of a sprite sheet, with the name of the art
// it shows so that the host can print it.
public struct FFrame
{
	public float x;
	public float y;
	public float width;
	public float height;
	public bool flipX;
	public bool flipY;
	public string name;

	public FFrame(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.flipX = false;
		this.flipY = false;
		this.name = null;
	}
}
