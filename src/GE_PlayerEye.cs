/*
 * Animates an eye by scaling its top and bottom lid objects vertically, where a lid's y scale of 0
 * is open and 1 is shut. setState picks per-state lid targets, speeds and a vertical stretch.
 * Update then applies per-state drift, fires automatic blinks on a random 2–5 second timer, eases
 * the lids toward their targets and writes the scales each frame. blink can also be called from
 * outside, and does nothing while the eye is closed.
 */
using UnityEngine;

public class GE_PlayerEye : MonoBehaviour {
	public GameObject topLid;
	public GameObject bottomLid;

	public EYE_STATE currentState = EYE_STATE.closed;

	private float _lidSpeed			= 0.4f;
	private float _blinkSpeed		= 0.8f;
	private float _topLidClosePTarget		= 1;
	private float _topLidClosePCurrent		= 1;
	private float _bottomLidClosePTarget	= 1;
	private float _bottomLidClosePCurrent	= 1;
	private Vector3 _scaleCurrent			= Vector3.one;
	private float _vScaleTarget				= 1;
	private float _subtleMovementTimer		= 0;
	private float _subtleMovementInterval	= 1;
	private float _blinkTimer				= 0;
	private float _blinkInterval			= 3;

	private bool _blinking = false;

	/// <summary>
	/// Counts frames spent closing, capped at 4. A blink ends only once it reaches 4, and it counts
	/// down again while the lids reopen by _blinkSpeed per frame.
	/// </summary>
	private int _unblinkBuffer = 0;


	private Vector3 baseScale = Vector3.one;

	// Use this for initialization
	void Start () {
		baseScale		= transform.localScale;
		_blinkInterval	= 2 + Random.value * 3;

	}

	public void blink(){
		if(currentState == EYE_STATE.closed)return;
		_blinkTimer = 0;
		_blinkInterval = 2 + Random.value * 3;
		_blinking = true;

	}

	public void setState(EYE_STATE newState){
		switch(currentState){
			case EYE_STATE.open:
							break;
			case EYE_STATE.partial:
							break;
			case EYE_STATE.strain:
							break;
			case EYE_STATE.squint:
							break;
			case EYE_STATE.bored:
							break;
			case EYE_STATE.freight:
							break;
			case EYE_STATE.closed:
							break;
		}

		// Speeds and stretch are reset to defaults first, so only bored and freight override them.
		_lidSpeed	= 0.40f;
		_blinkSpeed	= 0.8f;

		_vScaleTarget	= 1;

		_subtleMovementInterval = 1 + Random.value * 2;

		switch(newState){
			case EYE_STATE.open:
							_topLidClosePTarget = 0.0f;
							_bottomLidClosePTarget = 0.0f;
							break;
			case EYE_STATE.partial:
							_topLidClosePTarget = 0.43f;
							_bottomLidClosePTarget = 0.55f;
							break;
			case EYE_STATE.strain:
							_topLidClosePTarget = 0.5f;
							_bottomLidClosePTarget = 0.8f;
							break;
			case EYE_STATE.squint:
							_topLidClosePTarget = 0.75f;
							_bottomLidClosePTarget = 0.75f;
							break;
			case EYE_STATE.bored:
							_lidSpeed		= 0.01f;
							_blinkSpeed		= 0.2f;
							_topLidClosePTarget = 0.7f;
							_bottomLidClosePTarget = 0.0f;
							break;
			case EYE_STATE.freight:
							_topLidClosePTarget = 0.15f;
							_bottomLidClosePTarget = 0.90f;
							_vScaleTarget	= 1.4f;
							break;
			case EYE_STATE.nervious:
							_topLidClosePTarget = 0.00f;
							_bottomLidClosePTarget = 0.60f;
							break;
			case EYE_STATE.closed:
							_topLidClosePTarget = 1.0f;
							_bottomLidClosePTarget = 1.0f;
							break;
		}
		currentState = newState;
	}
	
