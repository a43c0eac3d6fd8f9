/*
 * Enumerates three animation states; none is zero, so it is the default.
 */
using UnityEngine;

public enum animationState
{
	none,
	starsAnimation,
	idle
}
