/*
 * Each frame scales its augment values by how close the nearest player in the current room is, and
 * adds them to the room camera.
 */
using UnityEngine;

public class GE_CameraNode : MonoBehaviour
{
	public	float	radius = 10f;
	public	float	augmentX = 0f;		// specific camera augmentors
	public	float	augmentY = 0f;
	public	float	augmentZ = 0f;

	private	float	_influenceEased;
	// Use this for initialization
	void	Start ()
	{
	
	}
	
	void	OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, radius);
	}

	void	Update ()
	{
		if(GE_Engine.instance.currentRoom != null && radius > 0)
		{
			// Starts at radius squared so t is 0 with no player inside; radius 10 and a player 5
			// away give d 25 and t 0.75.
			float	lowest = radius * radius;
			foreach(GE_PlayerBase ent in GE_Engine.instance.currentRoom.players)
			{
				float	d = (ent.transform.position - transform.position).sqrMagnitude;
				if(d < radius * radius)
				{
					lowest = d < lowest ? d : lowest;
				}
			}

			float	t = 1f - (lowest / (radius * radius));
			
			// Moves the influence 1% of the way toward t each frame, so the offset eases in and
			// out rather than jumping.
			_influenceEased += (t - _influenceEased) * 0.01f;

			GE_Engine.instance.roomCam.addCameraAugmentor(augmentX * (_influenceEased), augmentY * (_influenceEased), augmentZ * _influenceEased);
		}
	}

}
