/*
 * Hides every child mesh renderer at start, then turns them all back on once, after more than ten
 * seconds of MGTime have accumulated.
 */
using UnityEngine;

public class GE_AirVent : MonoBehaviour {
	
	private MeshRenderer[] _mrArray;
	
	void Start () {
		_mrArray = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer mr in _mrArray) {
			mr.enabled = false;
		}
	}
	
	private float _visibilitytimer = 0f;
	private bool _didSetVisible;
	
	void Update() {
		if (!_didSetVisible) {
			_visibilitytimer += MGTime.deltaTime;
			
			if (_visibilitytimer > 10f && _mrArray != null) {
				foreach (MeshRenderer mr in _mrArray) {
					mr.enabled = true;
				}
				_didSetVisible = true;
			}
		
		}
	}
}
