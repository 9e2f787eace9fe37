/*
 * Moves and spins a level object every frame at fixed per-second rates, but only when its trigger
 * state passes the chosen condition. If a Rigidbody is attached, MovePosition and MoveRotation are
 * used so physics sees the motion; otherwise the transform is changed directly.
 */
using UnityEngine;

public class GE_AutoMover : GE_BaseLevelObject
{
	public MOVE_CONDITION moveCondition;

	public Vector3 moveBy = Vector3.zero;

	public Vector3 rotateBy = Vector3.zero;

	private Rigidbody _rb;

	private void Start()
	{
		// Cached once. A null value means every later frame moves the transform directly.
		_rb = base.gameObject.GetComponent<Rigidbody>();
	}

	public override void Update()
	{
		base.Update();
		bool shouldMove = false;
		// A condition value not matched below leaves shouldMove false, so the object stays put.
		switch (moveCondition)
		{
		case MOVE_CONDITION.alwaysMove:
			shouldMove = true;
			break;
		case MOVE_CONDITION.stopIfTriggered:
			shouldMove = !_isTriggered;
			break;
		case MOVE_CONDITION.moveIfTriggered:
			shouldMove = _isTriggered;
			break;
		}
		if (!shouldMove)
		{
			return;
		}
		if (_rb != null)
		{
			_rb.MovePosition(base.transform.position + moveBy * MGTime.deltaTime);
		}
		else
		{
			base.transform.position += moveBy * MGTime.deltaTime;
		}
		// A zero rotateBy skips rotation, so a mover that only translates never touches its
		// rotation.
		if (rotateBy.sqrMagnitude > 0f)
		{
			if (_rb != null)
			{
				_rb.MoveRotation(Quaternion.Euler(new Vector3(base.transform.rotation.eulerAngles.x + rotateBy.x * MGTime.deltaTime, base.transform.rotation.eulerAngles.y + rotateBy.y * MGTime.deltaTime, base.transform.rotation.eulerAngles.z + rotateBy.z * MGTime.deltaTime)));
			}
			else
			{
				base.transform.Rotate(rotateBy * MGTime.deltaTime);
			}
		}
	}
}
