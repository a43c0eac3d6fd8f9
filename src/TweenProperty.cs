/*
 * Lists nine tween property choices as enum values, numbered zero upward.
 */
using UnityEngine;

public enum TweenProperty
{
	position,
	scale,
	child_rot,
	rgb,
	alpha,
	child_scale,
	local_rot,
	child_and_local_rot,
	child_and_local_scale
}
