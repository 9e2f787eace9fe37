/*
 * Base component for level objects that hands physics collisions and trigger overlaps to handlers
 * registered for the exact runtime type of the other object. It also keeps a short-lived triggered
 * flag, which Update clears a few frames after triggerObj unless triggerPermanent was called, and
 * it slides its geometry in during a room intro. Subclasses must register handlers after roomLink,
 * because roomLink replaces both handler tables. Intro motion needs setIntroTiming before
 * evalIntroPosition is driven with elapsed time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GE_BaseLevelObject : MGObjectContainer{

	[HideInInspector]
	public GE_DeathRoom parentRoom;

	public INTERACTION_COLOR interactionColor;

	/// <summary>
	/// Lookup uses GetType(), so a handler registered for a base type never fires for a subclass of
	/// it.
	/// </summary>
	protected Dictionary<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject, ContactPoint>> _collisionTypes = new Dictionary<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject, ContactPoint>>();

	protected Dictionary<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject>> _triggerTypes = new Dictionary<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject>>();

	/// <summary>
	/// While false, Update never clears _isTriggered.
	/// </summary>
	protected bool _willAutoDeTrigger = true;

	public string triggerTag = string.Empty;

	/// <summary>
	/// evalIntroPosition moves this object during the intro and does nothing while it is null;
	/// _finalGeoLocalPosition is the rest position the offset is added to.
	/// </summary>
	protected MGBaseObject _finalGeo;

	protected float _introDuration = 1f;

	protected Vector3 _introDirection = new Vector3(0, -1, 0);

	protected Vector3 _finalGeoLocalPosition;

	protected float _introDelay = 0f;

	protected float _introP = 0f;

	private float _distanceCheck = 0.75f;

	public float distanceCheck {
		get {
			return _distanceCheck;
		}
	}				
	[HideInInspector]
	public GE_Telepad lastTeleporterInContact;

	public virtual void roomLink() {

		// New tables drop every handler registered before, so registrations must come after this
		// call.
		_collisionTypes = new Dictionary<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject, ContactPoint>>();
		_triggerTypes = new Dictionary<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject>>();
		
	}

	public void setIntroTiming(float inDuration, Vector3 inMidPointVector, Vector3 roomSpan) {

		// The direction away from the room midpoint is flattened to the XY plane and then kept
		// only on its larger axis, e.g. an offset of (3, -1, 2) becomes (3, 0, 0), then (1, 0, 0)
		// once normalized.
		_introDirection = transform.position - inMidPointVector;
		_introDirection.z = 0;

		if (Mathf.Abs(_introDirection.x) > Mathf.Abs(_introDirection.y)) _introDirection.y = 0;
		else _introDirection.x = 0;

		var dist = (transform.position - inMidPointVector).magnitude;

		// This is 0 at the midpoint and 1 at half the room span's length, so farther objects start
		// later. With inDuration 2 the slide lasts 0.4 and an object at half-span waits 1.6.
		var distFactoring = dist/(roomSpan.magnitude * 0.5f);



		var dur = inDuration * 0.2f;

		_introDelay = (inDuration - dur) * distFactoring;
		_introDuration = dur;

		_introDirection = _introDirection.normalized;

		// An object exactly at the midpoint normalizes to zero, so it falls back to sliding in
		// from below.
		if (_introDirection.sqrMagnitude == 0) _introDirection.y = -1;


	}

	public virtual void evalIntroPosition(float t) {

		if (_finalGeo != null) {

			// Progress stays 0 until the delay passes and then rises linearly. It is not clamped
			// here, so values past 1 go straight to the curve.
			_introP =  (t > _introDelay && _introDuration > 0) ? (t - _introDelay) / _introDuration : 0f;

			// Geometry starts 50 units out along the direction and reaches rest when the curve
			// evaluates to 1.
			_finalGeo.transform.localPosition = _finalGeoLocalPosition + _introDirection * 50 * (1f - DSAssets.DSCurves.easeOutLong.Evaluate(_introP));

		}
	}

	public virtual void linkPlayer() {

	}

	public virtual void walkOn() {

	}

	/// <summary>
	/// Maps the interaction colour to the palette. None and any give white, and any other value
	/// falls through to black.
	/// </summary>
	public Color colorRef {
		get {
			if (DSAssets.instance != null) {
				switch (interactionColor) {
				case INTERACTION_COLOR.red: return DSColors.Red;
				case INTERACTION_COLOR.blue: return DSColors.Blue;
				case INTERACTION_COLOR.yellow: return DSColors.Yellow;
					case INTERACTION_COLOR.green: return DSColors.Green;
					case INTERACTION_COLOR.none: return Color.white;
					case INTERACTION_COLOR.any: return Color.white;
				}
			} else {
				switch (interactionColor) {
				case INTERACTION_COLOR.red: return DSColors.Red;
				case INTERACTION_COLOR.blue: return DSColors.Blue;
				case INTERACTION_COLOR.yellow: return DSColors.Yellow;
				case INTERACTION_COLOR.green: return DSColors.Green;
				case INTERACTION_COLOR.none: return Color.white;
				case INTERACTION_COLOR.any: return Color.white;
				}
			}
			return Color.black;
		}
	}

	public void materialSwap(GameObject rootSearchObj) {
		
	
		// Red objects keep their original materials.
		if (interactionColor != INTERACTION_COLOR.red) {
			MeshRenderer[] mrArray = rootSearchObj.GetComponentsInChildren<MeshRenderer>();
		
			foreach (MeshRenderer mr in mrArray) {
				
				// Reuses a recoloured material cached under the base material name plus the
				// colour. Otherwise it clones and recolours the material and caches the clone.
				if (DSAssets.instance.getDynamicMaterial(mr.sharedMaterial.name + interactionColor)) {
					mr.sharedMaterial = DSAssets.instance.getDynamicMaterial(mr.sharedMaterial.name + interactionColor);
				} else {
					Material mat = new Material(mr.sharedMaterial);
					mat.SetFloat("_RecolorFactor", 1.25f);
					mat.SetFloat("_CoolGrade", 0.00f);
					mat.SetColor("_RecolorTarget", colorRef);
					
					
					mr.sharedMaterial = mat;
					
					DSAssets.instance.addDynamicMaterial(mat.name + interactionColor, mat);
				}
				
			}
		}
		
	}

	protected bool _isTriggered;

	protected int _triggerBuffer;

	/// <summary>
	/// Update checks before it decrements, so the flag survives six Update calls and clears on the
	/// seventh. Calling this every frame keeps it set.
	/// </summary>
	public virtual void triggerObj() {
		_isTriggered = true;
		_triggerBuffer = 5;
		
	}
	
	public virtual void triggerPermanent() {
		_isTriggered = true;
		_willAutoDeTrigger = false;
	}

	public void registerCollisionType(Type inType, Action<GE_BaseLevelObject,GE_BaseLevelObject, ContactPoint> inMethod) {
		_collisionTypes.Add (inType, inMethod);
	}
	
	/// <summary>
	/// The handler runs once per contact point, so a collision with three contacts calls it three
	/// times.
	/// </summary>
	public virtual void OnCollisionEnter(Collision col) {		
		if (_collisionTypes == null) return;
		
		if (_collisionTypes.Count > 0) {
			for (int i = 0; i < col.contacts.Length; i++) {
				GE_BaseLevelObject infoObj = col.gameObject.GetComponent<GE_BaseLevelObject>();
				
				if (infoObj != null && _collisionTypes.ContainsKey(infoObj.GetType())) {	
					_collisionTypes[infoObj.GetType()](this, infoObj, col.contacts[i]);
				}
			}
		}
	}

	/// <summary>
	/// Unlike OnCollisionEnter, this calls the handler once, with only the first contact.
	/// </summary>
	public virtual void OnCollisionStay(Collision col) {
		if (_collisionTypes == null) return;
		if (_collisionTypes.Count > 0) {
			
			GE_BaseLevelObject blo = col.gameObject.GetComponent<GE_BaseLevelObject>();
			
			if (blo != null) {
				Type typeBlo = blo.GetType();
				if (_collisionTypes.ContainsKey(typeBlo)) {
					_collisionTypes[typeBlo](this, blo, col.contacts[0]);
				}
			}
		}
	}

	public void registerTriggerType(Type inType, Action<GE_BaseLevelObject,GE_BaseLevelObject> inMethod) {
		_triggerTypes.Add (inType, inMethod);
	}
	
	/// <summary>
	/// Keys are unique, so at most one entry matches the other object's type.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other) {
		
		if (_triggerTypes != null) {
			
			foreach (KeyValuePair<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject>> kvp in _triggerTypes) {
				
				GE_BaseLevelObject blo = other.gameObject.GetComponent<GE_BaseLevelObject>();
					
				if (blo != null && kvp.Key == blo.GetType() ) {
					kvp.Value(this, blo);
				}
			}
		}
	}
	
	public virtual void OnTriggerStay(Collider other) {

		if (_triggerTypes != null) {
			
			foreach (KeyValuePair<Type, Action<GE_BaseLevelObject,GE_BaseLevelObject>> kvp in _triggerTypes) {
				
				GE_BaseLevelObject blo = other.gameObject.GetComponent<GE_BaseLevelObject>();
				
				if (blo != null && kvp.Key == blo.GetType() ) {
					kvp.Value(this, blo);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Passing none means no override, so drawErrorGizmo draws in the object's own colour.
	/// </summary>
	protected void setGizmoColor(INTERACTION_COLOR overrideIC = INTERACTION_COLOR.none) {
		
		INTERACTION_COLOR currIC = interactionColor;
		
		if (overrideIC != INTERACTION_COLOR.none) currIC = overrideIC;
		
		switch (currIC) {
		case INTERACTION_COLOR.red: Gizmos.color = Color.red; break;
		case INTERACTION_COLOR.blue: Gizmos.color = Color.blue + Color.white * 0.2f; break;
		case INTERACTION_COLOR.yellow: Gizmos.color = Color.yellow; break;
		case INTERACTION_COLOR.green: Gizmos.color = Color.green; break;
		default: Gizmos.color = Color.white; break;
		}
	}
	
	
	public void drawErrorGizmo() {
		
		setGizmoColor(INTERACTION_COLOR.none);
		
		// A small cube with a taller bar above it forms an exclamation-mark marker.
		Gizmos.DrawCube(transform.position + new Vector3(0, 0.75f, 0 ), Vector3.one * 0.2f);
		Gizmos.DrawCube(transform.position + new Vector3(0, 1.5f, 0), new Vector3(0.2f, 0.8f, 0.2f));
	}

	public override void Update ()
	{
		base.Update ();
		
		// The buffer goes negative one frame after it reaches 0, and the flag clears then.
		if (_triggerBuffer < 0 && _willAutoDeTrigger == true) _isTriggered = false;
		
		_triggerBuffer--;
		
	}

}
