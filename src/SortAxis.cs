/*
 * Names an axis, x, y or z, with values 0, 1 and 2.
 */
using UnityEngine;

public enum SortAxis {
	x,
	y,
	z,
}
