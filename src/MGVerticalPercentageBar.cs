/*
 * Draws a vertical bar as two pieces whose heights split by a percentage, sized from barBottom as
 * measured at init.
 */
using UnityEngine;

public class MGVerticalPercentageBar : MGBaseObject
{
	public override void init()
	{
		base.init();
		// Bounds are measured once here, so later scaling by setPercentage does not change w and
		// h.
		this._baseWidth = this.barBottom.GetComponent<Renderer>().bounds.size.x;
		this._baseHeight = this.barBottom.GetComponent<Renderer>().bounds.size.y;
	}

	public override float w
	{
		get
		{
			return this._baseWidth;
		}
	}

	public override float h
	{
		get
		{
			return this._baseHeight;
		}
	}

	public void setTopColor(Color inColor)
	{
		MeshFilter meshFilter = this.barTop.GetComponent<MeshFilter>();
		if (meshFilter)
		{
			Color[] colors = meshFilter.mesh.colors;
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = inColor;
			}
			meshFilter.mesh.colors = colors;
		}
	}

	public void setBottomColor(Color inColor)
	{
		MeshFilter meshFilter = this.barBottom.GetComponent<MeshFilter>();
		if (meshFilter)
		{
			Color[] colors = meshFilter.mesh.colors;
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = inColor;
			}
			meshFilter.mesh.colors = colors;
		}
	}

	public void setPercentage(float p)
	{
		// barBottom is scaled to p and centred toward +y, barTop to 1 - p and centred toward -y:
		// height 100 and p 0.25 give barBottom scale 0.25 at y 37.5 and barTop scale 0.75 at y
		// -12.5.
		this.barBottom.transform.localScale = new Vector3(1f, p, 1f);
		this.barBottom.transform.localPosition = new Vector3(0f, this._baseHeight * 0.5f * (1f - p), 0f);
		this.barTop.transform.localScale = new Vector3(1f, 1f - p, 1f);
		this.barTop.transform.localPosition = new Vector3(0f, -this._baseHeight * 0.5f * p, 0f);
	}

	public GameObject barTop;

	public GameObject barBottom;

	public Color topColor;

	public Color bottomColor;

	private float _baseHeight;

	private float _baseWidth;
}
