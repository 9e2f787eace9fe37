/*
 * Moves the object between two output markers in proportion to where a driver sits between two
 * input markers. roomLink takes the two children of inputTransforms and outputTransforms as the
 * driver ends and target ends. linkPlayer finds the player by interactionColor to act as the
 * driver, and Update maps that player through calculateSDK every frame. In the editor, gizmos draw
 * the markers and can move the object using proxyInput as the driver.
 */
using UnityEngine;

public class GE_SetDrivenKey : GE_BaseLevelObject
{
	public bool readX;

	public bool readY;

	public bool readZ;

	public bool drivePositionX;

	public bool drivePositionY;

	public bool drivePositionZ;

	public Transform inputTransforms;

	public Transform outputTransforms;

	public Transform proxyInput;

	public bool snapToPositionInEditor;

	public AnimationCurve animationCurve;

	private GE_PlayerBase _linkedPlayer;

	private Transform _driverA;

	private Transform _driverB;

	private Transform _targetA;

	private Transform _targetB;

	public override void roomLink()
	{
		base.roomLink();
		// Each parent needs exactly two children. Any other count leaves the ends null, and Update
		// then does nothing.
		if (inputTransforms != null && inputTransforms.childCount == 2 && outputTransforms != null && outputTransforms.childCount == 2)
		{
			_driverA = inputTransforms.GetChild(0);
			_driverB = inputTransforms.GetChild(1);
			_targetA = outputTransforms.GetChild(0);
			_targetB = outputTransforms.GetChild(1);
		}
		else
		{
			Debug.LogError("### GE_SetDrivenKey > bad config > " + base.name + " in room: " + parentRoom.name);
		}
	}

	public override void linkPlayer()
	{
		base.linkPlayer();
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);
		if (_linkedPlayer == null)
		{
			Debug.LogError("### GE_SetDrivenKey > no linked player > " + base.name + " color: " + interactionColor + " in room: " + parentRoom.name);
		}
	}

	/// <summary>
	/// For each read axis, progress is how far the driver is from sa toward sb on that axis,
	/// clamped to 0..1 and then reshaped by animationCurve if one is set. That progress lerps each
	/// driven position axis from ta to tb, and undriven axes keep their current value. Example:
	/// sa.x 0, sb.x 10 and driver x 2.5 give 0.25, so with ta.y 0 and tb.y 4 a driven Y becomes 1.
	/// Equal ends on a read axis divide by zero: a nonzero numerator clamps to 0 or 1, and a zero
	/// numerator gives NaN.
	/// </summary>
	private void calculateSDK(Vector3 sa, Vector3 sb, Vector3 ta, Vector3 tb, Transform driver)
	{
		if (readX)
		{
			float progressX = Mathf.Clamp((driver.position.x - sa.x) / (sb.x - sa.x), 0f, 1f);
			if (animationCurve != null)
			{
				progressX = animationCurve.Evaluate(progressX);
			}
			base.transform.position = new Vector3(drivePositionX ? (ta.x + (tb.x - ta.x) * progressX) : base.transform.position.x, drivePositionY ? (ta.y + (tb.y - ta.y) * progressX) : base.transform.position.y, drivePositionZ ? (ta.z + (tb.z - ta.z) * progressX) : base.transform.position.z);
		}
		if (readY)
		{
			float progressY = Mathf.Clamp((driver.position.y - sa.y) / (sb.y - sa.y), 0f, 1f);
			if (animationCurve != null)
			{
				progressY = animationCurve.Evaluate(progressY);
			}
			// This runs after the X block, so when readX and readY are both set, the Y-based
			// progress overwrites the driven axes. The same holds for Z after Y.
			base.transform.position = new Vector3(drivePositionX ? (ta.x + (tb.x - ta.x) * progressY) : base.transform.position.x, drivePositionY ? (ta.y + (tb.y - ta.y) * progressY) : base.transform.position.y, drivePositionZ ? (ta.z + (tb.z - ta.z) * progressY) : base.transform.position.z);
		}
		if (readZ)
		{
			float progressZ = Mathf.Clamp((driver.position.z - sa.z) / (sb.z - sa.z), 0f, 1f);
			if (animationCurve != null)
			{
				progressZ = animationCurve.Evaluate(progressZ);
			}
			base.transform.position = new Vector3(drivePositionX ? (ta.x + (tb.x - ta.x) * progressZ) : base.transform.position.x, drivePositionY ? (ta.y + (tb.y - ta.y) * progressZ) : base.transform.position.y, drivePositionZ ? (ta.z + (tb.z - ta.z) * progressZ) : base.transform.position.z);
		}
	}

	private void OnDrawGizmos()
	{
		setGizmoColor();
		if (inputTransforms != null && inputTransforms.childCount == 2 && outputTransforms != null && outputTransforms.childCount == 2)
		{
			Gizmos.DrawLine(inputTransforms.GetChild(0).position, inputTransforms.GetChild(1).position);
			// Each marker is drawn in its own space. The input ends get a small (first) or large
			// (second) solid core, and the output ends add an inner wire shell.
			Gizmos.matrix = inputTransforms.GetChild(0).localToWorldMatrix;
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
			Gizmos.DrawCube(Vector3.zero, Vector3.one * 0.25f);
			Gizmos.matrix = inputTransforms.GetChild(1).localToWorldMatrix;
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
			Gizmos.DrawCube(Vector3.zero, Vector3.one * 0.75f);
			Gizmos.matrix = outputTransforms.GetChild(0).localToWorldMatrix;
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one * 0.9f);
			Gizmos.DrawCube(Vector3.zero, Vector3.one * 0.25f);
			Gizmos.matrix = outputTransforms.GetChild(1).localToWorldMatrix;
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one * 0.9f);
			Gizmos.DrawCube(Vector3.zero, Vector3.one * 0.75f);
			// Resets the matrix so later gizmos are drawn in world space.
			Gizmos.matrix = Matrix4x4.identity;
		}
		else
		{
			drawErrorGizmo();
			return;
		}
		// Editor preview: moves the actual object as if a driver stood at proxyInput, so the scene
		// view shows the result.
		if (snapToPositionInEditor && proxyInput != null)
		{
			calculateSDK(inputTransforms.GetChild(0).position, inputTransforms.GetChild(1).position, outputTransforms.GetChild(0).position, outputTransforms.GetChild(1).position, proxyInput);
		}
	}

	public override void Update()
	{
		base.Update();
		if (!(_linkedPlayer == null) && !(inputTransforms == null) && !(_driverA == null) && !(_driverB == null) && !(_targetA == null) && !(_targetB == null))
		{
			calculateSDK(_driverA.transform.position, _driverB.transform.position, _targetA.transform.position, _targetB.transform.position, _linkedPlayer.transform);
		}
	}
}
