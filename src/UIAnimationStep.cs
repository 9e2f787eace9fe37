/*
 * Holds one UI animation step: a duration, a start offset, a curve, and optional paired start and
 * end values for position, rotation, scale and colour.
 */
using UnityEngine;


public class UIAnimationStep {
	public float duration = 0.1f;
	public bool persistent = false; // prevent the curve from hiding the object again
	public float currentTime = 0f;
	public float startOffset = 0;

	public AnimationCurve curve;

	public System.Nullable<Vector3> positionA = null;
	public System.Nullable<Vector3> positionB = null;

	public System.Nullable<Quaternion> rotationA = null;
	public System.Nullable<Quaternion> rotationB = null;

	public System.Nullable<Vector3> scaleA = null;
	public System.Nullable<Vector3> scaleB = null;

	public System.Nullable<Color> colorA = null;
	public System.Nullable<Color> colorB = null;
}
