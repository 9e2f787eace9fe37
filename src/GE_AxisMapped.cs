/*
 * Drives an object's local rotation, its position, or both, from a linked player's movement.
 * roomLink records the object's starting pose. linkPlayer finds the player by interactionColor and
 * records the player's position as a reference. Each Update projects the player's displacement
 * onto driverPositionInput, scales it per axis by the masks and associatedAmp, can pass it through
 * a sine, adds offsets and clamps, then applies it on top of the starting pose.
 * remapStartingValues takes both references again, and in the editor a proxy can stand in for the
 * player to preview the position as a wire box.
 */
using UnityEngine;

public class GE_AxisMapped : GE_BaseLevelObject
{
	public LINKTYPE linkType;

	public Vector3 driverPositionInput;

	public Vector3 axisRotationMask;

	public Vector3 axisPositionMask;

	public Vector3 axisPositionOffset;

	public Vector3 absolutePositionOffset;

	public float associatedAmp;

	public bool useLimits;

	public Vector3 limitMin;

	public Vector3 limitMax;

	public float sinOffset;

	public float sinFreq = 0.1f;

	public float sinAmp;

	public bool useRotationSine;

	public bool useLocalPosition;

	public bool showProxyGizmo;

	public GameObject proxy;

	public GameObject proxyPlayerAnchor;

	public bool useOffsetPosFromDriver = true;

	private Vector3 _startPosition;

	private Quaternion _startRotation;

	private Vector3 _initialDriverPosition;

	private GE_PlayerBase _linkedPlayer;

	private bool _didShowLinkError;

	public override void roomLink()
	{
		base.roomLink();
		if (useLocalPosition)
		{
			_startPosition = base.transform.localPosition;
		}
		else
		{
			_startPosition = base.transform.position;
		}
		// Rotation is stored as local whatever useLocalPosition says, because Update always writes
		// localRotation.
		_startRotation = base.transform.localRotation;
	}

