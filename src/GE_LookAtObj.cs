/*
 * Turns the object to face lookTarget every frame, and also during gizmo drawing so the editor
 * shows the aim.
 */
using UnityEngine;

public class GE_LookAtObj : MonoBehaviour
{
	public Transform lookTarget;

	private void Start()
	{
	}

	private void OnDrawGizmos()
	{
		if (lookTarget != null)
		{
			base.transform.LookAt(lookTarget);
		}
	}

	private void Update()
	{
		if (lookTarget != null)
		{
			base.transform.LookAt(lookTarget);
		}
	}
}
