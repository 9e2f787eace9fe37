/*
 * Builds a hologram cube from a prefab and animates its side pieces. roomLink picks a color layer
 * and tint from interactionColor, removes this object's own mesh, spawns the holoCube prefab as a
 * child, and records each side piece with its rest rotation in two parallel lists.
 * evalIntroPosition flies the sides in from far out along their facing and fades their color in.
 * Update then wobbles each side around its stored rotation, makes upward-facing sides glow, and
 * takes over their positions once the intro passes 0.95.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_HoloCube : GE_BaseLevelObject {
	/// <summary>
	/// _sides and _rotations are parallel lists: index i of _rotations holds the rest localRotation
	/// of side i, captured in roomLink.
	/// </summary>
	private List<MGBaseObject> _sides = new List<MGBaseObject>();
	private List<Quaternion> _rotations = new List<Quaternion>();

	private Color _holoColor;
	private float _topGlowTimer;
	public bool hiddenDuringIntro;
	public bool drawGizmo = true;
	public Vector3 bcSize = new Vector3(0.9f, 1.0f, 0.9f);
	public bool autoAssignLayer = true;

	public override void roomLink() {
		// sides + hub
		base.roomLink();
		_holoColor = colorRef;

		// Color Stuff
		if(autoAssignLayer) {
			// The tint is applied per channel, because Unity multiplies colors component by
			// component. For a channel of 1.0 and 0.5, blue gives 0.93 and 0.3825, and yellow
			// gives 0.65 and 0.225. Green averages c and c², so 0.5 becomes 0.375. Red keeps
			// colorRef unchanged.
			switch(interactionColor) {
			case INTERACTION_COLOR.red:
				MGTools.recursiveLayerChange(transform, "redOnly");
				break;
			case INTERACTION_COLOR.blue:
				MGTools.recursiveLayerChange(transform, "blueOnly");
				_holoColor = _holoColor*0.6f + colorRef*colorRef*0.33f;
				break;
			case INTERACTION_COLOR.yellow:
				MGTools.recursiveLayerChange(transform, "yellowOnly");
				_holoColor = _holoColor*0.25f + colorRef*colorRef*0.40f;
				break;
			case INTERACTION_COLOR.green:
				MGTools.recursiveLayerChange(transform, "greenOnly");
				_holoColor = colorRef + (colorRef*colorRef - colorRef)*0.50f;
				break;
			}
		}

		clearChildMeshesOnDestruct = true;

		MeshFilter my_mf = GetComponent<MeshFilter>();
		if(my_mf!=null) { DestroyImmediate(my_mf); }
		MeshRenderer my_mr = GetComponent<MeshRenderer>();
		if(my_mr!=null) { DestroyImmediate(my_mr); }

		_finalGeo = GE_Engine.instance.createObj( DSAssets.LevelObjectPrefabs.holoCube );
		_finalGeo.transform.parent = this.transform;
		_finalGeo.LPZ();
		_finalGeo.transform.rotation = this.transform.rotation;

		// Alright, spawn the sides.
		MGBaseObject[] found = _finalGeo.gameObject.GetComponentsInChildren<MGBaseObject>();
		// Every MGBaseObject under the spawned prefab counts as a side, except this object and the
		// prefab root. Each side starts at half the tint.
		foreach(MGBaseObject t in found) {
			if(t!=this && t!=_finalGeo) {
				MGMeshUtil.setMeshColor( t, _holoColor*0.5f, false, false );
				_sides.Add(t);
				_rotations.Add(t.transform.localRotation);
			}
		}

		BoxCollider bc = GetComponent<BoxCollider>();
		if(bc!=null) {
			bc.size = bcSize;									// bounds of intro animation/bumping
		}
	}

	// Intros

	public override void evalIntroPosition(float t) {
		if(_finalGeo!=null) {
			// The intro fraction is the time past _introDelay over _introDuration, clamped to
			// 0..1. For example, with a delay of 1, a duration of 2 and t = 2, it is 0.5. A
			// duration of zero keeps it at 0.
			_introP = Mathf.Clamp( (t>_introDelay && _introDuration>0.0f) ? (t-_introDelay)/(_introDuration) : 0.0f, 0.0f, 1.0f );
			foreach(MGBaseObject side in _sides) {
				// Each side sits along its own local forward, 50 × (1 − curve(p)) − 0.01 away from
				// the center. When the curve reaches 1, that leaves a 0.01 inward offset.
				side.transform.localPosition = side.transform.localRotation * Vector3.forward * (50.0f*(1.0f-DSAssets.DSCurves.easeOutLong.Evaluate(_introP)) - 0.01f);
				MGMeshUtil.setMeshColor( side, _holoColor*_introP*0.5f, false, false );
			}
		}
	}

	// Update
	public override void Update() {
		base.Update();

		// _introP is forced to 1 further down once it reaches 0.95, so the cube stays visible
		// after the intro.
		if(hiddenDuringIntro) {
			if(_introP < 0.95f) {
				_finalGeo.gameObject.SetActive(false);
			} else {
				_finalGeo.gameObject.SetActive(true);
			}
		}

		_topGlowTimer += MGTime.deltaTime;
		int ind = 0;
		foreach(MGBaseObject side in _sides) {
			// Each later side runs its clock 5% faster, so side 2 uses timer × 1.1 and the sides
			// drift out of phase.
			float timeU = _topGlowTimer*(1.0f+ind*0.05f);
			// A forward.y above 0.8 means the side faces within about 37° of world up. Its glow
			// ramps from 0 to full as timeU goes from 1 to 2, with a random 1.2–1.5 flicker.
			if(side.transform.forward.y > 0.8) {
				float modTimeU = Mathf.Clamp( timeU-1.0f, 0.0f, 1.0f );
				MGMeshUtil.setMeshColor(side, _holoColor * (1.2f+Random.value*0.3f) * modTimeU, false, false);
			}
			side.transform.localScale = Vector3.one * (0.95f + Mathf.Sin( (timeU*0.25f + x*0.4f)*3.0f )*0.02f * (Random.value*0.25f+0.75f));
			// The rotation is reset to the stored rest rotation before the yaw wobble is applied,
			// so Rotate never builds up across frames.
			side.transform.localRotation = _rotations[ind];
			side.transform.Rotate( new Vector3(0.0f,Mathf.Sin(timeU + x*0.25f)*2.25f,0.0f));
			// Past 0.95, this replaces the position set by evalIntroPosition with a small drift.
			// That drift is at most 0.0125 on each axis, plus 0.01 along the side's forward.
			if(_introP >= 0.95f) {
				_introP = 1.0f;
				side.transform.localPosition = new Vector3(
					Mathf.Sin( (timeU*1.33f + x*0.25f) )*0.05f,
					Mathf.Sin( (timeU*1.2f + y*0.25f) )*0.05f,
					Mathf.Sin( (timeU*1.1f + z*0.25f) )*0.05f
				)*0.25f;
				side.transform.localPosition += side.transform.localRotation * Vector3.forward * Mathf.Sin( timeU*1.33f + ((x + (y+100) + (z+1000))*0.25f) )*0.01f;
			}
			ind++;
		}
	}

	void OnDrawGizmos() {
		setGizmoColor(INTERACTION_COLOR.none);
		if(drawGizmo) {
			Gizmos.DrawWireCube( transform.position, Vector3.one );
			Gizmos.DrawWireCube( transform.position, Vector3.one*0.95f );
		}
	}

}
