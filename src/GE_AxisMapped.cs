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
		_startRotation = base.transform.localRotation;
	}

	public override void linkPlayer()
	{
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);
		if (_linkedPlayer != null)
		{
			_initialDriverPosition = _linkedPlayer.transform.position;
		}
		Update();
	}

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
		Vector3 one = Vector3.one;
		BoxCollider component = base.gameObject.GetComponent<BoxCollider>();
		if (component != null)
		{
			one = component.size;
		}
		if (linkType == LINKTYPE.position || linkType == LINKTYPE.all)
		{
			Vector3 offset = proxy.transform.position + axisPositionOffset;
			if (useOffsetPosFromDriver && proxyPlayerAnchor != null)
			{
				offset = proxy.transform.position - proxyPlayerAnchor.transform.position;
			}
			Vector3 size = new Vector3(one.x * base.transform.localScale.x, one.y * base.transform.localScale.y, one.z * base.transform.localScale.z);
			Gizmos.DrawWireCube(calculatePosition(base.transform.position, offset), size);
		}
	}

	private Vector3 calculatePosition(Vector3 baseOffset, Vector3 inputPosition)
	{
		float num = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisPositionMask.x * associatedAmp;
		float num2 = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisPositionMask.y * associatedAmp;
		float num3 = (inputPosition.x * driverPositionInput.x + inputPosition.y * driverPositionInput.y + inputPosition.z * driverPositionInput.z) * axisPositionMask.z * associatedAmp;
		if (sinAmp > 0f)
		{
			num = Mathf.Sin((num + sinOffset) * sinFreq) * sinAmp * axisPositionMask.x;
			num2 = Mathf.Sin((num2 + sinOffset) * sinFreq) * sinAmp * axisPositionMask.y;
			num3 = Mathf.Sin((num3 + sinOffset) * sinFreq) * sinAmp * axisPositionMask.z;
		}
		num += absolutePositionOffset.x;
		num2 += absolutePositionOffset.y;
		num3 += absolutePositionOffset.z;
		if (useLimits)
		{
			if (num < limitMin.x)
			{
				num = limitMin.x;
			}
			if (num2 < limitMin.y)
			{
				num2 = limitMin.y;
			}
			if (num3 < limitMin.z)
			{
				num3 = limitMin.z;
			}
			if (num > limitMax.x)
			{
				num = limitMax.x;
			}
			if (num2 > limitMax.y)
			{
				num2 = limitMax.y;
			}
			if (num3 > limitMax.z)
			{
				num3 = limitMax.z;
			}
		}
		Vector3 b = new Vector3(num, num2, num3);
		return baseOffset + b;
	}

	public override void Update()
	{
		if (_linkedPlayer != null)
		{
			Vector3 vector = _linkedPlayer.transform.position + axisPositionOffset;
			if (useOffsetPosFromDriver)
			{
				vector -= _initialDriverPosition;
			}
			if (linkType == LINKTYPE.rotation || linkType == LINKTYPE.all)
			{
				float num = (vector.x * driverPositionInput.x + vector.y * driverPositionInput.y + vector.z * driverPositionInput.z) * axisRotationMask.x * associatedAmp;
				float num2 = (vector.x * driverPositionInput.x + vector.y * driverPositionInput.y + vector.z * driverPositionInput.z) * axisRotationMask.y * associatedAmp;
				float num3 = (vector.x * driverPositionInput.x + vector.y * driverPositionInput.y + vector.z * driverPositionInput.z) * axisRotationMask.z * associatedAmp;
				if (sinAmp > 0f && useRotationSine)
				{
					num = Mathf.Sin((num + sinOffset) * sinFreq) * sinAmp * axisRotationMask.x;
					num2 = Mathf.Sin((num2 + sinOffset) * sinFreq) * sinAmp * axisRotationMask.y;
					num3 = Mathf.Sin((num3 + sinOffset) * sinFreq) * sinAmp * axisRotationMask.z;
				}
				base.transform.localRotation = Quaternion.Euler(new Vector3(num + _startRotation.eulerAngles.x, num2 + _startRotation.eulerAngles.y, num3 + _startRotation.eulerAngles.z));
			}
			if (linkType == LINKTYPE.position || linkType == LINKTYPE.all)
			{
				if (useLocalPosition)
				{
					base.transform.localPosition = calculatePosition(_startPosition, vector);
				}
				else
				{
					base.transform.position = calculatePosition(_startPosition, vector);
				}
			}
		}
		else if (!_didShowLinkError)
		{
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
