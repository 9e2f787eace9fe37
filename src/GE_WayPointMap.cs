/*
 * Moves this object around a closed loop of waypoints, which are the children of
 * wayPointContainer, driven by the linked player's movement. precalculateWPData measures each
 * segment, including the closing one back to the first point, and stores where each segment starts
 * as a fraction of the loop length. calculatePosition maps waypointProgress in the range 0..1 to a
 * point on the loop. Update turns the player's movement per frame, masked per axis and scaled by a
 * lead-in factor, into progress. The object moves only after linkPlayer has found a player.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_WayPointMap : GE_BaseLevelObject {

	public float amplitude = 1.0f;
	public Vector3 inputDriverMask;
	private GE_PlayerBase _linkedPlayer;
	private Vector3 _linkedPlayerPosition;
	public float waypointProgress;
	public Transform wayPointContainer;
	private WayPoint _activeWaypoint;
	private WayPoint _nextWaypoint;
	private List<WayPoint> _wayPoints = new List<WayPoint>();
	private bool _didCalculateWPData;
	private float _totalDistance;
	public float leadInDelay = 1.0f;
	private float _leadInTimer;
	public bool useCurve;
	public AnimationCurve leadInCurve;


	// Set this true in editor if you want to attatch something to this thing while editing it.
	public bool snapTransformInEditor;

	// Awake is not being used because AFAIK it gets called during instantiation and that'll cause insanity.
	void Start () {
		precalculateWPData();
	}

	public override void linkPlayer() {
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);
		// The current player position becomes the baseline, so the first delta in Update is zero.
		if(_linkedPlayer != null) { _linkedPlayerPosition = _linkedPlayer.transform.position; }
	}


	// Warning: WayPoint indexing is not very sane. Be careful when touching this.
	private void precalculateWPData() {
		_totalDistance = 0.0f;

		if(wayPointContainer!=null && wayPointContainer.childCount > 1) {
			int indexStack = 0;
			_wayPoints.Clear();
			foreach(Transform _wp in wayPointContainer) {
				WayPoint newWayPoint = new WayPoint();
				_wayPoints.Add(newWayPoint);
				newWayPoint.t = _wp;
				newWayPoint.position = _wp.position;
				newWayPoint.index = indexStack;
				indexStack++;
			}
		}

		float distanceStack = 0.0f;
		for(int i=0; i<_wayPoints.Count; i++) {
			WayPoint t = _wayPoints[i];

			// The last waypoint measures back to the first one, which closes the loop. For
			// example, with points A(0,0,0), B(3,0,0) and C(3,4,0), the distances are 3, 4 and 5,
			// for a total of 12.
			t.distToNext = i<_wayPoints.Count-1 ? (t.position-_wayPoints[i+1].position).magnitude : (t.position-_wayPoints[0].position).magnitude;
			distanceStack += t.distToNext;
			_totalDistance += t.distToNext;
			t.distanceStack = distanceStack;
		}

		float fragmentStack = 0.0f;
		// fragmentStack is the fraction of the loop length before each segment starts. In the A,
		// B, C example, these are 0, 0.25 and about 0.583.
		for(int i=0; i<_wayPoints.Count; i++) {
			WayPoint t = _wayPoints[i];
			t.fragmentStack = fragmentStack;
			fragmentStack += t.distToNext/_totalDistance;
		}

	}

	private Vector3 calculatePosition() {

		if(_wayPoints.Count==0) {
			return transform.position;

		}

		// The clamped value is written back into the public field.
		waypointProgress = Mathf.Clamp(waypointProgress,0.0f,1.0f);
		if(_didCalculateWPData == false) {
			_didCalculateWPData = true;
			precalculateWPData();
		}

		_activeWaypoint = _wayPoints[0];
		float activeWPDistanceTraveled = 0f;
		for(int i=0; i<_wayPoints.Count; i++) {
			WayPoint t = _wayPoints[i];
			// The last waypoint whose start fraction is at or below the progress wins. For
			// example, progress 0.4 selects B, with C as the next point.
			if(waypointProgress >= t.fragmentStack) {
				_activeWaypoint = t;
				_nextWaypoint = (i<_wayPoints.Count-1) ? _wayPoints[i+1] : _wayPoints[0];
			}
		}

		if(_activeWaypoint.index>0) {
			if(_activeWaypoint.index<_wayPoints.Count-1) {
				// For a middle segment, this gives (0.4 − 0.25) / (0.583 − 0.25) = 0.45 in the
				// example, so the position is B + (C − B) × 0.45 = (3, 1.8, 0).
				activeWPDistanceTraveled = ((waypointProgress-_activeWaypoint.fragmentStack)) / (_nextWaypoint.fragmentStack - _activeWaypoint.fragmentStack);
			} else {
				// The last segment runs to fraction 1. For example, progress 0.8 on C gives (0.8 −
				// 0.583) / 0.417 ≈ 0.52 of the way back to A.
				activeWPDistanceTraveled = ((waypointProgress-_activeWaypoint.fragmentStack)) / (1.0f - _activeWaypoint.fragmentStack);
			}
		} else {
			// The first segment starts at 0. For example, progress 0.1 gives 0.1 / 0.25 = 0.4 of
			// the way from A to B.
			activeWPDistanceTraveled = waypointProgress/_nextWaypoint.fragmentStack;
		}
		if(_activeWaypoint != null && _nextWaypoint != null) {
			return _activeWaypoint.position + (_nextWaypoint.position-_activeWaypoint.position)*activeWPDistanceTraveled;
		} else {
			return transform.position;
		}
	}

	public override void Update() {
		base.Update();

		float leadInProgress = 1.0f;
		if(leadInDelay > 0.0f) {
			_leadInTimer += MGTime.deltaTime;

			// Reset when map isn't in 'normal' state.
			if(parentRoom!=null && parentRoom.roomState!=ROOM_STATE.normal) {
				_leadInTimer = 0.0f;
			}

			// Because the timer restarts while the room is not in its normal state, progress ramps
			// from 0 over leadInDelay seconds after it becomes normal. For example, 0.5 s into a 1
			// s delay gives 0.5. A delay of 0 or less keeps the full factor.
			leadInProgress = Mathf.Clamp( _leadInTimer/leadInDelay, 0.0f, 1.0f );

			if(useCurve) {
				leadInProgress = Mathf.Clamp( leadInCurve.Evaluate(leadInProgress), 0.0f, 1.0f );
			}
		}

		if(_linkedPlayer!=null) {
			// Do player delta stuff in here
			Vector3 linkedPlayerDelta = _linkedPlayer.transform.position - _linkedPlayerPosition;
			_linkedPlayerPosition = _linkedPlayer.transform.position;
			// For example, with inputDriverMask (0.1, 0, 0) and an amplitude of 1, a player moving
			// 2 units in x adds 0.2 to the progress.
			waypointProgress += linkedPlayerDelta.x * inputDriverMask.x * amplitude * leadInProgress;
			waypointProgress += linkedPlayerDelta.y * inputDriverMask.y * amplitude * leadInProgress;
			waypointProgress += linkedPlayerDelta.z * inputDriverMask.z * amplitude * leadInProgress;

			// Adding or subtracting 1 keeps motion continuous around the loop, so 1.1 becomes 0.1
			// and −0.05 becomes 0.95.
			if(waypointProgress>1.0f) { waypointProgress--; }
			if(waypointProgress<0.0f) { waypointProgress++; }

			transform.position = calculatePosition();
		}
	}

	void OnDrawGizmos() {

		// The data is rebuilt on every gizmo draw, so edits to the waypoints in the editor show up
		// immediately.
		precalculateWPData();
		Vector3 wprPos = calculatePosition();

		setGizmoColor(INTERACTION_COLOR.none);
		Gizmos.DrawWireCube( wprPos, Vector3.one*0.6f );
		Gizmos.DrawWireCube( wprPos, Vector3.one*0.5f );
		Gizmos.DrawWireCube( wprPos, Vector3.one*0.4f );

		if(snapTransformInEditor) {
			transform.position = wprPos;
		}

		if(wayPointContainer!=null) {
			Transform s = null;
			// Lines join each child to the one before it. The closing segment back to the first
			// child is not drawn.
			foreach(Transform wp in wayPointContainer) {
				Gizmos.DrawWireCube( wp.position, Vector3.one*0.2f );
				if(s!=null) {
					Gizmos.DrawLine( wp.position, s.position );
				}
				s = wp;
			}
		}
	}


}