	// Update is called once per frame
	void Update () {
		_subtleMovementTimer += MGTime.deltaTimeUnscaled;
		switch(currentState){
			case EYE_STATE.open:
							break;
			case EYE_STATE.partial:
							// Every 3–6 seconds the targets re-roll to 0.7–0.9, replacing the
							// 0.43/0.55 set by setState.
							if(_subtleMovementTimer > _subtleMovementInterval){
								_subtleMovementTimer	= 0;
								_subtleMovementInterval = 3 + Random.value*3;
								_topLidClosePTarget		= 0.7f + Random.value * 0.2f;
								_bottomLidClosePTarget	= 0.7f + Random.value * 0.2f;
							}
							break;
			case EYE_STATE.strain:
							// The top target is reset to 0.25 each frame. Once the lid is within
							// 0.075 of it, the target is offset by MathLib.rsplit times 0.25 with
							// a slower lid speed, and the bottom lid copies the top.
							_topLidClosePTarget = 0.25f;
							if(Mathf.Abs(_topLidClosePCurrent - _topLidClosePTarget) < 0.075f){
								_topLidClosePTarget	= 0.25f + MathLib.rsplit * 0.25f;
								_lidSpeed			= 0.1f;
							}
							_bottomLidClosePTarget = _topLidClosePTarget;
							break;
			case EYE_STATE.squint:
							if(_subtleMovementTimer > _subtleMovementInterval){
								_subtleMovementTimer	= 0;
								_subtleMovementInterval = 1 + Random.value*2;
								_topLidClosePTarget		= 0.1f + Random.value * 0.1f;
								_bottomLidClosePTarget	= 0.1f + Random.value * 0.1f;
							}
							break;
			case EYE_STATE.bored:
							break;
			case EYE_STATE.freight:
								// Holding the blink timer at 0 stops automatic blinks in this
								// state.
								_blinkTimer	= 0;
								break;
			case EYE_STATE.closed:
							break;
		}

		//Do the blink
		_blinkTimer += MGTime.deltaTime;
		if(_blinkTimer > _blinkInterval){
			blink();
		}
		if(_blinking){
			_topLidClosePCurrent	= Mathf.Clamp(_topLidClosePCurrent		+ _blinkSpeed, 0, 1);
			_bottomLidClosePCurrent	= Mathf.Clamp(_bottomLidClosePCurrent	+ _blinkSpeed, 0, 1);
			_unblinkBuffer++;
			// With _blinkSpeed 0.8 from open, the lids reach 0.8 and then 1.0, and the blink ends
			// on the fourth frame when the buffer hits 4.
			if(_unblinkBuffer > 4){
				_unblinkBuffer = 4;
			}

			if(_topLidClosePCurrent > 0.99f && _bottomLidClosePCurrent > 0.99f && _unblinkBuffer >= 4){
				_blinking = false;
			}
		}else{
			if(_unblinkBuffer > 0){
				_unblinkBuffer--;

				// Clamping to the target caps the reopening. At speed 0.8 from shut with target 0,
				// the lid returns to 0 in one frame.
				_topLidClosePCurrent	= Mathf.Clamp(_topLidClosePCurrent		- _blinkSpeed, 0, _topLidClosePTarget);
				_bottomLidClosePCurrent	= Mathf.Clamp(_bottomLidClosePCurrent	- _blinkSpeed, 0, _bottomLidClosePTarget);
			}

			// Steps toward the target by at most _lidSpeed, and the top lid's step is scaled by
			// 0.9. For example, current 1, target 0 and speed 0.4 give 0.64.
			float topMoveAmt		= Mathf.Clamp(_topLidClosePTarget -		_topLidClosePCurrent, 	-_lidSpeed, _lidSpeed);
			topMoveAmt *= 0.9f;
			_topLidClosePCurrent		= Mathf.Clamp(_topLidClosePCurrent		+ topMoveAmt, 0, 1);
			
			float bottomMoveAmt		= Mathf.Clamp(_bottomLidClosePTarget -	_bottomLidClosePCurrent,-_lidSpeed, _lidSpeed);
			_bottomLidClosePCurrent	= Mathf.Clamp(_bottomLidClosePCurrent	+ bottomMoveAmt, 0, 1);
		}

		topLid.transform.localScale			= new Vector3(1,_topLidClosePCurrent,1);
		bottomLid.transform.localScale		= new Vector3(1,_bottomLidClosePCurrent,1);

		_scaleCurrent.x	= baseScale.x;
		// Eases height halfway toward the target each frame. For example, base 1 and target 1.4
		// give 1.2, then 1.3, then 1.35.
		_scaleCurrent.y += (_vScaleTarget*baseScale.y - _scaleCurrent.y) * 0.5f;
		_scaleCurrent.z = baseScale.z;

		transform.localScale = _scaleCurrent;

	}
}
