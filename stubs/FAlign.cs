// Stand-in for the 2D renderer's text and sprite alignment.
public enum FAlign
{
	CENTER
}
