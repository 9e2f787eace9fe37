/*
 * Follows the players of its room. Each Update averages their positions into a look target, eases
 * rotation and position toward it, and adds a decaying vertical shake. Other code feeds it through
 * setOffsets, addCameraAugmentor, setLookBias and shakeCamera. Augments must be re-added every
 * frame, since Update clears them after use.
 */
using UnityEngine;

public class GE_RoomCamera : MGBaseObject {

	private GE_DeathRoom _parentRoom;
	
	private Camera _cam;

	public Camera linkedCamera {
		get {
			return _cam;
		}
	}

	private Vector3 _camCentroid = Vector3.zero;

	public GE_DeathRoom parentRoom {
		set {
			_parentRoom = value;
		}
	}
	


	public Vector3 _currentPos;

	private Vector3 _positionOffset = new Vector3(0, 10, -6);

	private Vector3 _augmentedOffset = new Vector3(0, 0, 0);

	private Vector3 _lookOffset = new Vector3(0, 0, 0);

	private float _camShakeAmp = 0;

	private float _camShakeSin = 0;

	public float moveMultiplier = 1f;

	private Vector3 _lookPositionBias;

	private float _lookBias;

	public bool isActive = true;
	
	void Awake () {
		_cam = GetComponent<Camera>();
		if (_cam == null) Debug.Log ("_cam is null, could not find component");
	}

	public void setOffsets(Vector3 positionOffset, Vector3 lookOffset) {
		
		_positionOffset = positionOffset;
		_lookOffset = lookOffset;

		calculateCamCentroid();
		// Jumps 75% of the way at once, so a change of offsets doesn't wait on the slow per-frame
		// easing.
		_currentPos += (_camCentroid - _currentPos) * 0.75f;
		transform.position = _currentPos + _positionOffset;
	
		var rot1 = transform.rotation;
		transform.LookAt (_camCentroid);
		var rot2 = transform.rotation;
		transform.rotation = Quaternion.RotateTowards(rot1, rot2, Quaternion.Angle(rot1, rot2) * 0.75f);
	}

	public void addCameraAugmentor(float inX, float inY, float inZ) {
		
		_augmentedOffset.x += inX;
		_augmentedOffset.y += inY;
		_augmentedOffset.z += inZ;
	}

	public void setLookBias(float inLookBias, Vector3 inLookPositionBias) {
		
		_lookBias = inLookBias;
		_lookPositionBias = inLookPositionBias;
	}

	public void shakeCamera(float inAmp) {
		_camShakeAmp = inAmp;
	}

	/// <summary>
	/// The target is the mean of the players' local positions plus the look offset, clamped to the
	/// room's bottom bound when limitCameraLookY is set. With no players it is just the look
	/// offset.
	/// </summary>
	private void calculateCamCentroid() {
		_camCentroid = Vector3.zero;
		
		if (_parentRoom != null && _parentRoom.players.Count > 0) {
			foreach (GE_PlayerBase pb in _parentRoom.players) {
				_camCentroid += pb.transform.localPosition;
			}
			_camCentroid /= (float)_parentRoom.players.Count;
		}
		
		_camCentroid += _lookOffset;
		
		if (GE_Engine.instance != null && GE_Engine.instance.currentRoom != null && GE_Engine.instance.currentRoom.limitCameraLookY) {
			
			if (_camCentroid.y < GE_Engine.instance.currentRoom.BottomBounds) _camCentroid.y = GE_Engine.instance.currentRoom.BottomBounds;
		}
	}

	public override void Update ()
	{
		base.Update ();
		
		if (isActive == false) return;
			
		_camShakeSin += 0.75f;
		// Shake decays per frame, not per second: amplitude 1 becomes 0.9, then 0.81, while the
		// phase advances 0.75 radians per frame.
		_camShakeAmp *= 0.9f;

		calculateCamCentroid();
		
		var rot1 = transform.rotation;
		// A look bias of 0 ignores _lookPositionBias, and 1 aims straight at it.
		transform.LookAt (_camCentroid + _augmentedOffset * 0.5f + (_lookPositionBias - _camCentroid) * _lookBias);
		var rot2 = transform.rotation;
		transform.rotation = Quaternion.RotateTowards(rot1, rot2, Quaternion.Angle(rot1, rot2) * MGTime.delta10 * 0.1f * moveMultiplier);

		// Scaling happens after the look target is used, so it shrinks only the position target. A
		// centroid x of 10 gives a position target of 8.5.
		_camCentroid.x *= 0.85f;
		_camCentroid.z *= 0.95f;

		var ampOffset = Mathf.Sin(_camShakeSin) * _camShakeAmp;

		_currentPos += (_camCentroid - _currentPos) * MGTime.delta10 * 0.5f * moveMultiplier;

		transform.position = _currentPos + new Vector3(0, ampOffset, 0 ) + _positionOffset + _augmentedOffset;
		_augmentedOffset = Vector3.zero;
	}
	

}
