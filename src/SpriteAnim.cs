/*
 * Names sprite animations; unnumbered, so values follow declaration order from 0.
 */
using UnityEngine;

public enum SpriteAnim {
	CAT_MOUTH_OPEN,
	ROCKET_FLAME_ON,
	ROCKET_FLAME_LOOP,
	ROCKET_FLAME_OFF,
	COIN_ROTATE,
	COIN_BLINK,
}
