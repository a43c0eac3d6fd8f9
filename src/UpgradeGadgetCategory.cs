/*
 * Enumerates four upgrade gadget categories, with ALL first at value zero.
 */
using UnityEngine;

public enum UpgradeGadgetCategory
{
	ALL,
	FUEL,
	ROCKET,
	ARM
}
