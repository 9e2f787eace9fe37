/*
 * Drives one hovering player bot. It handles input, hover physics, deaths, decal selection and eye
 * expressions, and reacts to the level objects it touches. init subscribes to controller-count
 * changes and registers a collision handler per level-object type, so touching spikes, circles,
 * plates, telepads and rays lands in the matching handler. Each FixedUpdate raycasts downward to
 * find the ground, and then either runs the hover and move forces or starts the fell-off
 * countdown. Update reads Rewired input into _movementVector, which moveAndStabalize turns into
 * forces on the next physics step. Update also drives timers, the UI wander, the decal-mode idle
 * motion and the eye state. Emote buttons answer only for the bot whose color the static
 * per-player table currently holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Rewired;

public class GE_PlayerBase : GE_BaseLevelObject
{
	/// <summary>
	/// Static, so one table is shared by every bot. Nothing in this file reads or writes it.
	/// </summary>
	public static Dictionary<int, int> playerUserPairs;

	protected Player _rewiredPlayer;

	[HideInInspector]
	public CONTROLSTICK controlStick;

	private bool _isDead;
	/// <summary>
	/// Counts down from 0.5 s after spawn. die() ignores kills while it is above 0.1, and the full
	/// ground-tracking velocity blend waits until it drops below 0.
	/// </summary>
	private float _spawnTimer = 0.5f;
	private float _idleTimer = 0f;
	public float idleTimer { get{return _idleTimer;} }
	private float _lifeTimer = 0f;
	private float _botNoiseBuffer = 0f;
	private float _sneakBuffer = 0f;
	private bool _randomlyNervous = false;
	private float _randomlyNervousTimer = 0f;
	public List<GE_PlayerEye> eyes;
	private List<string> _voiceSFX = new List<string> {"botvoice_a", "botvoice_b", "botvoice_c", "botvoice_d", "botvoice_e", "botvoice_f", "botvoice_g", "botvoice_h"};
	public bool isStandingOnCircle;
	/// <summary>
	/// Refreshed to 1 by each goal-circle or final-trigger contact and lowered by 1 every Update.
	/// Standing on the circle therefore ends two frames after contacts stop: 1, then 0, then -1,
	/// which fails the check.
	/// </summary>
	private float _onCircleBuffer;
	public Rigidbody rb;
	private float _teleportationDuration = 0.66f;
	/// <summary>
	/// Set to _teleportationDuration (0.66 s) on a telepad hit and counted down in Update. The
	/// model stays hidden while it is above zero, and die() is ignored while it is above 0.33.
	/// </summary>
	private float _teleportProgress = 0f;
	private float decalSelectBuffer;
	private float _topSpeedBoost = 0f;
	/// <summary>
	/// Movement scale that climbs back toward 1 in moveAndStabalize. Teleporting sets it to 0, so
	/// the bot eases back into motion after arriving.
	/// </summary>
	private float _movementAccel = 1f;
	private Vector3 _movementVector = Vector3.zero;
	public GameObject playerModel;
	public GameObject activationLight;
	private float _hoverHeightBase = 0.5f;
	private float _hoverHeightMod = 0f;
	private bool _tFlip;
	/// <summary>
	/// Spin direction for the triangle emote, flipped on each new press so that successive presses
	/// alternate left and right spin.
	/// </summary>
	private float _tDir = 1f;

	public float upforceMultiplier = 10f;
	public float upforceMultiplierBoost = 1f;
	public float stabalizationMultiplier = 10f;

	protected bool _requireLeftTrigger;
	protected bool _requireRightTrigger;
	protected bool _blockByLeftTrigger;
	protected bool _blockByRightTrigger;

	private bool _invincible;
	public static bool usingKeyboard
	{
		get{return AppMain.instance.lastController == "Keyboard";}
	}
	private bool _canMove = true;

	private GE_TeleporterFX _teleFXA;
	private GE_TeleporterFX _teleFXB;

	private bool _onGround = true;
	private bool _fellOff;
	private float _fellOffTimer = 0f;
	private float _fellOffDeathTimer = 0f;
	private float _fellOffBeepTimer = 0f;
	private float _fellOffBeepInterval = 0.25f;
	private float _fellOffBeepPitch = 1f;
	private float _fellOffBeepLightTimer = 0f;
	private Vector3 _downwardHitPoint = new Vector3 (0f, 0.5f, 0f);
	private GE_BaseLevelObject _downwardHitObject = null;
	private bool _transferMotionFromCurrentObject = false;
	private Vector3 _lastDownwardHitObjectPosition;

	// settings UI vars
	private bool _isInUI = false;
	private bool _uiWanderEnabled = false;
	private bool _uiDecalMode = false;
	private EYE_STATE _decalModeEyeState;
	private float _decalEyeTimer = 0f;
	private float _decalEyeTargetTime = 0f;
	private float _decalRotateTargetY = 0f;
	private float _decalRotateRate = 50f;
	private bool _decalRotateResting = false;
	private float _decalRotateRestStart = 0f;
	private float _decalRotateRestTime = 0f;
	private float _decalRotateTargetX = 0f;

	private float _uiDecalRapidBuffer;

	private Vector3 _uiRoamPosition;
	private float _uiRoamTimer;

	public bool isInUI
	{
		get{return _isInUI;}
		// Any assignment, true or false, turns wandering back on and picks a first roam delay of 1
		// to 4.5 s from the current spot.
		set{
			_isInUI = value;
			_uiWanderEnabled = true;
			_uiRoamPosition = transform.position;
			_uiRoamTimer = 1f + UnityEngine.Random.value * 3.5f;
		}
	}

	public void setDecalMode()
	{
		// Decal mode replaces the wander with a slow idle sway and blocks normal movement. Update
		// keeps _controlAwake true here so the stick and d-pad can still cycle decals.
		_uiWanderEnabled = false;
		_uiDecalMode = true;
		_decalRotateResting = true;
		_decalRotateRestStart = Time.unscaledTime;
		// Integer Random.Range excludes its upper bound, so the first rest lasts 3, 4 or 5 seconds
		// of unscaled time.
		_decalRotateRestTime = UnityEngine.Random.Range (3, 6);
		SetDecalEyeMode();
		disengageControl ();
	}

	private void SetDecalEyeMode()
	{
		// Truncates a random float between 0 and 9 to pick an eye state. The integer Range that
		// follows holds that expression for 1 to 4 seconds.
		_decalModeEyeState = (EYE_STATE)(int)UnityEngine.Random.Range(0f, 9f);
		_decalEyeTargetTime = UnityEngine.Random.Range(1, 5);
		_decalEyeTimer = 0f;
	}

	public void setInvincible()
	{
		_invincible = true;
	}

	private MGBaseObject _winBeam;
	public void addWinBeam()
	{
		_winBeam = createObj(DSAssets.instance.fxPrefabs.winBeam);
		_winBeam.LPZ();
		_winBeam.transform.localRotation = Quaternion.identity;
		// Starts nearly flat on x. Update grows every axis by 5% of the gap to 1 each frame, so x
		// goes 0.001, then about 0.05, then about 0.10.
		_winBeam.transform.localScale = new Vector3(0.001f, 1f, 1f);
		MeshFilter winMesh = _winBeam.gameObject.GetComponentInChildren<MeshFilter> ();
		if(winMesh != null)
		{
			// Tints the beam mesh with this player's color.
			MGMeshUtil.multiplyMeshColor(winMesh, colorRef);
		}
	}


	public void disengageControl()
	{
		_canMove = false;
	}

	public void engageControl()
	{
		_canMove = true;
	}

	public virtual void setupController(int numControllersActive)
	{
		
	}

	public bool isOnGround
	{
		get{return _onGround;}
	}
	public bool isDead
	{
		get{return _isDead;}
	}
	private bool _controlsAreReversed;
	public void reverseControls()
	{
		_controlsAreReversed = true;
	}
	public void unReverseControls()
	{
		_controlsAreReversed = false;
	}

	/// <summary>
	/// Rebuilds controller setup only once a Rewired player is assigned. Before that, the count
	/// change is ignored.
	/// </summary>
	private void controllerNumChanged(int numControllers)
	{
		if(_rewiredPlayer != null)
			setupController(numControllers);
	}

	private void goalCircleCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		// A circle reacts only to a player of its own color whose horizontal distance from its
		// centre is under its distanceCheck.
		if(interactionColor == otherObj.interactionColor)
		{
			Vector3 vFromCircle = new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z);
			float distance = vFromCircle.magnitude;
			if(distance < otherObj.distanceCheck)
			{
				GE_GoalCircle gCircle = otherObj as GE_GoalCircle;
				// The circle is told on every contact. A player who moves to another circle of its
				// color is then removed from the previous one, so it is registered on at most one
				// circle at a time.
				gCircle.PlayerEntered(this);
				//if had another goal circle
				if(gCircle != currentGoalCircle && currentGoalCircle != null)
				{
					//make previous goal circle aware of leaving
					currentGoalCircle.PlayerLeft(this);
				}
				currentGoalCircle = gCircle;
				//only utilize 'if currentPlayer == this' by the last goal circle you entered representing your color
				if(gCircle != null && gCircle.currentPlayer == this)
				{
					// The sound and rumble play only on the first contact frame. Later frames just
					// refresh the buffers.
					if(!isStandingOnCircle)
					{
						PlaySound(UnitySheetsData.Sound.lightOn, 0.97f + UnityEngine.Random.value * 0.06f);
						RumbleController(0.15f, 0.2f);
					}
					parentRoom.triggerByColor(interactionColor);
					_onCircleBuffer = 1f;
					gCircle.activationBuffer = 0.1f;
					isStandingOnCircle = true;
				}
			}
		}
	}

	private void finalLevelTriggerCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		_onCircleBuffer = 1f;
		isStandingOnCircle = true;
		disengageControl ();

		// Turns off every child collider once the final trigger is reached, so no further
		// collisions or trigger handlers run for this bot.
		foreach(Collider c in GetComponentsInChildren<Collider>())
		{
			c.enabled = false;
		}


	}

	private void pressurePlateCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		if(interactionColor == otherObj.interactionColor)
		{
			Vector3 vFromPlate = new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z);
			float distance = vFromPlate.magnitude;
			if(distance < otherObj.distanceCheck)
			{
				// White plates skip the color trigger and only fire the tag below. For colored
				// plates, SetPressed runs only while the room has not yet triggered that color,
				// but the color trigger itself is re-sent on every contact.
				if(interactionColor != PlatformColor.platformWhite)
				{
					if (!parentRoom.IsColorTriggered(interactionColor))
						(otherObj as GE_PressurePlate).SetPressed();

					parentRoom.triggerByColor(interactionColor);
				}

				if(triggerTag != string.Empty)
				{
					parentRoom.triggerByTag(triggerTag, false);
				}
			}
		}
	}

	private void telepadCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		if(interactionColor == otherObj.interactionColor)
		{
			Vector3 vFromTele = new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z);
			float distance = vFromTele.magnitude;
			if(distance < otherObj.distanceCheck)
			{
				GE_Telepad tele = (otherObj as GE_Telepad);
				if(tele != null)
				{
					// A teleporter fires once per contact. lastTeleporterInContact must differ
					// from it, and FixedUpdate clears that reference once the bot is more than
					// about 0.87 units (squared 0.75) from it horizontally.
					if(lastTeleporterInContact != tele)
					{
						_teleportProgress = _teleportationDuration;
						if(_teleFXA != null) _teleFXA.destruct();	
						// The first effect is placed at the model before teleport moves the bot,
						// so it marks the departure point.
						_teleFXA = parentRoom.createObj<GE_TeleporterFX>(DSAssets.instance.fxPrefabs.teleFX);
						_teleFXA.name = "teleFX_A";
						_teleFXA.setup(colorRef);
						_teleFXA.transform.position = playerModel.transform.position;
						_teleFXA.fxDuration = _teleportProgress + 0.1f;
						_teleFXA.linkedPlayer = this;
						_movementAccel = 0f;
						tele.teleport(this);

						if(_teleFXB != null) _teleFXB.destruct();	
						// Created after tele.teleport, so this effect sits at the arrival point.
						// Its beam runs the opposite way.
						_teleFXB = parentRoom.createObj<GE_TeleporterFX>(DSAssets.instance.fxPrefabs.teleFX);
						_teleFXB.name = "teleFX_B";
						_teleFXB.setup(colorRef);
						_teleFXB.transform.position = playerModel.transform.position;
						_teleFXB.beamDirection = -1f;
						_teleFXB.fxDuration = _teleportProgress + 0.1f;
						_teleFXB.linkedPlayer = this;
					}
				}
			}
		}	
	}

	public Texture GetNextDecal()
	{
		// Returns the texture one step after the saved choice without saving it. Past the last
		// decal the index wraps to -1, the bare-face slot.
		int userDecalChoice = GE_Settings.getDecalChoice(interactionColor);
		userDecalChoice++;

		if(userDecalChoice >= DSAssets.instance.botDecalsLink.Count(userId, interactionColor))
		{
			userDecalChoice = -1;
		}

		Texture nextDecal = DSAssets.instance.botDecalsLink.GetDecal(userDecalChoice, interactionColor);
		return nextDecal;

	}

	private void decalSelectorCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		
		Vector3 vFromSelector = new Vector3(otherObj.x, 0f, otherObj.z) - new Vector3(x, 0f, z);
		float distance = vFromSelector.magnitude;
		if(distance < otherObj.distanceCheck)
		{
			GE_DecalSelector selector = (otherObj as GE_DecalSelector);
			if(selector != null)
			{
				// Marks the bot as on a selector. Nothing in this file resets the flag.
				if(!onDecalSelector)
				{
					onDecalSelector = true;
				}
				// Counts down in Update. While standing on a selector, the decal therefore
				// advances once per second rather than every frame.
				if(decalSelectBuffer < 0f )
				{
					cycleDecal(1);
					MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.pickup, -1, 1f);
					dispenseFace();
					decalSelectBuffer = 1f;
				}
				selector.activationBuffer = 0.1f;
				selector.SetPlayer(interactionColor);
			}
		}
	}

	private bool onDecalSelector=false;
	private void playerCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj, ContactPoint point)
	{
		if(_isInUI)
			return;
		// Rumbles only when the bot bumps something while steering.
		if(_movementVector.magnitude > 0)
		{
			RumbleController(0.05f, 0.2f);
		}
	}

	public void dispenseFace()
	{
		int decalIndex = GE_Settings.getDecalChoice(interactionColor);

		// -1 means no decal: the name is cleared and the texture unset.
		if (decalIndex == -1)
		{
			currentDecalName = string.Empty;
			setDecalTex (null);
			return;
		}

		// An index at or beyond the decal count, or below -1, leaves the current face and name
		// untouched.
		if(DSAssets.instance.botDecalsLink.Count(userId, interactionColor) <= decalIndex)
			return;

		if (decalIndex < -1)
			return;

		Texture faceToUse = DSAssets.instance.botDecalsLink.GetDecal(decalIndex, interactionColor);
		
		// The name updates only when a texture was found. A null result still clears the texture
		// below.
		if (faceToUse)
				currentDecalName = faceToUse.name;

		setDecalTex (faceToUse);
	}

	public string currentDecalName = string.Empty;

	private void setDecalTex(Texture t)
	{

		if(gameObject == null)
		{
			return;
		}

		MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();

		if(renderers == null)
		{
			return;
		}

		if(renderers != null && renderers.Length == 0)
		{
			return;
		}

		foreach(MeshRenderer ren in renderers)
		{
			if(ren == null)
			{
				continue;
			}

			// Only renderers that use the bot shader get the decal. Accessing .material gives the
			// renderer its own material instance, so other bots sharing the material keep their
			// textures.
			if(ren.sharedMaterial.shader == DSAssets.instance.botShader)
			{
				ren.material.SetTexture("_DecalTex", t);
			}

		}
	}

	private void secretPickupCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		GE_SecretPickup secret = otherObj as GE_SecretPickup;
		if(secret != null)
		{
			secret.OnCollection(this);
		}
	}

	private void spikeCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj)
	{
		GE_Spike spike = (otherObj as GE_Spike);
		if(spike != null)
		{
			if(spike.spikesActive)
			{
				// Active spikes spare the player of their own color and kill every other one. A
				// voice line may follow when the level's VO type is spike-triggered.
				if(interactionColor != otherObj.interactionColor)
				{
					die();
					if(GE_Engine.instance.currentRoom.level.voType == DLevel.eVoType.TRIGGER_SPIKES)
						GE_Engine.instance.currentRoom.TryPlayTriggerVO();
				}
			}
		}
	}

	/// <summary>
	/// Virtual, so a subclass can change which layers count as other players for riding.
	/// </summary>
	protected virtual LayerMask getStabalizationMaskInverse()
	{
		string[] mask = new string[]{"player"};
		return LayerMask.GetMask (mask);
	}


	protected virtual LayerMask getStabalizationMask()
	{
		// Layers that count as ground for the hover ray. A subclass may override the list.
		string[] mask = new string[]{"solid", "player", "playerRed", "playerBlue", "playerYellow", "playerGreen", "redOnly", "blueOnly", "greenOnly", "yellowOnly"};
		return LayerMask.GetMask (mask);
	}

	private bool checkGroundCollision(Vector3 inPos)
	{
		GE_BaseLevelObject oldDownwardHit = _downwardHitObject;
		_downwardHitObject = null;
		// Defaults to 50 units below the bot, so with no hit the hover target lies far below and
		// no lift is applied.
		_downwardHitPoint = transform.position + new Vector3(0f, -50f, 0f);
		Ray ray = new Ray(inPos + new Vector3(0f, 0.5f, 0f), Vector3.down);
		RaycastHit rHit;
		LayerMask mask = getStabalizationMask();
		LayerMask inverseOnlyMask = getStabalizationMaskInverse ();

		// Finds other bots of the same color under this one. The highest of them becomes the
		// ground point, 0.1 above its surface, which lets same-colored bots stack.
		RaycastHit[] inverseRays = Physics.RaycastAll(inPos + new Vector3(0f, 0.5f, 0f), Vector3.down, 25f, inverseOnlyMask);
		if(GE_Engine.instance != null)
		{
            foreach (RaycastHit inverse in inverseRays)
            {
                GE_PlayerBase inversePlayerBase = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(inverse.collider.gameObject, GE_Engine.instance.currentRoom.gameObject);
                if(inversePlayerBase!=null)
                {
                    if(inversePlayerBase != this && inversePlayerBase.interactionColor == interactionColor)
                    {
                        _downwardHitPoint = inverse.point + Vector3.up * 0.1f;
                    }
                }
            }

		}

        // Only the main mask raycast decides whether the bot counts as grounded. A same-colored
        // bot found by the first pass raises the hover point but does not set this.
        bool retVal = false;
		if(Physics.Raycast(ray, out rHit, 25f, mask))
		{
            retVal = true;
            // Keeps the higher of the two ground points. For example, a teammate top at y 1.1
            // beats a floor hit at y 0.
            if (rHit.point.y > _downwardHitPoint.y)
				_downwardHitPoint = rHit.point;

			GE_BaseLevelObject level = rHit.collider.gameObject.GetComponent<GE_BaseLevelObject>();
			if(level == null)
			{
				// Colliders on child objects report through their parent's level object.
				level = rHit.collider.gameObject.transform.parent.GetComponent<GE_BaseLevelObject>();
			}
			if(level != null)
			{
				level.walkOn();
				if(level is GE_Spike)
				{
					// Hovering over a spike counts as touching it, even without a trigger contact.
					spikeCollision(this, level);
				}

				_downwardHitObject = level;
				// By default the bot rides whatever it stands on. Riding is turned off when the
				// object, its parent's GE_PinnedAxis, its GE_AxisMapped or its GE_WayPointMap
				// shares this player's color.
				_transferMotionFromCurrentObject = true;
				GE_PinnedAxis headParentAxis = _downwardHitObject.gameObject.GetComponent<GE_PinnedAxis>();
				if(headParentAxis == null && _downwardHitObject.transform.parent != null)
					headParentAxis = _downwardHitObject.transform.parent.gameObject.GetComponent<GE_PinnedAxis> ();
				if(headParentAxis != null && headParentAxis.interactionColor == interactionColor)
					_transferMotionFromCurrentObject = false;

				GE_AxisMapped axisMapped = level.GetComponent<GE_AxisMapped>();
				if(axisMapped != null && axisMapped.interactionColor == interactionColor)
					_transferMotionFromCurrentObject = false;

				GE_WayPointMap wayMap = level.GetComponent<GE_WayPointMap>();
				if(wayMap != null && wayMap.interactionColor == interactionColor)
					_transferMotionFromCurrentObject = false;

				// Resets the reference position when a new object is found. The first ride delta
				// then starts from zero rather than jumping by the distance since the last object.
				if(oldDownwardHit != _downwardHitObject)
				{
					_lastDownwardHitObjectPosition = _downwardHitObject.transform.position;
				}
			}
		}

        return retVal;

	}

	private void rayCollision(GE_BaseLevelObject thisObj, GE_BaseLevelObject otherObj, ContactPoint contact)
	{
		if(otherObj != null)
		{
			if(otherObj.interactionColor != interactionColor)
			{
				die();
			}
		}
	}
	public void setDeadQuietly(){
		_isDead = true;
	}
	public void die()
	{
		// Guards run in order. No death comes while invincible, already dead, within the first 0.4
		// s of spawn, in the UI, or during the first half of a teleport.
		if (_invincible)
			return;
		if(_isDead)
			return;	
		
		if(_spawnTimer > 0.1f)
			return;
		
		if(_isInUI)
			return;
		
		if(_teleportProgress > _teleportationDuration * 0.5f)
			return;
		
		_isDead = true;
		// Deaths during the megaSpawn story event are not added to the death count.
		if(GE_Engine.instance.currentRoom.currentlyActiveStoryEvent != "megaSpawn")
			GE_Engine.instance.addToDeathCount(interactionColor, userId);
		GE_Engine.instance.TryPlayDeathVO();
		
		PlaySound(UnitySheetsData.Sound.explosion, 0.9f + UnityEngine.Random.value * 0.2f);
		// In the last room of the two-player list, one death ends the game. Every other living
		// player explodes silently, the story voice plays and the engine enters the win state with
		// the good ending off.
		if(GE_Engine.instance.roomNum == GE_Engine.instance.roomsTotal - 1 && GE_Engine.CurrentLevelList == "twoP")
		{
			foreach (GE_PlayerBase player in GE_Engine.instance.currentRoom.players)
			{
				if(!player.isDead)
				{
					GE_FXManager.instance.spawnDeathJunk(player, colorRef, player.interactionColor);
					player.gameObject.SetActive(false);
					player.setDeadQuietly();
				}
			}
			
			MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.finalStoryVO, 3);
			GE_Engine.instance.finalFadeoutDelay = -23;
			GE_Engine.instance.finalGoodEnding = false;
			GE_Engine.instance.SetState(ENGINESTATE.winState);
			GE_Engine.instance.currentRoom.clearStoryEventData();
		}
		else if(!isDupeBot)
		{
			
			GE_Engine.instance.SetState(ENGINESTATE.failState);
		}
		RumbleController(0.75f, 0.25f);
		GE_FXManager.instance.spawnDeathJunk(this, colorRef, interactionColor);
		gameObject.SetActive(false);
	}

	private void cycleDecal(int direction)
	{
		int userDecalChoice = GE_Settings.getDecalChoice(interactionColor);
		CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.skinbot);
		userDecalChoice += direction;

		// Wraps in both directions through -1. With 3 decals, index 2 plus 1 becomes -1 (bare
		// face), and -1 minus 1 becomes 2.
		if(userDecalChoice >= DSAssets.instance.botDecalsLink.Count(userId, interactionColor))
		{
			userDecalChoice = -1;
		}

		if(userDecalChoice < -1)
		{
			userDecalChoice = DSAssets.instance.botDecalsLink.Count(userId, interactionColor)-1;
		}

		GE_Settings.setDecalChoice(interactionColor, userDecalChoice);
		dispenseFace();
	}
	public void SetDecal(int decalIndex)
	{
		// Stores the index unchecked. dispenseFace then applies it, or ignores it when it is out
		// of range.
		GE_Settings.setDecalChoice(interactionColor, decalIndex);
		dispenseFace();
	}

	public bool isDupeBot;
	public override void Update()
	{
		// Dead bots stop all per-frame logic. Their GameObject is also deactivated in die().
		if(_isDead)
			return;
		// Decays the horn-spam count by 2% per frame, so only rapid presses can push it past 6.
		_botNoiseBuffer *= 0.98f;

		if(_winBeam != null)
			_winBeam.transform.localScale += (Vector3.one - _winBeam.transform.localScale) * 0.05f;

		if(decalSelectBuffer >= 0f)
		{
			decalSelectBuffer -= MGTime.deltaTime;
		}

		if(_teleportProgress > 0f)
		{
			_teleportProgress -= MGTime.deltaTime;
			playerModel.SetActive(false);
		}
		else
		{
			playerModel.SetActive(true);
		}
		
		// During the first half of a teleport, movement stays at zero; moveAndStabalize would
		// otherwise let it climb back.
		if(_teleportProgress > (_teleportationDuration * 0.5f))
		{
			_movementAccel = 0f;
			
		}
		
		if(_onCircleBuffer < 0f)
		{
			if(isStandingOnCircle)
			{
				PlaySound(UnitySheetsData.Sound.lightOff, 0.95f + UnityEngine.Random.value * 0.1f);
				if(currentGoalCircle != null)
					currentGoalCircle.PlayerLeft(this);
				currentGoalCircle = null;
			}
			isStandingOnCircle = false;
		}
		// Decremented every frame whether or not the bot stood on a circle. Goal and final-trigger
		// contacts push it back to 1.
		_onCircleBuffer--;
		
		if(activationLight != null)
		{
			if(isStandingOnCircle)
			{
				activationLight.SetActive(true);
			}
			else
			{
				activationLight.SetActive(false);
			}
		}
		
		
		//levels below this point... death death death!
		if(y < -9f)
		{
			die();
		}

		if(_fellOff)
		{
			// Below BottomBounds minus 1 the beep timer is held at zero, so the warning beeps and
			// wobble happen only while still near the level.
			if(transform.position.y < parentRoom.BottomBounds -1f)
			{
				_fellOffBeepTimer = 0f;
			}
			// After 0.25 s of falling, the bot shakes with random torque and a small lift, and
			// beeps at an interval that shrinks 10% per beep (0.25, 0.225, 0.2025 s). The pitch
			// passed in starts at 2 and rises by 0.1 per beep.
			if(_fellOffDeathTimer > 0.25f)
			{
				if(transform.position.y >= parentRoom.BottomBounds -1)
				{
					if(rb != null)
					{
						rb.AddTorque(new Vector3(MathLib.rsplit * 100f, MathLib.rsplit * 10f, MathLib.rsplit * 100f));
						rb.AddForceAtPosition(new Vector3(MathLib.rsplit * 0.01f, 0.05f, MathLib.rsplit * 0.01f), transform.position - Vector3.up * 0.5f + new Vector3(MathLib.rsplit * 0.25f, 0f, MathLib.rsplit * 0.25f));
					}
					_fellOffBeepTimer += MGTime.deltaTime;
					if(_fellOffBeepTimer > _fellOffBeepInterval)
					{
						_fellOffBeepTimer = 0f;
						_fellOffBeepLightTimer = 0.07f;
						_fellOffBeepInterval *= 0.9f;
						PlaySound(UnitySheetsData.Sound.selfDestructBeep, _fellOffBeepPitch+1);
						_fellOffBeepPitch += 0.1f;
					}
				}
			}
			
			_fellOffDeathTimer += MGTime.deltaTime;
			// Explodes 1.75 s after the fall was detected, unless die() refuses.
			if(_fellOffDeathTimer > 1.75f)
			{
				AudioTriggerManager.Instance.explode.TryPlay();
				die();
			}
		}
		if(_fellOffBeepLightTimer > 0f)
		{
			// A beep lights the activation light for 0.07 s.
			activationLight.SetActive(true);
			if(activationLight.GetComponent<GE_LookPlane>() != null)
			{
				activationLight.GetComponent<GE_LookPlane>().updatePlane();
			}
		}
		_fellOffBeepLightTimer -= MGTime.deltaTime;

		
		if(_downwardHitObject != null && _transferMotionFromCurrentObject)
		{
			// Moves the body by the ground object's own displacement since the last frame, so
			// moving platforms carry the bot.
			Vector3 rideDelta = (_downwardHitObject.transform.position - _lastDownwardHitObjectPosition);
			_lastDownwardHitObjectPosition = _downwardHitObject.transform.position;
			if(rideDelta.magnitude > 0.001f)
			{
				rb.MovePosition(rb.position + rideDelta);
			}
		}
		
		
		
		
		
		//movement processing
		_movementVector = Vector3.zero;
		// Rate limit for decal cycling in decal mode. Pushing the stick or d-pad cycles once, then
		// holding repeats every 0.5 s.
		_uiDecalRapidBuffer -= MGTime.deltaTime;
		
		if(_rewiredPlayer != null)
		{
			bool trianglePressed = false;
			bool dpadLeftPressed = false;
			bool dpadRightPressed = false;
			bool dpadUpPressed = false;
			bool dpadDownPressed = false;
			bool rightTriggerPressed = false;
			bool leftTriggerPressed = false;
			
			bool localControl = _canMove;
			// _controlAwake goes false when a required trigger is up or a blocking trigger is
			// down. That closes the eyes, lowers the light and blocks emotes, and decal mode
			// overrides it back to true.
			_controlAwake = true;
			if(!rightTriggerPressed && _rewiredPlayer.GetButton("RightTrigger")){
				rightTriggerPressed = true;
			}
			if(!leftTriggerPressed && _rewiredPlayer.GetButton("LeftTrigger")){
				leftTriggerPressed = true;
			}
			if(_requireLeftTrigger && !leftTriggerPressed)
			{
				_controlAwake = false;
			}
			if(_blockByLeftTrigger && leftTriggerPressed)
			{
				_controlAwake = false;
			}
			if(_requireRightTrigger && !rightTriggerPressed)
			{
				_controlAwake = false;
			}
			if(_blockByRightTrigger && rightTriggerPressed)
			{
				_controlAwake = false;
			}
			
			if(_uiDecalMode)
			{
				_controlAwake = true;
			}
			
			if(!_controlAwake)
			{
				localControl = false;	
			}
			
			// Movement is read only in the gameplay engine state. The axis value is still sampled
			// below for decal cycling.
			if(GE_Engine.instance.CurrentState != ENGINESTATE.gameplay)
			{
				localControl = false;
			}
			
			
			float xAxisRaw = 0f;
			bool activityDetected= false;
			switch(controlStick)
			{
			case CONTROLSTICK.left:
			{

				if(localControl && _movementVector == Vector3.zero)
				{

					_movementVector.x = _rewiredPlayer.GetAxis("Move Horizontal");
					_movementVector.z = _rewiredPlayer.GetAxis("Move Vertical");
				}
				// Read even when control is off, so decal mode can cycle skins while the bot
				// cannot move.
				xAxisRaw = _rewiredPlayer.GetAxis("Move Horizontal");
				
				if(_movementVector != Vector3.zero)
					activityDetected = true;
				break;
			}
				
			case CONTROLSTICK.right:
			{

				if(localControl && _movementVector == Vector3.zero)
				{

					_movementVector.x = _rewiredPlayer.GetAxis("Alt Horizontal");
					_movementVector.z = _rewiredPlayer.GetAxis("Alt Vertical");
				}
				xAxisRaw = _rewiredPlayer.GetAxis("Alt Horizontal");
				
				if(_movementVector != Vector3.zero)
					activityDetected = true;
				break;
			}
				
			}

			if(AppMain.instance.lastController == "Keyboard")
			{
				// Keyboard axes are snapped to -1 or 1 so they pass the ±0.95 decal-cycling
				// threshold.
				if(xAxisRaw < 0f)
				{
					xAxisRaw = -1f;
				}
				else if(xAxisRaw > 0f)
				{
					xAxisRaw = 1f;
				}
			}
			
			// Any stick movement makes this bot the active one for its player.
			if(activityDetected)
			{
				GE_Engine.instance.SetActiveBotForPlayer(this);
			}
			
			
			
			// Reversed controls flip the whole movement vector, so both axes invert.
			if(_controlsAreReversed)
				_movementVector *= -1f;
			
			if(Mathf.Abs(xAxisRaw) < 0.15f)
			{
				// Centering the stick (under 0.15) clears the rate limit, so the next push cycles
				// at once.
				_uiDecalRapidBuffer = -1f;
			}
			
			if(_uiDecalMode && _uiDecalRapidBuffer < 0f)
			{
				if(_rewiredPlayer.GetButtonUp("dpadLeft") || xAxisRaw < -0.95f)
				{
					_uiDecalRapidBuffer = 0.5f;
					cycleDecal(-1);
				}
				if(_rewiredPlayer.GetButtonUp("dpadRight") || xAxisRaw > 0.95f)
				{
					_uiDecalRapidBuffer = 0.5f;
					cycleDecal(1);
				}
			}

			
			// Emote buttons act only for the bot whose color currently holds this player's emote
			// slot.
			if(hasEmoteControl)
			{
			
				if(_rewiredPlayer.GetButton("ActionX") && _controlAwake)
				{
					foreach(GE_PlayerEye eye in eyes)
					{
						eye.blink();
					}
					activityDetected = true;
				}
				if(_rewiredPlayer.GetButton("ActionCircle") && _controlAwake)
				{
					_hoverHeightMod += (-0.5f - _hoverHeightMod) * MGTime.delta50;
					activityDetected = true;
				}
				if(_rewiredPlayer.GetButtonDown("ActionSquare") && _controlAwake)
				{
					PlaySound(UnitySheetsData.Sound.botVoice, 1f + UnityEngine.Random.value * 3f);
					_botNoiseBuffer++;
					// Seven quick horn presses push the decaying count past 6, and the bot
					// self-destructs.
					if(_botNoiseBuffer > 6f)
					{
						AudioTriggerManager.Instance.killSelf.TryPlay();
						die();
					}
				}
				if(_rewiredPlayer.GetButton("ActionSquare") && _controlAwake)
				{
					activationLight.SetActive(true);
					if(activationLight.GetComponent<GE_LookPlane>() != null)
					{
						activationLight.GetComponent<GE_LookPlane>().updatePlane();
					}
					activityDetected = true;
				}
			}
			
			// Each d-pad direction adds a roll or pitch torque of 50 and stamps the dance time.
			// The triangle button spins the bot about its vertical axis.
			if(rb != null && hasEmoteControl)
			{
				if(!trianglePressed)
				{
					if(_rewiredPlayer.GetButton("ActionTriangle") && _controlAwake)
					{
						if(!_tFlip)
						{ //flip dir on first polled frame.
							_tDir = -_tDir;
						}
						_tFlip = true;
						rb.AddTorque(new Vector3(0f, 10f * _tDir, 0f));
						trianglePressed = true;
						activityDetected = true;
					}
				}

				bool dPadDetected = false;
				if(_rewiredPlayer.GetButton("dpadLeft") && _controlAwake && !dpadLeftPressed)
				{
					rb.AddTorque(new Vector3(0f, 0f, 50f));
					dpadLeftPressed = true;
					activityDetected = true;
					lastDPadTime = Time.time;
					dPadDetected = true;
				}
				if(_rewiredPlayer.GetButton("dpadRight") && _controlAwake && !dpadRightPressed)
				{
					rb.AddTorque(new Vector3(0f, 0f, -50f));
					dpadRightPressed = true;
					activityDetected = true;
					lastDPadTime = Time.time;
					dPadDetected = true;
				}
				if(_rewiredPlayer.GetButton("dpadUp") && _controlAwake && !dpadUpPressed)
				{
					rb.AddTorque(new Vector3(50f, 0f, 0f));
					dpadUpPressed = true;
					activityDetected = true;
					lastDPadTime = Time.time;
					dPadDetected = true;
				}
				if(_rewiredPlayer.GetButton("dpadDown") && _controlAwake && !dpadDownPressed)
				{
					rb.AddTorque(new Vector3(-50f, 0f, 0f));
					dpadDownPressed = true;
					activityDetected = true;
					lastDPadTime = Time.time;
					dPadDetected = true;
				}
				

			}

			// In the UI the active bot is not changed, even when input is detected.
			if(activityDetected && !_isInUI)
			{
				GE_Engine.instance.SetActiveBotForPlayer(this);
			}
			
			// Clearing the flag on release makes the next triangle press flip the spin direction
			// again.
			if(!trianglePressed){
				_tFlip = false;
			}
			
			// Dancing time builds while d-pad input arrived within the last second. It counts as
			// dancing after 0.5 s, and the voice trigger is tried after 2 s.
			if(Time.time - lastDPadTime < 1f)
			{
				dancingTime += MGTime.deltaTime;
			}
			else
			{
				dancingTime = 0f;
			}
			isDancing = dancingTime > 0.5f;
			if(dancingTime > 2f)
			{
				AudioTriggerManager.Instance.dancing.TryPlay();
			}

		}
		
		if(_isInUI && _uiWanderEnabled)
		{
			_uiRoamTimer -= MGTime.deltaTime;
			if(_uiRoamTimer < 0f)
			{
				_uiRoamTimer = 1f + UnityEngine.Random.value * 3.5f;
				// Picks a new roam point up to 3 units away on each horizontal axis. Points past
				// ±10 on x or ±6 on z are pulled back inside by up to 4, then scaled and shifted.
				// For example, x 12 becomes 6 to 10, then 5.1 to 8.5, then 5.2 to 8.6.
				_uiRoamPosition = transform.position + new Vector3(MathLib.rsplit * 3f, 0f, MathLib.rsplit * 3f);
				if(_uiRoamPosition.x > 10f)
				{
					_uiRoamPosition.x = 10f - UnityEngine.Random.value * 4f;
				}
				if(_uiRoamPosition.x < -10f)
				{
					_uiRoamPosition.x = -10f + UnityEngine.Random.value * 4f;
				}
				if(_uiRoamPosition.z > 6f)
				{
					_uiRoamPosition.z = 6f - UnityEngine.Random.value * 4f;
				}
				if(_uiRoamPosition.z < -6f)
				{
					_uiRoamPosition.z = -6f + UnityEngine.Random.value * 4f;
				}
				_uiRoamPosition.x *= 0.85f;
				_uiRoamPosition.z *= 0.7f;
				_uiRoamPosition.x += 0.1f;
				_uiRoamPosition.z -= 0.25f;
			}
			// Walks at full stick toward the roam point until within 0.25 of it.
			if((_uiRoamPosition- transform.position).magnitude > 0.25f)
			{
				_movementVector = (_uiRoamPosition- transform.position).normalized;
			}
		}
		
	    
		if(_spawnTimer >= 0f)
		{
			_spawnTimer -= MGTime.deltaTime;
		}
		float veloMag = velocity.magnitude;
		
		
		EYE_STATE eyeS = EYE_STATE.open;
		if(_uiDecalMode)
		{
			// Decal mode uses unscaled time, so the eyes keep changing while game time is paused.
			_decalEyeTimer += MGTime.deltaTimeUnscaled;
			if(_decalEyeTimer >= _decalEyeTargetTime)
			{
				SetDecalEyeMode();
			}
			eyeS = _decalModeEyeState;
		}
		else
		{
			_lifeTimer += MGTime.deltaTime;
			// init adds up to 0.3 s to the life timer, so newly spawned bots open their eyes at
			// slightly different moments.
			if(_lifeTimer < 0.6f)
			{
				eyeS = EYE_STATE.closed;
			}
			
			
			_idleTimer += MGTime.deltaTime;
			if(veloMag > 0.1f)
			{
				_idleTimer = 0f;
				// Moving resets boredom and claims the emote slot, so whichever bot the player
				// last moved takes the emote buttons.
				takeEmoteControl();
			}
			if(_idleTimer > 10f)
			{
				eyeS = EYE_STATE.bored;    
			}
			else
			{
				// Gives a 0.1% chance per frame of a nervous look lasting up to 4 s.
				if(UnityEngine.Random.value > 0.999f)
				{
					_randomlyNervous = true;
					_randomlyNervousTimer = UnityEngine.Random.value * 4f;
				}
				if(_randomlyNervous)
				{
					_randomlyNervousTimer -= MGTime.deltaTime;
					if(_randomlyNervousTimer < 0f)
					{
						_randomlyNervous = false;
					}
					eyeS = EYE_STATE.nervious;
				}
			}
		}
		
		// Moving steadily between speeds 1 and 15 for over 0.5 s gives half-closed eyes. This
		// overrides the earlier states.
		if(veloMag > 1f && veloMag < 15f)
		{
			_sneakBuffer += MGTime.deltaTime;
			if(_sneakBuffer > 0.5f)
			{
				eyeS = EYE_STATE.partial;    
			}
		}
		else
		{
			_sneakBuffer = 0f;
		}
		
		if(!_controlAwake)
		{
			eyeS = EYE_STATE.closed;
			// While control is asleep, the light drifts toward lightDropAmount at one unit per
			// second. On waking it returns to the height recorded in init.
			lightTransform.localPosition = Vector3.MoveTowards(lightTransform.localPosition, new Vector3(lightTransform.localPosition.x, lightDropAmount, lightTransform.localPosition.z), MGTime.deltaTime);
			_emoteTriggerSwap = false;
		}
		else
		{
			// On the frame control wakes again, this bot takes the emote slot once.
			if(!_emoteTriggerSwap)
			{
				_emoteTriggerSwap = true;
				takeEmoteControl();
			}
			lightTransform.localPosition = Vector3.MoveTowards(lightTransform.localPosition, new Vector3(lightTransform.localPosition.x, _lightNormalY, lightTransform.localPosition.z), MGTime.deltaTime);
		}
		
		// Held emote buttons win over all earlier eye states. When several are held, the square
		// button's state is applied last.
		if(_rewiredPlayer != null && hasEmoteControl)
		{
			if(_rewiredPlayer.GetButton("ActionCircle") && _controlAwake)
			{
				eyeS = EYE_STATE.strain;
			}
			if(_rewiredPlayer.GetButton("ActionTriangle") && _controlAwake)
			{
				eyeS = EYE_STATE.squint;
			}
			if(_rewiredPlayer.GetButton("ActionSquare") && _controlAwake)
			{
				eyeS = EYE_STATE.freight;
			}
		}
		
		setEyeState(eyeS);
		
		
		if(_uiDecalMode)
		{
			if(_decalRotateResting && (Time.unscaledTime - _decalRotateRestStart) >= _decalRotateRestTime)
			{
				_decalRotateResting = false;
			}
			
			Vector3 lEA = transform.localEulerAngles;
			Quaternion rotatePiece = transform.localRotation;
			
			
			
			// When the sway reaches its target, there is a 50% chance to rest 3 to 5 s. A new
			// target is then picked within 0 to 19 degrees of yaw and 0 to 4 of pitch, to either
			// side.
			if(!_decalRotateResting && Mathf.Abs(Mathf.DeltaAngle(lEA.y, _decalRotateTargetY)) <= 0.1f && Mathf.Abs(Mathf.DeltaAngle(lEA.x, _decalRotateTargetX)) <= 0.1f)
			{
				if(UnityEngine.Random.value > 0.5f)
				{
					_decalRotateResting = true;
					_decalRotateRestStart = Time.unscaledTime;
					_decalRotateRestTime = UnityEngine.Random.Range(3, 6);
				}
				_decalRotateTargetY = UnityEngine.Random.Range(0, 20);
				if(UnityEngine.Random.value > 0.5f)
				{
					_decalRotateTargetY = 360f - _decalRotateTargetY;
				}
				
				_decalRotateTargetX = UnityEngine.Random.Range(0, 5);
				if(UnityEngine.Random.value > 0.5f)
				{
					_decalRotateTargetX = 360f - _decalRotateTargetX;
				}
				// Integer Range with equal bounds returns that value, so the sway turns at 30
				// degrees per second.
				_decalRotateRate = UnityEngine.Random.Range(30, 30);
			}
			
			rotatePiece = Quaternion.RotateTowards(rotatePiece, Quaternion.Euler(_decalRotateTargetX, _decalRotateTargetY, 0), MGTime.deltaTimeUnscaled * _decalRotateRate);
			
			transform.localRotation = rotatePiece;
		}
	}
	
	
	private void setEyeState(EYE_STATE eyeState)
	{
		foreach(GE_PlayerEye eye in eyes)
		{
			eye.setState(eyeState);
		}
	}
	public void boostHoverStrength()
	{
		// The boost is added to the upforce multiplier and shrinks by a quarter each physics step:
		// 1000, 750, 562.5 and so on.
		upforceMultiplierBoost = 1000f;
	}

	private void moveAndStabalize()
	{
		// Standing on another bot raises the hover base to 0.6. Carried for more than 1.5 s, the
		// bot tries a voice line.
		if(_downwardHitObject is GE_PlayerBase)
		{
			_hoverHeightBase = 0.6f;
			carryTimer += MGTime.deltaTime;
			if(carryTimer > 1.5f)
			{
				AudioTriggerManager.Instance.carryMe.TryPlay();
			}
		}
		else
		{
			carryTimer = 0f;
		}
		float desiredHoverHeight = _hoverHeightBase + _hoverHeightMod;
		_hoverHeightMod += (0f-_hoverHeightMod) * MGTime.delta50;
		float desiredY = _downwardHitPoint.y + desiredHoverHeight;
		if(y < desiredY)
		{
			// Lift grows with the gap below the hover point, capped at 0.5 units. For example, a
			// gap of 0.3 times the default 11 gives 3.3, halved to 1.65 while rising. Any product
			// over 100 is clamped.
			float plusY = Mathf.Clamp(desiredY - y, 0f, 0.5f) * (upforceMultiplier + upforceMultiplierBoost);
			if(plusY > 100f) plusY = 100f;
			
			if(rb.velocity.y > 0f)
				plusY *= 0.5f;
			
			rb.AddForce(Vector3.up * plusY);
			// Inside the top third of the hover height, upward speed is braked hard to stop
			// overshoot.
			if(y > (desiredY - (desiredHoverHeight * 0.33f)))
			{
				if(rb.velocity.y > 0f)
				{
					rb.AddForce(new Vector3(0f, -rb.velocity.y * 7f, 0f));
				}
			}
		}
		upforceMultiplierBoost += (0f - upforceMultiplierBoost) * 0.25f;
		
		rb.AddForce(new Vector3(0f, -rb.velocity.y * 0.5f, 0f));
		
		
		float diff = 0.05f;
		float strength = 120f;
		
		// Predicts the up vector a little ahead along the angular velocity, converting radians to
		// degrees. It then torques it toward world up, tilted slightly by horizontal velocity,
		// with added damping.
		Vector3 newUp = Quaternion.AngleAxis((rb.angularVelocity.magnitude * 57.29578f) * diff / strength, rb.angularVelocity) * transform.up;
		Vector3 dir = Vector3.Cross(newUp, Vector3.up + new Vector3(velocity.x * 0.0025f, 0f, velocity.z * 0.0025f));
		rb.AddTorque(dir * strength);
		rb.AddTorque(-rb.angularVelocity * 2.5f);
		rb.AddTorque(new Vector3(0f, transform.rotation.y * -50f, 0f));
		rb.AddTorque(new Vector3(0f, rb.angularVelocity.y * -3f, 0f));
		
		
		Vector3 tempMove = _movementVector;
		float tempMaxV = 35f;
		// Stick input beyond 0.33 adds top speed. At full stick the boost target is (1 - 0.33) *
		// 1.15, about 0.77; under about 0.42 it is 0 and the boost decays.
		float desiredTopSpeedBoost = Mathf.Clamp(Mathf.Clamp(_movementVector.magnitude, 0f, 1f) - 0.33f, 0f, 1f) * 1.15f;
		_topSpeedBoost += ((desiredTopSpeedBoost) - _topSpeedBoost) * MGTime.delta10 * 0.1f;
		if(desiredTopSpeedBoost < 0.1f)
		{
			_topSpeedBoost *= 0.9f;
		}
		
		
		_movementAccel = Mathf.Clamp(_movementAccel + MGTime.deltaP * 0.025f, 0f, 1f);
		
		tempMove *= (1f + _topSpeedBoost) * _movementAccel;
		tempMove.y = 0;
		// During spawn, velocity barely follows input (0.1% per step). After that it moves 75% of
		// the way toward the input times 35 each step.
		if(_spawnTimer < 0f)    //HAX TO FIX DUPE SLIDING WHEN BLUE SPAWNS
			velocity += ((tempMove * tempMaxV) - velocity) * 0.75f;
		else
			velocity += ((tempMove * tempMaxV) - velocity) * 0.001f;
		// A drag proportional to horizontal body speed, then a push by the inherited velocity
		// value, both scaled by the physics step.
		rb.AddForce(new Vector3(-rb.velocity.x * 20f * MGTime.deltaP, 0, -rb.velocity.z * 20f * MGTime.deltaP));
		rb.AddForce(new Vector3(velocity.x * MGTime.deltaP, 0, velocity.z * MGTime.deltaP));
	}

	private void FixedUpdate()
	{
		if(lastTeleporterInContact != null)
		{
			
			float disSqr = (new Vector3(x, 0f, z) - new Vector3(lastTeleporterInContact.x, 0f, lastTeleporterInContact.z)).sqrMagnitude;
			if(disSqr > 0.75f)
			{
				lastTeleporterInContact = null;
			}
		}
		
		// Grounding is refreshed every physics step. This also runs walkOn and the spike check on
		// the object below.
		_onGround = checkGroundCollision(transform.position);
		
		
		// Once _fellOff is set, hover and movement stop even if ground returns. Nothing in this
		// file clears the flag.
		if(_onGround && !_fellOff)
		{
			_fellOffTimer = 0f;
			moveAndStabalize();
		}
		else
		{
			// More than 0.5 s without ground, after spawn, starts the fall countdown in Update.
			if(_fellOffTimer > 0.5f && _spawnTimer < 0f)
			{
				_fellOff = true;
			}
			_fellOffTimer += MGTime.deltaTime;
		}
	}
	
	protected void PlaySound(DSound sound, float inPitch = 1f)
	{

		MGSoundManager.instance.playSoundByName(sound, -1, inPitch);
		
			
	}
	
	protected void RumbleController(float motorLevel, float duration)
	{
		// Skips rumble when vibration is off in settings or no Rewired player is set. Otherwise it
		// drives motors 0 and 1 on each joystick that supports them.
		if(GE_Settings.controllerVibration == false)
			return;
		if(_rewiredPlayer == null)
			return;
		foreach(Joystick joystick in _rewiredPlayer.controllers.Joysticks)
		{
			if(!joystick.supportsVibration)
			{
				continue;
			}
			if(joystick.vibrationMotorCount > 0){
				joystick.SetVibration(0, motorLevel, duration);
			}
			if(joystick.vibrationMotorCount > 1){
				joystick.SetVibration(1, motorLevel, duration);
			}
		}
	
	}

	/// <summary>
	/// Static slot per Rewired player id, holding the color of the bot that currently answers that
	/// player's emote buttons.
	/// </summary>
	private static List<int> _emoteControlByColor = new List<int>{1, 2, 3, 4};

	public int stackedBotCount;
	public int userId;
	
	public GE_GoalCircle currentGoalCircle = null;

	private bool _controlAwake = true;

	private bool _emoteTriggerSwap = false;

	public Transform lightTransform;
	public float lightDropAmount = 1f;
	private float _lightNormalY;

	public bool isActiveBot = false;

	public bool isDancing = false;
	float lastDPadTime = 0;
	float dancingTime = 0;
	float carryTimer;

	public virtual void MovedPlayer()
	{
		
	}
	void takeEmoteControl()
	{
		if(_rewiredPlayer != null)
		{
			_emoteControlByColor[_rewiredPlayer.id] = (int)interactionColor;
		}
	}
	bool hasEmoteControl
	{
		get
		{
			if(_rewiredPlayer != null)
			{
				if(_emoteControlByColor[_rewiredPlayer.id] == (int)interactionColor)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	
	public override void init()
	{
		base.init ();
		AppMain.OnControllerNumChanged += controllerNumChanged;
		gameObject.layer = LayerMask.NameToLayer("player");
		// Each handler is tied to a level-object type. Ray nodes go through collision contacts;
		// every other type goes through trigger contacts.
		registerTriggerType(typeof(GE_Spike), spikeCollision);
		registerTriggerType(typeof(GE_GoalCircle), goalCircleCollision);
		registerTriggerType(typeof(GE_PressurePlate), pressurePlateCollision);
		registerTriggerType(typeof(GE_Telepad), telepadCollision);
		registerTriggerType(typeof(GE_SecretPickup), secretPickupCollision);
		registerTriggerType(typeof(GE_FinalLevelTrigger), finalLevelTriggerCollision);
		registerTriggerType(typeof(GE_DecalSelector), decalSelectorCollision);
		registerCollisionType(typeof(GE_RayNode), rayCollision);
		_lifeTimer += UnityEngine.Random.value * 0.3f;
		// Records the light's resting height, which Update restores when control wakes.
		_lightNormalY = lightTransform.localPosition.y;
		
	}
	public override void secondaryInit ()
	{
		base.secondaryInit ();
		// Applies the saved decal once the bot is fully set up.
		dispenseFace();
	}

	protected virtual void SetUserId()
	{
		userId = 0;
	}
}
