/*
 * Holds the particles, light and debris of a death explosion; once given a light, it multiplies
 * the light's intensity by 0.75 each frame so it fades out.
 */
using UnityEngine;

public class GE_PlayerGibsExploder : MGBaseObject
{
	public	ParticleSystem	ps;
	public	ParticleSystem	ps2;

	[HideInInspector]
	public	Light			botLight;

	public	GameObject		clipJink;
	
	// Use this for initialization
	void	Start ()
	{
		if(ps != null)
		{
			ps.Emit(100);
		}
	}

	void	OnDrawGizmos()
	{
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}

	public override void	Update()
	{
		base.Update();
		
		if(botLight != null)
		{
			botLight.intensity *= 0.75f;
			botLight.range = 150f;
		}
	}
}
