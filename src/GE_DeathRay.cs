/*
 * A colored laser turret that aims at a target player and kills the first opposing player its beam
 * reaches. It fires only while the room is in its normal state, and only when it is triggered,
 * always on, or still inside a short buffer after a trigger. roomLink tints and hides the
 * placeholder meshes, then calls buildModel, which spawns the beamer model for the chosen type and
 * takes over that model's ray exit. Update steers the aim, flares, sounds, a sphere-cast kill
 * check with same-color shielding, and a jittered LineRenderer running from the ray exit to the
 * point hit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Prefab component that exposes the flare objects and ray exit point to GE_DeathRay. Update shows
/// and hides the flare parents, scales the flares each frame and moves hitFlareLoc to the beam's
/// end point.
/// </summary>
public class GE_BeamerModel : MGBaseObject
{
	public GameObject frontFlareParent;
	public GameObject hitFlareParent;
	public GameObject hitFlareLoc;

	public MGBaseObject frontFlare;
	public MGBaseObject hitFlare;

	public GameObject rayExit;
}

public class GE_DeathRay : GE_BaseLevelObject 
{
	public BEAMER_TYPE beamerType;
    /// <summary>
    /// When a model is built with autoAdjustRayExit set, this is replaced by the model's own exit.
    /// Every beam and raycast starts from it.
    /// </summary>
    public GameObject rayExit;
	/// <summary>
	/// none means aim at any player whose color differs from interactionColor. Any other value aims
	/// only at that color's player.
	/// </summary>
	public INTERACTION_COLOR targetColor;
	public bool alwaysOn;
	public bool autoLookAtTarget = true;
	public bool autoAdjustRayExit = true;
	public bool ModelIsVisible = true;
	/// <summary>
	/// When set, Update aims the beam at this object's position instead of the player's position.
	/// </summary>
	public GameObject directionalTargetOverride;

    public GE_BeamerModel model;
	/// <summary>
	/// Counts only while the room is in its normal state. The beam cannot fire until more than 0.5
	/// seconds have built up.
	/// </summary>
	private float _activeTimer = 0;
    private LineRenderer _lr;
    /// <summary>
    /// Set to 0.2 seconds on each triggered frame, which keeps the beam on briefly after the
    /// trigger drops. It only counts down while a target player exists.
    /// </summary>
    private float _deactivationBuffer;

    /// <summary>
    /// Remembers whether the activate sound has played for interactionColor, so the activate and
    /// deactivate sounds each play once per on/off change. roomLink fills one entry per color with
    /// Add, so roomLink must not run twice on the same instance.
    /// </summary>
    private Dictionary<INTERACTION_COLOR, bool> _activeSoundChecks = new Dictionary<INTERACTION_COLOR, bool>();
    /// <summary>
    /// Vertical offset added to the target point, used only by hat beamers.
    /// </summary>
    public float targetYMod;
    private GE_PlayerBase _hatParent;
    /// <summary>
    /// Radius of the second sphere cast that looks for a same-colored shield player.
    /// </summary>
    public float shieldCheckRadius = .2f;
    public override void roomLink()
    {
        base.roomLink();

        clearMeshOnDestruct = true;

        _activeSoundChecks.Add(INTERACTION_COLOR.red, false);
        _activeSoundChecks.Add(INTERACTION_COLOR.blue, false);
        _activeSoundChecks.Add(INTERACTION_COLOR.yellow, false);
        _activeSoundChecks.Add(INTERACTION_COLOR.green, false);

        MGMeshUtil.setMeshColor(gameObject, colorRef, false, false);
		MGMeshUtil.setMeshColor(rayExit, colorRef, false, false);
        // Lights inside the object take the beamer's color.
        Light[] lts = gameObject.GetComponentsInChildren<Light>();
        foreach (Light l in lts)
			l.color = colorRef;

		// Keeps the exit's local x and z and sets its local height to 0.9.
		if (rayExit != null && autoAdjustRayExit)
			rayExit.transform.localPosition = new Vector3(rayExit.transform.localPosition.x, 0.9f, rayExit.transform.localPosition.z);

        // Hides every placeholder renderer before buildModel runs, so the model created afterwards
        // keeps its renderers on unless ModelIsVisible is false.
        MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
            mr.enabled = false;

		buildModel();

		if (!ModelIsVisible)
		{
			MeshRenderer[] mrs1 = model.gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr in mrs1)
				mr.enabled = false;
		}

	}

	void buildModel()
	{
		// The horizontal prefab is the default. The vertical and hat types swap in their own
		// prefabs.
		Transform modelPrefab = DSAssets.LevelObjectPrefabs.horizontalBeamer;
		if (beamerType == BEAMER_TYPE.vertical)
			modelPrefab = DSAssets.LevelObjectPrefabs.verticalBeamer;

		if (beamerType == BEAMER_TYPE.hat)
			modelPrefab = DSAssets.LevelObjectPrefabs.hatBeamer;


		GE_BeamerModel m = (parentRoom.createObj<GE_BeamerModel>(modelPrefab));
		// The model goes on the rayBlocker layer, which is included in the beam casts in Update.
		m.gameObject.layer = LayerMask.NameToLayer("rayBlocker");
		m.transform.parent = transform;
		m.transform.rotation = transform.rotation;
		m.LPZ();
        // After LPZ the model is raised 0.5 units, and that final local position is recorded as
        // _finalGeoLocalPosition.
        m.y += 0.5f;
		_finalGeoLocalPosition = m.transform.localPosition;

		if (m.rayExit != null && autoAdjustRayExit)
			rayExit = m.rayExit;

		m.hitFlareParent.gameObject.SetActive(false);
		m.frontFlareParent.gameObject.SetActive(false);
		// The flares are tinted halfway between colorRef and white. Red (1,0,0) becomes
		// (1,0.5,0.5), for example.
		m.hitFlare.setColor(colorRef + (Color.white - colorRef) * 0.5f);
		m.frontFlare.setColor(colorRef + (Color.white - colorRef) * 0.5f);


		materialSwap(m.gameObject);
		
		model = m;
		_finalGeo = m;

		// The point looked at sits one unit straight below the object, so a vertical beamer faces
		// downward.
		if (beamerType == BEAMER_TYPE.vertical && autoLookAtTarget )
			transform.LookAt(new Vector3(x, y - 1, z));
	}

	public override void Update()
	{
		base.Update();

		if (parentRoom != null && parentRoom.roomState == ROOM_STATE.normal)
			_activeTimer += MGTime.deltaTime;

		if (parentRoom == null)
		{
			Debug.Log("### no parent room set");
			return;
		}

		GE_PlayerBase p;
		// The target player is chosen again on every frame, so the beam follows whichever player
		// matches at the moment.
		if (targetColor == INTERACTION_COLOR.none)
			p = parentRoom.getPlayerNotMatchingColor(interactionColor);
		else
			p = parentRoom.getPlayerByColor(targetColor);

		if (beamerType == BEAMER_TYPE.hat)
		{
			// The wearer is looked up by the beamer's own color and cached once found. From then
			// on the beamer rides 0.5 units above that player.
			if (_hatParent == null)
				_hatParent = parentRoom.getPlayerByColor(interactionColor);
			if (_hatParent != null)
				transform.position = _hatParent.transform.position + new Vector3(0, 0.5f, 0);
		}

		bool isRayOn = false;

        if (p != null)
        {
			if (directionalTargetOverride != null)
			{

			}
		    else if (autoLookAtTarget)
			{
				transform.LookAt(p.transform);
				// Keeps only the yaw from LookAt, so the turret turns without tilting up or down.
				transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
			}
			
            _deactivationBuffer-=MGTime.deltaTime;
            bool isRoomNormal = (parentRoom != null && parentRoom.roomState == ROOM_STATE.normal);

            // Firing needs a reason to be on (trigger, alwaysOn or the remaining buffer), more
            // than 0.5 seconds of normal-state time, and a room in the normal state.
            if ((_isTriggered || alwaysOn || _deactivationBuffer > 0f) && _activeTimer > 0.5f && isRoomNormal)
            {
                    if (_isTriggered)
                        _deactivationBuffer = 0.2f;


                    // Plays the activate sound only on the first firing frame, with pitch
                    // randomized between 0.94 and 1.06.
                    if (_activeSoundChecks.ContainsKey(interactionColor) && _activeSoundChecks[interactionColor] == false)
                    {
                        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.laser_activate, -1, 0.94f + Random.value * 0.12f);
                        _activeSoundChecks[interactionColor] = true;
                    }

                    model.frontFlareParent.gameObject.SetActive(true);
                    model.hitFlareParent.gameObject.SetActive(true);

                    // Flare sizes are randomized each frame so the flares flicker.
                    model.frontFlare.transform.localScale = Vector3.one * (1.7f + Random.value * 1f);
                    model.hitFlare.transform.localScale = Vector3.one * (1f + Random.value * 1f); 

                    Vector3 target = p.transform.position;
					// Horizontal beams stay at the exit's height. Vertical beams point straight
					// down from the exit to 25 units below the player. Hat beams aim at the player
					// shifted by targetYMod.
					switch (beamerType)
					{
						case BEAMER_TYPE.horizontal:
                    		target.y = rayExit.transform.position.y; 
							break;
						case BEAMER_TYPE.vertical:
							target.x = rayExit.transform.position.x;
							target.z = rayExit.transform.position.z;
							target.y = p.y - 25;
							break;
						case BEAMER_TYPE.hat:
							target.y += targetYMod;
							break;
					}

					if (directionalTargetOverride != null)
					{
						// The override position replaces the target chosen by beam type. A
						// horizontal beam still stays level at the exit's height.
						target = directionalTargetOverride.transform.position;
						if (beamerType == BEAMER_TYPE.horizontal)
							target.y = rayExit.transform.position.y;

						transform.LookAt(target);
						transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
					}

					if (beamerType == BEAMER_TYPE.vertical)
					{
						if (autoLookAtTarget)
							model.transform.LookAt(target);
					}



					Ray ray = new Ray(rayExit.transform.position, (target - rayExit.transform.position).normalized);
                    RaycastHit hit;

                    // The beam is stopped by ray blockers, solid geometry and every player layer.
                    LayerMask mask  = LayerMask.GetMask(new string[] { "rayBlocker", "player", "playerRed", "playerBlue", "playerYellow", "playerGreen", "solid"});

					// A hat beamer leaves its own color's player layer out of the mask so its
					// wearer does not block it. A red hat drops playerRed, for example.
					if (beamerType == BEAMER_TYPE.hat)
					{
						if (interactionColor == INTERACTION_COLOR.red)
							mask = LayerMask.GetMask(new string[] { "rayBlocker", "player", "playerBlue", "playerYellow", "playerGreen", "solid"});

						if (interactionColor == INTERACTION_COLOR.blue)
							mask = LayerMask.GetMask(new string[] { "rayBlocker", "player",  "playerRed", "playerYellow", "playerGreen", "solid"});

						if (interactionColor == INTERACTION_COLOR.yellow)
							mask = LayerMask.GetMask(new string[] { "rayBlocker", "player",  "playerBlue", "playerRed", "playerGreen", "solid"});

						if (interactionColor == INTERACTION_COLOR.green)
							mask = LayerMask.GetMask(new string[] { "rayBlocker", "player",  "playerBlue", "playerYellow", "playerRed", "solid"});
					}



                    // Radius 0.2, range 10000. On a hit, the beam's end becomes the hit point
                    // instead of the target.
                    if (Physics.SphereCast(ray, 0.2f, out hit, 10000f, mask))
                    {
                        target = hit.point;
						GE_PlayerBase playerFound = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(hit.collider.gameObject, parentRoom.gameObject);
						// Only a player whose color differs from the beamer's can be killed.
						// Hitting a same-colored player just stops the beam there.
						if (playerFound != null && playerFound.interactionColor != interactionColor)
						{


							// The shield cast considers the colored player layers only, so walls
							// and blockers cannot act as shields.
							mask = LayerMask.GetMask(new[] { "playerRed", "playerBlue", "playerYellow", "playerGreen" });

							bool isProtected = false;
							// Hat beamers skip the shield check, so they always kill the opposing
							// player they hit.
							if (beamerType != BEAMER_TYPE.hat)
							{
								Debug.DrawLine(ray.origin, ray.origin + ray.direction*1000,Color.red);
								RaycastHit shieldHit;
								if (Physics.SphereCast(ray, shieldCheckRadius, out shieldHit, 1000f, mask))
								{
									GE_PlayerBase shieldPlayer = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(shieldHit.collider.gameObject, parentRoom.gameObject);
									if (shieldPlayer != null && shieldPlayer.interactionColor == interactionColor )
									{
									    // Squared distances from the exit are enough to tell which
									    // is nearer. A same-colored player closer than the victim
									    // ends the beam at the shield and saves the victim.
									    float d2 = (shieldHit.point - rayExit.transform.position).sqrMagnitude;
										float d1 = (hit.point - rayExit.transform.position).sqrMagnitude;

										if (d2 < d1)
										{
											target = shieldHit.point;
											isProtected = true;
										}
									}


								}
							}

							if (isProtected == false)
							playerFound.die();


				        }
                    }
                    

                    model.hitFlareLoc.transform.position = target;
                    isRayOn = true;

					if (_lr == null)
					{
						// Created on the first firing frame and reused on every later one.
						_lr = gameObject.AddComponent<LineRenderer>();

						_lr.sharedMaterial = DSAssets.Materials.particleBeamMaterial;
						_lr.SetVertexCount(10);
						_lr.SetWidth(0.3f, 0.3f);
						_lr.SetColors(colorRef, colorRef);

						_lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						_lr.receiveShadows = false;
					}

                    _lr.enabled = true;
                    _lr.SetWidth((0.3f) + Random.value * 0.3f, (0.3f) + Random.value * 0.3f);

                    // One vertex per whole unit of beam length, plus two. A 3.7 unit beam gets 2 +
                    // 3 = 5 vertices.
                    int numPos = 2 + (int)Mathf.Floor((target - rayExit.transform.position).magnitude);

                    _lr.SetVertexCount(numPos);
                    for (int i = 0; i < numPos; i++)
                    {
                        // Vertex 0 sits at the exit. Vertex i > 0 sits at fraction (i+1)/numPos
                        // along the beam, so the last vertex lands exactly on the target.
                        Vector3 pos = rayExit.transform.position + ((i > 0) ? (target- rayExit.transform.position) * ((float)(i + 1) / numPos) : Vector3.zero);
                        // Only the inner vertices are shifted in x and z by MathLib.rsplit times
                        // 0.25, so both ends stay fixed.
                        if (i > 0 && i < numPos-1)
                        {
                            pos.x += MathLib.rsplit * 0.25f;
                            pos.z += MathLib.rsplit * 0.25f;
                        }
                            _lr.SetPosition(i, pos);
                    }
            }
            else if (_activeSoundChecks.ContainsKey(interactionColor) && _activeSoundChecks[interactionColor])
            {
                MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.laser_deactivate, -1, 0.94f + Random.value * 0.12f);
                _activeSoundChecks[interactionColor] = false;
            }
        }
       
        // Also covers the case with no target player, which turns off the flares and the line.
        if (!isRayOn)
        {
            model.frontFlareParent.gameObject.SetActive(false);
            model.hitFlareParent.gameObject.SetActive(false);

            if (_lr != null)
                _lr.enabled = false;
        }
	}

	void OnDrawGizmos()
	{
		setGizmoColor(INTERACTION_COLOR.none);

		// In the editor the preview aims 2.5 units forward, or at the override object. A
		// horizontal beamer's preview is leveled to the exit's height.
		Vector3 target = transform.position + transform.forward * 2.5f;
		if (rayExit != null && beamerType == BEAMER_TYPE.horizontal)
			target.y = rayExit.transform.position.y; 

		if (directionalTargetOverride != null)
		{
			target = directionalTargetOverride.transform.position;
			if (rayExit != null && beamerType == BEAMER_TYPE.horizontal)
				target.y = rayExit.transform.position.y;
		}
			

		if (rayExit != null)
		{
            Gizmos.DrawWireSphere(rayExit.transform.position, 0.1f);
            Gizmos.DrawCube(transform.position + new Vector3(0, 0f, 0), Vector3.one * 0.5f);
			Gizmos.DrawLine(rayExit.transform.position, target);
		}

		setGizmoColor(targetColor);

		Gizmos.DrawWireSphere(target, 0.1f);
	}
}
