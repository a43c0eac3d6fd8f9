/*
 * Names five touch event kinds as an enum, numbered zero to four.
 */
using UnityEngine;

public enum TouchEventType {
	press,
	release,
	releaseOutside,
	rollIn,
	rollOut
}
