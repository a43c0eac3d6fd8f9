// Stand-in for the 2D renderer's crop rectangle of a font engine; nothing is drawn, so it is kept
// only as given.
public struct FCrop
{
	public int left;
	public int top;
	public int right;
	public int bottom;

	public FCrop(int left, int top, int right, int bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}
}
