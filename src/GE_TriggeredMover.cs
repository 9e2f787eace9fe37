/*
 * Moves an object, and can also rotate it, between its starting pose and an activated pose while
 * its trigger is on, with activation and release delays and timed easing. Start records the
 * starting pose. Update turns _isTriggered into a debounced _activated flag, runs a movement timer
 * up or down between 0 and movementDuration, and applies the resulting progress. Hydraulic on and
 * off sounds use static per-color handles and flags, so movers of the same interaction color do
 * not restart a sound already flagged as playing. When sendMessageOnFinish is set, the room is
 * told once the move completes.
 */
using UnityEngine;

public class GE_TriggeredMover : GE_BaseLevelObject
{
	public bool adoptVisualInteractionColor;

	public Vector3 activatedPosition;

	public bool useRotation;

	public Vector3 activatedRotation;

	public bool useLocal;

	private Vector3 _startingPosition;

	private Vector3 _startingLocalPosition;

	private Vector3 _startingRotation;

	public bool useCurve;

	public AnimationCurve motionCurve;

	private float _movementTimer;

	public float activationDelay;

	public float deactivationDelay = 0.1f;

	private float _deactivationTimer;

	private float _activationTimer;

	private bool _activated;

	private bool _wasActivatedOnce;

	public bool useOffsetActivatedLocalPosition;

	public string triggerFinishedMessage = string.Empty;

	public bool sendMessageOnFinish;

	/// <summary>
	/// These flags are static, so all movers of a color share them. A color's on flag is set when
	/// its on sound starts and cleared when its off sound starts, and the off flags work the other
	/// way round.
	/// </summary>
	private static bool _isSoundOnPlaying_red = false;

	private static bool _isSoundOnPlaying_blue = false;

	private static bool _isSoundOnPlaying_yellow = false;

	private static bool _isSoundOnPlaying_green = false;

	private static bool _isSoundOffPlaying_red = false;

	private static bool _isSoundOffPlaying_blue = false;

	private static bool _isSoundOffPlaying_yellow = false;

	private static bool _isSoundOffPlaying_green = false;

	/// <summary>
	/// Handles to the last sound started for each color, kept so that the opposite sound can stop
	/// it.
	/// </summary>
	private static MGSoundObj _hOn_red;

	private static MGSoundObj _hOn_blue;

	private static MGSoundObj _hOn_yellow;

	private static MGSoundObj _hOn_green;

	private static MGSoundObj _hOff_red;

	private static MGSoundObj _hOff_blue;

	private static MGSoundObj _hOff_yellow;

	private static MGSoundObj _hOff_green;

	public bool usePosition = true;

	private void Start()
	{
		// The pose at Start becomes the rest pose for both world and local modes.
		_startingPosition = base.transform.position;
		_startingLocalPosition = base.transform.localPosition;
		_startingRotation = base.transform.rotation.eulerAngles;
		if (adoptVisualInteractionColor)
		{
			MGMeshUtil.setMeshColor(base.gameObject, colorRef);
		}
	}

	private void OnDrawGizmos()
	{
		setGizmoColor();
		Gizmos.DrawWireCube(base.transform.position, Vector3.one * 0.25f);
		if (useLocal)
		{
			// In useLocal mode the preview draws activatedPosition as an offset from the object's
			// current world position.
			Gizmos.DrawLine(base.transform.position, base.transform.position + activatedPosition);
			Gizmos.matrix = Matrix4x4.TRS(base.transform.position + activatedPosition, Quaternion.Euler(activatedRotation), Vector3.one);
		}
		else
		{
			Gizmos.DrawLine(base.transform.position, activatedPosition);
			Gizmos.matrix = Matrix4x4.TRS(activatedPosition, Quaternion.Euler(activatedRotation), Vector3.one);
		}
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}

	public float movementDuration = 1f;

	/// <summary>
	/// Copies the current position into activatedPosition, in the space chosen by useLocal. Place
	/// the object at its active pose, call this, then move it back.
	/// </summary>
	public void resetTarget()
	{
		if (useLocal)
		{
			activatedPosition = base.transform.localPosition;
		}
		else
		{
			activatedPosition = base.transform.position;
		}
	}

	/// <summary>
	/// Replaces motionCurve with an ease-in-out from 0 to 1 over 0..1, the same range of progress
	/// that Update feeds it.
	/// </summary>
	public void genCurve()
	{
		useCurve = true;
		motionCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	}

