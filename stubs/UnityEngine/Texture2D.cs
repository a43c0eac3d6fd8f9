// Stand-in for the Unity engine's Texture2D: an image loaded from the resources folder.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
