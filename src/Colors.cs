/*
 * Shared colours; the coin counter's text colour is made once by ToolBox.
 */
using UnityEngine;

public static class Colors
{
	public static Color coinCounterText = ToolBox.getDoubleColor(255, 223, 0);
}
