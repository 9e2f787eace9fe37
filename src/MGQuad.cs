/*
 * Pairs two triangles as one quad that moves as a unit: getters read triangle_A's position, and
 * setters write the same value to both triangles.
 */
using UnityEngine;

public class MGQuad
{
	public MGQuad()
	{
	}

	public MGDynamicTriangle triangle_A;
	public MGDynamicTriangle triangle_B;

	public float x {
		get { return triangle_A.position.x; }
		set { 
			triangle_A.position.x = value;
			triangle_B.position.x = value;
		}
	}
	
	public float y {
		get { return triangle_A.position.y; }
		set { 
			triangle_A.position.y = value;
			triangle_B.position.y = value;
		}
	}

	/// <summary>
	/// Reading only triangle_A relies on both triangles sharing one position.
	/// </summary>
	public Vector3 position {
		get { return triangle_A.position; }
		set { 
			triangle_A.position = value;
			triangle_B.position = value;
		}
	}
}
