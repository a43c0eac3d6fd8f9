/*
 * Declares plain structs and enums with no methods: a body's vectors and scalars, collision info,
 * a damped spring, a segment query result and two enums.
 */
using UnityEngine;

public struct ucpBody
{
	public Vector2 p;
	public Vector2 v;
	public Vector2 f;
	public float a;
	public float w;
	public float t;
	public Vector2 rot;
	public float m;
	public float i;
	public int shapeType;
	public float radius;
}

public enum ucpColList
{
	UCP_COL_LIST_BEGIN,
	UCP_COL_LIST_PERSISTENT,
	UCP_COL_LIST_SEPARATE
}

public struct ucpCollisionInfo
{
	public int collidedWithBodyId;
	public Vector2 normal;
	public Vector2 velocity;
}

public struct ucpDampedSpring
{
	public float restLength;
	public float stiffness;
	public float damping;
	public float nMass;
	public Vector2 n;
}

public struct ucpSegmentQueryResult
{
	public float t;
	public Vector2 n;
	public int bodyId;
}

public enum ucpShapeType
{
	CP_CIRCLE_SHAPE,
	CP_SEGMENT_SHAPE,
	CP_POLY_SHAPE,
	/// <summary>
	/// Takes ordinal 3, which equals the count of the three shape members before it.
	/// </summary>
	CP_NUM_SHAPES
}
