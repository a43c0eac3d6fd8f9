using UnityEngine;

//for editor
public enum TouchEventType {
	/// <summary>
	/// Kinds of touch event that can be picked in the editor.
	/// </summary>
	press,
	release,
	releaseOutside,
	rollIn,
	rollOut
}
