// Stand-in for the Unity engine's Component: a part of a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject m_gameObject = new GameObject();

		public GameObject gameObject { get { return m_gameObject; } }
	}
}
