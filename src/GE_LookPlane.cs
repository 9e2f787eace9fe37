/*
 * Each frame turns the object to face the room camera, then moves it from its starting local
 * position toward the camera by projectionOffsetLength.
 */
using UnityEngine;

public class GE_LookPlane : MonoBehaviour
{
	public	float		projectionOffsetLength = 1f;

	private	Vector3		_startPosition; 

	// Use this for initialization
	void	Start ()
	{
		_startPosition = transform.localPosition;
	}
	
	public	void	updatePlane()
	{
		if(GE_Engine.instance != null && GE_Engine.instance.roomCam != null)
		{
			transform.LookAt(GE_Engine.instance.roomCam.transform.position);

			// Resetting first stops the offset from piling up across frames.
			transform.localPosition = _startPosition;
	
			transform.position += (GE_Engine.instance.roomCam.transform.position - transform.position).normalized * projectionOffsetLength;
		}
	}

	void	Update ()
	{
		updatePlane();
	}
}
