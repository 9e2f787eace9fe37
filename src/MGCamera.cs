/*
 * Follow camera that eases toward a target point each frame and writes the result to the
 * transform. The target (tx, ty) is set directly, eased by a fraction, or recomputed every frame
 * from a tracked subject's position times zoom plus an offset. Update moves the base position
 * toward the target by trackSpeed, adds a decaying sine shake to y, truncates to whole units and
 * adds the inverse offsets. The x/y setters reset base, current, target and last values together,
 * so the camera jumps with no easing. init sets the defaults Update depends on, such as zoom 1,
 * trackSpeed 0.15 and a 1024x768 view.
 */
using UnityEngine;


public class MGCamera : MonoBehaviour
{
	private Camera _attachedCamera;

	private float _x;
	private float _y;
	private float _z;
	public float lastX;
	public float lastY;
	public float lastZ;
	public float ty, tz;

	private float _baseX;
	private float _baseY;
	private float _baseZ;

	/// <summary>
	/// Nudged by a fixed 0.7 per tracking frame toward the gap between target and base.
	/// </summary>
	public float trackDiffX;
	public float trackDiffY;
	public float trackOffsetX;
	public float trackOffsetY;

	public float constrainXMin, constrainXMax, constrainYMin, constrainYMax;

	private float isoAngle;

	private float inverseOffsetX, inverseOffsetY;

	private float camShake;
	private float camShakeSin;
	private float camShakeAmp;
	private float zoom;
	private float trackSpeed;
	private int shakeTimer;

	/// <summary>
	/// View size and its halves; the z-suffixed halves are the halves divided by zoom, refreshed
	/// each Update.
	/// </summary>
	private float w, h, whalf, hhalf;
	private float whalfz, hhalfz;

	private bool trackSubject;
	private MGBaseObject cameraSubject;

	public float scalex;
	public float tx;


	public void init()
	{
		_x = 0;
		_y = 0;
		_z = 0;
		lastX = 0;
		lastY = 0;
		lastZ = 0;
		_baseX = 0;
		_baseY = 0;
		_baseZ = 0;

		camShake = 0;
		camShakeAmp = 0;

		constrainXMin = -10000;
		constrainXMax = 10000;
		constrainYMin = -20000;
		constrainYMax = 20000;

		tx = 0;
		ty = 0;

		trackSpeed = 0.15f;
		zoom = 1.0f;

		inverseOffsetX = 0;
		inverseOffsetY = 0;

		shakeTimer = 0;

		w = 1024f;
		h = 768f;

		whalf = w/2f;
		hhalf = h/2f;

		whalfz = whalf;
		hhalfz = hhalf;

		trackSubject = false;

	}

	public void setPositionConstraint(float cminX, float cmaxX, float cminY, float cmaxY)
	{
		constrainXMin = cminX;
		constrainXMax = cmaxX;
		constrainYMin = cminY;
		constrainYMax = cmaxY;
	}

	public void setPosition(Vector3 inPosition)
	{
		Debug.Log ("inPosition: " + inPosition);
	
		x = inPosition.x;
		y = inPosition.y;
		z = inPosition.z;
		
		Debug.Log ("SP>>> _x: " + _x + " _y: " + _y + " _z: " + _z);
		Debug.Log ("SP>>> x: " + x + " y: " + y + " z: " + z);
	}

	public void setTargetLoc(float inX, float inY)
	{
		tx = inX;
		ty = inY;
	}

	public void setTargetXWithEase(float inX, float inEase)
	{
		// Moves the target a fraction of the way: tx 0, inX 100, ease 0.25 gives 25, then 43.75 on
		// a second call.
		tx += (inX - tx) * inEase;
	}

	public void setTargetYWithEase(float inY, float inEase)
	{
		ty += (inY - ty) * inEase;
	}

	public bool checkObjectFocus(MGBaseObject inObj)
	{
		// Returns false when any edge test puts the object beyond the zoomed half-extents around
		// x,y. For example, with y 0 and hhalfz 384, a borderTop of 400 fails the first test. It
		// also returns false when rendering is disabled.
		if(inObj.borderTop - y > hhalfz)
		{
			return false;
		}
		
		if(inObj.borderBottom - y < -hhalfz)
		{
		    return false;
		}

		if(inObj.borderLeft - x > whalfz)
		{
		    return false;
		}
		
		if(inObj.borderRight - x < -whalfz)
		{
		    return false;
		}

		if(inObj.renderEnabled == false)
		{
			return false;
		}

		return true;
	}

	public void snapToSubject()
	{
		tx = cameraSubject.x + trackOffsetX;
		ty = cameraSubject.y + trackOffsetY;
		// Goes through the setters, so base and last values match the target and no easing
		// follows.
		x = tx;
		y = ty;
	}

	public void setCameraSubject(MGBaseObject inSubject)
	{
		cameraSubject = inSubject;
		
		// Null leaves trackSubject as it was.
		if(cameraSubject)
		{
			trackSubject = true;
		}
	}
	
	public void clearCameraSubject()
	{
		trackSubject = false;
		cameraSubject = null;
	}

	public MGBaseObject getCameraSubject()
	{
		return cameraSubject;
	}

	public void shake(float vel)
	{
		shakeTimer = 10;

		if(shakeTimer < 0)
		{
			camShake = Random.value;
			camShakeSin = Random.value;
		}

		camShakeAmp = vel;
	}

	void Update()
	{
		whalfz = whalf/zoom;
		hhalfz = hhalf/zoom;

		// Shake amplitude decays 8% per frame: 10, 9.2, 8.46.
		camShakeAmp *= 0.92f;
		if(shakeTimer >= 0)
		{
		shakeTimer -= 1;
		}
		camShakeSin += 0.6f;
		camShake = Mathf.Sin(camShakeSin)*camShakeAmp;

		if(trackSubject)
		{
			// Subject position is scaled by zoom here before the offset is added.
			tx = cameraSubject.x*zoom + trackOffsetX;
			ty = cameraSubject.y*zoom + trackOffsetY;

			if(tx - _baseX > trackDiffX)
			{
				trackDiffX += 0.7f;
			}
			if(tx - _baseX < trackDiffX)
			{
				trackDiffX -= 0.7f;
			}
			if(ty - _baseY > trackDiffY)
			{
				trackDiffY += 0.7f;
			}
			if(ty - _baseY < trackDiffY)
			{
				trackDiffY -= 0.7f;
			}
		}

		// Closes 15% of the remaining gap per frame: base 0, target 100 gives 15, then 27.75.
		_baseX +=  (tx - _baseX)*trackSpeed;
		_baseY +=  (ty - _baseY)*trackSpeed;
		_baseZ +=  (tz - _baseZ)*trackSpeed;

		lastX = x;
		lastY = y;

		// The cast truncates toward zero; on y the shake is added before truncation and the
		// inverse offset after.
		_x = (int)_baseX + inverseOffsetX;
		_y = (int)(_baseY + camShake) + inverseOffsetY;
		
		this.transform.position = new Vector3(_x, _y, _z);
	}
	
	public float x
	{
		get{
			return _x;
		}
		set{
			Debug.Log ("x set to: " + value);
			_baseX = value;
			_x = value;
			tx = value;
			lastX = value;
		}
	}
	
	public float y
	{
		get{
			return _y;
		}
		set{
			_baseY = value;
			_y = value;
			ty = value;
			lastY = value;
		}
	}

	public float z
	{
		get{
			return _z;
		}
		set{
			_baseZ = value;
			_z = value;
		}
	}
}
