/*
 * A colored light wall with a collider that appears and flickers while triggered and is hidden
 * otherwise. roomLink copies the collider's position, rotation and scale onto the glow wall so the
 * two always match.
 */
using UnityEngine;

public class GE_RayNode : GE_BaseLevelObject 
{
   	public GameObject endNode;
	public GameObject rayCollider;
	public GameObject glowWall;
	
    public override void roomLink()
    {
        base.roomLink();

		Debug.Log("ray node room link");
		if (rayCollider != null && glowWall != null)
		{
			glowWall.transform.position = rayCollider.transform.position;
			glowWall.transform.rotation = rayCollider.transform.rotation;
			glowWall.transform.localScale = rayCollider.transform.localScale;
		}
    }

	public override void Update()
	{
		base.Update();

        if (_isTriggered)
        {
			Debug.Log("ray node is triggered");
			// The color is chosen again every frame: colorRef plus up to 0.25 white, multiplied by
			// a random factor from 0 to 0.5, which makes the wall flicker.
			MGMeshUtil.setMeshColor(glowWall, (colorRef + Color.white*Random.value*0.25f) * (Random.value*0.5f), false, false);
			rayCollider.SetActive(true);
			glowWall.SetActive(true);
        }
        else
        {
			rayCollider.SetActive(false);
			glowWall.SetActive(false);
        }
	}

	void OnDrawGizmos()
	{
		Gizmos.color = colorRef;
		Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));
		// In the editor, draws a line from this node to endNode.
		if (endNode != null)
		Gizmos.DrawRay(transform.position, endNode.transform.position - transform.position);
	}
}