	public override void linkPlayer()
	{
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);
		if (_linkedPlayer != null)
		{
			_initialDriverPosition = _linkedPlayer.transform.position;
		}
		// Calls Update at once so the object takes its driven pose on link. If no player was
		// found, this is where the one-time error is logged.
		Update();
	}

	/// <summary>
	/// Makes the current object pose, and the player's current position, the new neutral
	/// references. If no player is linked, the old driver reference is kept.
	/// </summary>
	public void remapStartingValues()
	{
		if (useLocalPosition)
		{
			_startPosition = base.transform.localPosition;
		}
		else
		{
			_startPosition = base.transform.position;
		}
		_startRotation = base.transform.localRotation;
		if (_linkedPlayer != null)
		{
			_initialDriverPosition = _linkedPlayer.transform.position;
		}
	}

	private void OnDrawGizmos()
	{
		setGizmoColor();
		if (!showProxyGizmo || !(proxy != null))
		{
			return;
		}
		// Without a BoxCollider the preview box is unit-sized before being scaled by localScale.
		Vector3 colliderSize = Vector3.one;
		BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			colliderSize = boxCollider.size;
		}
		if (linkType == LINKTYPE.position || linkType == LINKTYPE.all)
		{
			Vector3 offset = proxy.transform.position + axisPositionOffset;
			// With an anchor, the preview input is the proxy's offset from the anchor. This
			// mirrors how Update measures the player relative to where it was at link time.
			if (useOffsetPosFromDriver && proxyPlayerAnchor != null)
			{
				offset = proxy.transform.position - proxyPlayerAnchor.transform.position;
			}
			Vector3 size = new Vector3(colliderSize.x * base.transform.localScale.x, colliderSize.y * base.transform.localScale.y, colliderSize.z * base.transform.localScale.z);
			Gizmos.DrawWireCube(calculatePosition(base.transform.position, offset), size);
		}
	}

	/// <summary>
	/// Takes the dot product of inputPosition and driverPositionInput, then spreads that one number
	/// over the axes by axisPositionMask times associatedAmp. Example: input (2,0,0), driver
	/// (1,0,0), mask (0,1,0) and amp 0.5 give an offset of (0,1,0). With sinAmp &gt; 0, each
	/// component becomes sin((v + sinOffset)·sinFreq)·sinAmp·mask, so it swings within ±sinAmp
	/// instead of growing linearly. absolutePositionOffset is added before clamping, so the limits
	/// bound the total offset rather than the base position.
	/// </summary>
	private Vector3 calculatePosition(Vector3 baseOffset, Vector3 inputPosition)
	{
		float offsetX = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisPositionMask.x * associatedAmp;
		float offsetY = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisPositionMask.y * associatedAmp;
		float offsetZ = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisPositionMask.z * associatedAmp;
		if (sinAmp > 0f)
		{
			offsetX = Mathf.Sin((offsetX + sinOffset) * sinFreq) * sinAmp * axisPositionMask.x;
			offsetY = Mathf.Sin((offsetY + sinOffset) * sinFreq) * sinAmp * axisPositionMask.y;
			offsetZ = Mathf.Sin((offsetZ + sinOffset) * sinFreq) * sinAmp * axisPositionMask.z;
		}
		offsetX += absolutePositionOffset.x;
		offsetY += absolutePositionOffset.y;
		offsetZ += absolutePositionOffset.z;
		// The limits clamp the offset, not the final position, on each axis. Min is applied before
		// max, so if limitMin exceeds limitMax the max value wins.
		if (useLimits)
		{
			if (offsetX < limitMin.x)
			{
				offsetX = limitMin.x;
			}
			if (offsetY < limitMin.y)
			{
				offsetY = limitMin.y;
			}
			if (offsetZ < limitMin.z)
			{
				offsetZ = limitMin.z;
			}
			if (offsetX > limitMax.x)
			{
				offsetX = limitMax.x;
			}
			if (offsetY > limitMax.y)
			{
				offsetY = limitMax.y;
			}
			if (offsetZ > limitMax.z)
			{
				offsetZ = limitMax.z;
			}
		}
		return baseOffset + new Vector3(offsetX, offsetY, offsetZ);
	}

	public override void Update()
	{
		if (_linkedPlayer != null)
		{
			// The input is the player's position shifted by axisPositionOffset. With
			// useOffsetPosFromDriver it is also measured from the player's link-time position, so
			// only movement since linking drives the object.
			Vector3 inputPosition = _linkedPlayer.transform.position + axisPositionOffset;
			if (useOffsetPosFromDriver)
			{
				inputPosition -= _initialDriverPosition;
			}
			if (linkType == LINKTYPE.rotation || linkType == LINKTYPE.all)
			{
				// Uses the same projection as calculatePosition but with axisRotationMask, and the
				// results are degrees added to the starting Euler angles. Rotation gets no limits,
				// and the sine applies only when useRotationSine is also set.
				float angleX = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisRotationMask.x * associatedAmp;
				float angleY = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisRotationMask.y * associatedAmp;
				float angleZ = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisRotationMask.z * associatedAmp;
				if (sinAmp > 0f && useRotationSine)
				{
					angleX = Mathf.Sin((angleX + sinOffset) * sinFreq) * sinAmp * axisRotationMask.x;
					angleY = Mathf.Sin((angleY + sinOffset) * sinFreq) * sinAmp * axisRotationMask.y;
					angleZ = Mathf.Sin((angleZ + sinOffset) * sinFreq) * sinAmp * axisRotationMask.z;
				}
				base.transform.localRotation = Quaternion.Euler(new Vector3(angleX + _startRotation.eulerAngles.x, angleY + _startRotation.eulerAngles.y, angleZ + _startRotation.eulerAngles.z));
			}
			if (linkType == LINKTYPE.position || linkType == LINKTYPE.all)
			{
				if (useLocalPosition)
				{
					base.transform.localPosition = calculatePosition(_startPosition, inputPosition);
				}
				else
				{
					base.transform.position = calculatePosition(_startPosition, inputPosition);
				}
			}
		}
		else if (!_didShowLinkError)
		{
			// A missing player is reported only once per instance, and the object is then left
			// where it is.
			_didShowLinkError = true;
			if (parentRoom != null)
			{
				Debug.LogError("### no linked player > this: " + base.name + " in room: " + parentRoom.name);
			}
			else
			{
				Debug.LogError("### no linked player > this: " + base.name);
			}
		}
	}
}
