// Stand-in for the Unity engine's AudioClip: a sound, known by name only.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
