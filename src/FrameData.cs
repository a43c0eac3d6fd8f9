/// <summary>
/// The sprite sheets' frames. The art is missing, so every frame is a blank placeholder of one
/// size that carries its name.
/// </summary>
public static class FrameData
{
	public const float FRAME_SIZE = 100f;

	public static FFrame get(SpriteFrame frame)
	{
		FFrame result = new FFrame(0f, 0f, FRAME_SIZE, FRAME_SIZE);
		result.name = frame.ToString();
		return result;
	}
}
