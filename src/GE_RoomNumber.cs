/*
 * Hides its child objects at start. In the editor gizmo pass it draws a cyan outline and destroys
 * every child except digitA and digitB.
 */
using UnityEngine;

public class GE_RoomNumber : MonoBehaviour {

	public Transform digitA;
	public Transform digitB;

	void Awake () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(1f,1f,0.1f));

		if (transform.childCount > 0) {
			// Iterating backward keeps indices still to visit valid as children are destroyed.
			for (int i = transform.childCount - 1; i >= 0; i--) {
				Transform child = transform.GetChild(i);
				if (child != digitA && child != digitB) DestroyImmediate(child.gameObject);
			}
		}

		Gizmos.matrix = Matrix4x4.identity;

	}	

}
