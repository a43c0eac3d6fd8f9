/*
 * One drip's state: alive flag, sprite ids, position, heights, speed and width scale.
 */
using UnityEngine;

public struct SplotDrip
{
	public bool		alive;
	public int 		tileSpriteId;
	public int		endSpriteId;
	public Vector2	pos;
	public float	curHeight;
	public float 	maxHeight;
	public float 	speed;
	public float 	wScale;
}
