/*
 * One colored triangle: its corner positions, a position offset added to every corner, its current
 * colors, and a copy of the starting colors that fading scales from. Lifespan and fadeBy drive the
 * fade that MGColorMesh applies each Update.
 */
using UnityEngine;

public class MGDynamicTriangle {
	public bool expired;
	public Vector3 [] triangle;
	public Color [] tColors;
	public Color [] tColorsBase;
	public float lifespan = 1.0f;
	public float fadeBy;
	public Vector3 position = Vector3.zero;

	//--init
	public MGDynamicTriangle(Vector3 a, Vector3 b, Vector3 c, Color c1, Color c2, Color c3, float inLifespan, float inFadeBy) {
		triangle = new Vector3[3];
		triangle[0] = a;
		triangle[1] = b;
		triangle[2] = c;

		tColors = new Color[3];
		tColors[0] = c1;
		tColors[1] = c2;
		tColors[2] = c3;
		
		tColorsBase = new Color[3];
		tColorsBase[0] = c1;
		tColorsBase[1] = c2;
		tColorsBase[2] = c3;

		lifespan = inLifespan;
		fadeBy = inFadeBy;
	}
	
	public void setColor(Color inColor) {
		tColors[0] = inColor;
		tColors[1] = inColor;
		tColors[2] = inColor;
	}

	public void setVertices(Vector3[] inVertices) {
		// Arrays shorter than three are ignored and the corners stay unchanged.
		if (inVertices.Length>2) {
			triangle[0] = inVertices[0];
			triangle[1] = inVertices[1];
			triangle[2] = inVertices[2];
		}
	}

	/// <summary>
	/// Scales from the base colors, so repeated calls do not compound; all four channels, alpha
	/// included, are multiplied.
	/// </summary>
	public void setAlphaFadeWithBaseColor(float inFade) {
		tColors[0] = tColorsBase[0] * inFade;
		tColors[1] = tColorsBase[1] * inFade;
		tColors[2] = tColorsBase[2] * inFade;
	}

	public void update(float deltaT) {

	}
}
