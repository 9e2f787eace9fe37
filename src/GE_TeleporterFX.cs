/*
 * Animates the stripes under stripeHolder over fxDuration seconds, scaling their height and
 * flickering their alpha in the colour given to setup, then destroys itself, also as soon as
 * linkedPlayer is null.
 */
using UnityEngine;

public class GE_TeleporterFX : MGBaseObject
{
	[HideInInspector]
	public	GE_PlayerBase	linkedPlayer;

	private	float	_progress;

	public	Transform	stripeHolder;
	private	Color		_fxColor;

	public	float		beamDirection = 1f;
	public	float		fxDuration = 0.65f;

	// Use this for initialization
	void	Start ()
	{
	}

	public override void destruct ()
	{
		base.destruct ();
	}
	
	public	void	setup(Color inColor)
	{
		_fxColor = inColor;
		if(stripeHolder != null)
		{
			foreach(Transform t in stripeHolder)
			{
				MGBaseObject	foob = t.GetComponent<MGBaseObject>();
				if(foob != null)
				{
				}
			}
		}
	}
	
	// Update is called once per frame
	public override void	Update ()
	{
		base.Update();

		_progress += MGTime.deltaTime * (1f/fxDuration) * beamDirection;
		
		// Negative progress is shifted up by one, so beamDirection -1 runs t from 1 down to 0 and
		// the stripes grow; progress -0.25 gives t 0.75 and height 1.
		float	t = _progress > 0 ? _progress : _progress + 1f;

		if(stripeHolder != null)
		{
			foreach(Transform tt in stripeHolder)
			{
				tt.localScale = new Vector3(1f, (1f-t) * 4f, 1f);

				MGBaseObject	foob = tt.GetComponent<MGBaseObject>();
				if(foob != null)
				{
					_fxColor.a = t * (0.5f + Random.value);
					foob.setColor(_fxColor);
				}
			}
		}

		if(_progress > 1f || _progress < -1f || linkedPlayer == null)
		{
			destruct();
		}
	}
}
