// Stand-in for the Unity engine's Material: which texture a sprite or font engine draws with.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}
}
