/*
 * Plain data for one path point: source transform, position, index, and distance totals.
 */
using UnityEngine;

public class WayPoint
{
	public Transform t;

	public Vector3 position;

	public int index;

	public float distToNext;

	public float distanceStack;

	public float fragmentStack;
}
