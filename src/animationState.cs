using UnityEngine;

public enum animationState
{
	/// <summary>
	/// Animation phases, with none meaning that no animation is running.
	/// </summary>
	none,
	starsAnimation,
	idle
}