	public override void Update()
	{
		base.Update();
		// Trigger changes are debounced. Activating needs activationDelay seconds of continuous
		// trigger, and releasing needs deactivationDelay seconds without it. Each timer resets
		// when the state flips, so the default 0.1 ignores a release shorter than 0.1 s.
		if (_isTriggered)
		{
			_activationTimer += MGTime.deltaTime;
			if (_activationTimer >= activationDelay)
			{
				_activated = true;
			}
			_deactivationTimer = 0f;
		}
		else
		{
			_deactivationTimer += MGTime.deltaTime;
			if (_deactivationTimer >= deactivationDelay)
			{
				_activated = false;
			}
			_activationTimer = 0f;
		}
		if (_activated)
		{
			_wasActivatedOnce = true;
			// The timer counts up while active and down while inactive, so a release mid-move
			// reverses from the current progress instead of jumping.
			_movementTimer = Mathf.Clamp(_movementTimer + MGTime.deltaTime, 0f, movementDuration);
			if (movementDuration > 0f)
			{
				// Each color branch stops that color's off sound, clears its off flag and starts
				// the on sound once; the flag blocks restarts until the off sound runs. The rate
				// is (0.95..1.05)/movementDuration, so a duration of 2 plays at 0.475..0.525.
				if (interactionColor == INTERACTION_COLOR.red && !_isSoundOnPlaying_red)
				{
					if (interactionColor == INTERACTION_COLOR.red && _hOff_red != null)
					{
						MGSoundManager.instance.stopSound(_hOff_red);
					}
					_isSoundOffPlaying_red = false;
					_hOn_red = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
					_isSoundOnPlaying_red = true;
				}
				if (interactionColor == INTERACTION_COLOR.blue && !_isSoundOnPlaying_blue)
				{
					if (interactionColor == INTERACTION_COLOR.blue && _hOff_blue != null)
					{
						MGSoundManager.instance.stopSound(_hOff_blue);
					}
					_isSoundOffPlaying_blue = false;
					_hOn_blue = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
					_isSoundOnPlaying_blue = true;
				}
				if (interactionColor == INTERACTION_COLOR.yellow && !_isSoundOnPlaying_yellow)
				{
					if (interactionColor == INTERACTION_COLOR.yellow && _hOff_yellow != null)
					{
						MGSoundManager.instance.stopSound(_hOff_yellow);
					}
					_isSoundOffPlaying_yellow = false;
					_hOn_yellow = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
					_isSoundOnPlaying_yellow = true;
				}
				if (interactionColor == INTERACTION_COLOR.green && !_isSoundOnPlaying_green)
				{
					if (interactionColor == INTERACTION_COLOR.green && _hOff_green != null)
					{
						MGSoundManager.instance.stopSound(_hOff_green);
					}
					_isSoundOffPlaying_green = false;
					_hOn_green = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
					_isSoundOnPlaying_green = true;
				}
			}
		}
		else
		{
			_movementTimer = Mathf.Clamp(_movementTimer - MGTime.deltaTime, 0f, movementDuration);
			// This keeps a mover that has never activated from playing the off sound when the
			// scene starts.
			if (_wasActivatedOnce)
			{
				// When no color's on flag is set, any hydraulicOn sound still playing is stopped
				// by the name of its first file.
				if (UnitySheetsData.Sound.hydraulicOn.files.Length > 0 && !_isSoundOnPlaying_red && !_isSoundOnPlaying_blue && !_isSoundOnPlaying_yellow && !_isSoundOnPlaying_green)
				{
					MGSoundManager.instance.stopSoundByName(UnitySheetsData.Sound.hydraulicOn.files[0]);
				}
				if (movementDuration > 0f)
				{
					// Mirrors the on branch: it stops this color's on sound and plays the off
					// sound once, until the next activation clears the flag.
					if (interactionColor == INTERACTION_COLOR.red && !_isSoundOffPlaying_red)
					{
						if (interactionColor == INTERACTION_COLOR.red && _hOn_red != null)
						{
							MGSoundManager.instance.stopSound(_hOn_red);
						}
						_isSoundOnPlaying_red = false;
						_hOff_red = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOffPlaying_red = true;
					}
					if (interactionColor == INTERACTION_COLOR.blue && !_isSoundOffPlaying_blue)
					{
						if (interactionColor == INTERACTION_COLOR.blue && _hOn_blue != null)
						{
							MGSoundManager.instance.stopSound(_hOn_blue);
						}
						_isSoundOnPlaying_blue = false;
						_hOff_blue = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOffPlaying_blue = true;
					}
					if (interactionColor == INTERACTION_COLOR.yellow && !_isSoundOffPlaying_yellow)
					{
						if (interactionColor == INTERACTION_COLOR.yellow && _hOn_yellow != null)
						{
							MGSoundManager.instance.stopSound(_hOn_yellow);
						}
						_isSoundOnPlaying_yellow = false;
						_hOff_yellow = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOffPlaying_yellow = true;
					}
					if (interactionColor == INTERACTION_COLOR.green && !_isSoundOffPlaying_green)
					{
						if (interactionColor == INTERACTION_COLOR.green && _hOn_green != null)
						{
							MGSoundManager.instance.stopSound(_hOn_green);
						}
						_isSoundOnPlaying_green = false;
						_hOff_green = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOffPlaying_green = true;
					}
				}
			}
		}
		// Progress is the timer's fraction of movementDuration. Example: a duration of 2 with the
		// timer at 0.5 gives 0.25. With a duration of 0 or less the move is instant: 1 when
		// activated and 0 otherwise.
		float progress = (movementDuration > 0f) ? (_movementTimer / movementDuration) : (_activated ? 1f : 0f);
		if (useCurve)
		{
			// The curve output is not clamped, so a curve that leaves 0..1 pushes the position
			// past its endpoints.
			progress = motionCurve.Evaluate(progress);
		}
		if (usePosition)
		{
			if (useLocal)
			{
				// In local mode, useOffsetActivatedLocalPosition raises the target by one unit on
				// local Y.
				base.transform.localPosition = _startingLocalPosition + (activatedPosition + (useOffsetActivatedLocalPosition ? new Vector3(0f, 1f, 0f) : Vector3.zero) - _startingLocalPosition) * progress;
			}
			else
			{
				base.transform.position = _startingPosition + (activatedPosition - _startingPosition) * progress;
			}
		}
		if (useRotation)
		{
			// Quaternion.Lerp clamps progress to 0..1, so unlike the position, the rotation never
			// overshoots.
			base.transform.rotation = Quaternion.Lerp(Quaternion.Euler(_startingRotation), Quaternion.Euler(activatedRotation), progress);
		}
		// Fires once. The timer is clamped to exactly movementDuration, so the equality holds at
		// the end of the move, and the flag is then cleared so later completions send nothing.
		if (sendMessageOnFinish && _activated && _movementTimer == movementDuration)
		{
			UnityEngine.Debug.Log(base.name + " FINISHED!");
			parentRoom.TriggerFinished(triggerFinishedMessage);
			sendMessageOnFinish = false;
		}
	}
}
