// Stand-in for the Unity engine's TextAsset: a text file loaded from the resources folder.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}
}
