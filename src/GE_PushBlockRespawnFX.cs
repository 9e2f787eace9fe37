/*
 * Fades a mesh's tint from faint white to nothing over one second, then destroys itself;
 * SetBackwards makes the tint fade in instead.
 */
using UnityEngine;

public class GE_PushBlockRespawnFX : MGBaseObject
{
	public	MeshRenderer	mr;
	public	MeshFilter		mf;

	private	float	_timer;
	private	bool	_flip;

	// Use this for initialization
	void	Start ()
	{
	}

	public	void	SetBackwards()
	{
		_flip = true;
	}
	
	// Update is called once per frame
	public override void	Update ()
	{
		base.Update();
		_timer += MGTime.deltaTime;

		if(_timer > 1f)
		{
			destruct();
		}
		
		float	t = _timer;
		
		if(_flip)
		{
			t = 1f - t;
		}
		
		if(mr != null)
		{
			mr.material.SetColor("_TintColor", Color.white * .3f * (1f - t));
		}
	}
}
