/*
 * Base component for scene objects that wraps a Unity transform with shorthand position, rotation,
 * scale and size accessors and handles teardown. Size is kept as an unscaled base width and
 * height. The public w and h read and write it through the current local scale, so half-sizes and
 * borders follow scaling. destruct either hands a pooled object back to the container set by
 * setParentContainer, or recursively destructs child objects, optionally frees their meshes and
 * destroys the GameObject. renderEnabled switches the renderer and collider together, so an object
 * can stay in place while being invisible and not hit by collider queries.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGBaseObject : MonoBehaviour {

	/// <summary>
	/// Pool identifier; -1 is the default before any pool assigns one.
	/// </summary>
	[HideInInspector] public short poolID = -1;
	/// <summary>
	/// Receives this object in destruct when isPooled is set, so setParentContainer must run before
	/// a pooled object is destructed.
	/// </summary>
	protected MGObjectContainer _parentContainer;

	[HideInInspector] public bool isPooled = false;

	/// <summary>
	/// Unscaled base width and height; the scaled values come from w and h below.
	/// </summary>
	protected float _w = 1f;
	protected float _h = 1f;

 	[HideInInspector] public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Nullable so code can tell whether setColor has ever been called; it holds the last color
	/// passed in.
	/// </summary>
	protected Color? _currentColor;

	#region sprite
	private MGSpriteComponent _sprite;
	public bool hasSprite { get { return (_sprite != null); } }
	/// <summary>
	/// When no sprite component exists, one is added and an error is logged, so the getter never
	/// returns null. The added component has no sprite data unless initSprite ran.
	/// </summary>
	public MGSpriteComponent sprite {
		get {
			if (_sprite == null) {
				_sprite = gameObject.AddComponent<MGSpriteComponent>();
				Debug.LogError("### accessing sprite but sprite is null: " + name);
			}
			return _sprite;
		}
	}
	/// <summary>
	/// Adds a new sprite component on each call, fills it from the atlas entry with the given name,
	/// then copies its size into w and h.
	/// </summary>
	public void initSprite(string inName) {
		_sprite = gameObject.AddComponent<MGSpriteComponent>();
		_sprite.createSpriteData( MGAtlasLoader.getSpriteNamed(inName), this );

		// Assignment goes through the w and h setters, which divide by local scale: with a sprite
		// width of 10 and localScale.x of 2, _w becomes 5 and w reads back 10.
		w = _sprite.w;
		h = _sprite.h;
	}
	#endregion

	private bool _isRenderEnabled = true; //all render enabled, if objects are moved out of view, but still within usable space, we need to disable the mesh render

	[HideInInspector] public bool clearMeshOnDestruct;
	[HideInInspector] public bool clearChildMeshesOnDestruct;


	public virtual void init() {

	}

	public virtual void secondaryInit() {
		//second pass of init, in the case we need to reference a component or function who's Awake init didn't happen yet.
	}

	public virtual void refresh() {
		if (_sprite != null) {
			_sprite.refresh();
		}
	}

	public virtual void setColor(Color inColor) {
		_currentColor = inColor;
		MGMeshUtil.setMeshColor(this, inColor, false, false);
	}

	public void setParentContainer(MGObjectContainer inParentSystem) {
		_parentContainer = inParentSystem;
	}

	/// <summary>
	/// Pooled objects return early, so neither they nor their children are destroyed. Otherwise
	/// children are destructed before this object's meshes are freed and it is destroyed.
	/// </summary>
	public virtual void destruct() {
		//pooled objects are handed back to their container instead of being destroyed
		if (isPooled) {
			_parentContainer.releaseToPool(this);
			return;
		}

		// Unity's overloaded equality reports an already destroyed component as null, so this
		// catches a second destruct call on the same object.
		if (this == null) {
			Debug.Log("## ERROR: caught double destruct on: " + this);
			return;
		}
		
		//destruct all the child objects first
		foreach (Transform child in transform) {
			MGBaseObject[] childObjs = child.GetComponents<MGBaseObject>();
			foreach (MGBaseObject childObj in childObjs) {
				childObj.destruct();
			}
		}

		if (clearMeshOnDestruct) {
			MeshFilter mFilter = gameObject.GetComponent<MeshFilter>();
			if (mFilter != null) {
				// Passing true allows destroying the mesh even when it is an asset, and the
				// immediate destroy frees it now rather than at the end of the frame.
				DestroyImmediate(mFilter.sharedMesh, true);
			}
		}
		if (clearChildMeshesOnDestruct) {
			MeshFilter [] mFilters = gameObject.GetComponentsInChildren<MeshFilter>();
			foreach (MeshFilter mFilter in mFilters) {
				if (mFilter != null) {
					DestroyImmediate(mFilter.sharedMesh, true);
				}
			}
		}

		// Unity defers Destroy until the end of the current frame, so the object stays usable for
		// the rest of this frame.
		Destroy(gameObject);
		Destroy(this);
		
	}

	/// <summary>
	/// Returns early when the value is unchanged, skipping the component lookups. Only the
	/// MeshRenderer and BoxCollider on this GameObject are switched, not those on children.
	/// </summary>
	public virtual bool renderEnabled {
		get { return _isRenderEnabled; }
		set {
			if (value == _isRenderEnabled) return;
			_isRenderEnabled = value;

			MeshRenderer r = GetComponent<MeshRenderer>();
			if (r) {
				if (value) {
					r.enabled = true;
				} else {
					r.enabled = false;
				}
			}

			BoxCollider bc = GetComponent<BoxCollider>();
			if (bc != null) {
				if (value) {
					bc.enabled = true;
				} else {
					bc.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Setters divide by the current scale, so a width set after changing sx still reads back as
	/// set; with sx at 0 the division gives an infinite or undefined base size.
	/// </summary>
	public virtual float w { get { return this._w * this.transform.localScale.x; } set { this._w = value / this.transform.localScale.x; } }
	public virtual float h { get { return this._h * this.transform.localScale.y; } set { this._h = value / this.transform.localScale.y; } }
	public virtual float w2 { get { return this.w * 0.5f; } }
	public virtual float h2 { get { return this.h * 0.5f; } }

	/// <summary>
	/// Reset local position, rotation and scale to their identity values.
	/// </summary>
	public void LPZ() { transform.localPosition = Vector3.zero; }
	public void LRI() { transform.localRotation = Quaternion.identity; }
	public void LSO() { transform.localScale = Vector3.one; }

	public virtual float baseW { get { return this._w; } }
	public virtual float baseH { get { return this._h; } }

	/// <summary>
	/// Transform positions are structs, so each setter rebuilds the full vector with only one
	/// component replaced.
	/// </summary>
	public float x { get { return transform.position.x; } set { transform.position = new Vector3(value, transform.position.y, transform.position.z); }  }
	public float y { get { return transform.position.y; } set { transform.position = new Vector3(transform.position.x, value, transform.position.z); }  }
	public float z { get { return transform.position.z; } set { transform.position = new Vector3(transform.position.x, transform.position.y, value); }  }

	public float lx { get { return transform.localPosition.x; } set { transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z); }  }
	public float ly { get { return transform.localPosition.y; } set { transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z); }  }
	public float lz { get { return transform.localPosition.z; } set { transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, value); }  }

	/// <summary>
	/// Rotation accessors work in radians, converting to and from the degrees Unity uses for Euler
	/// angles.
	/// </summary>
	public float rx { get { return MathLib.degreesToRadians(transform.rotation.eulerAngles.x); } set { transform.rotation = Quaternion.Euler(new Vector3(MathLib.radiansToDegrees(value), transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z)); }  }
	public float ry { get { return MathLib.degreesToRadians(transform.rotation.eulerAngles.y); } set { transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, MathLib.radiansToDegrees(value), transform.rotation.eulerAngles.z)); }  }
	public float rz { get { return MathLib.degreesToRadians(transform.rotation.eulerAngles.z); } set { transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, MathLib.radiansToDegrees(value))); }  }

	public float lrx { get { return MathLib.degreesToRadians(transform.localRotation.eulerAngles.x); } set { transform.localRotation = Quaternion.Euler(new Vector3(MathLib.radiansToDegrees(value), transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z)); }  }
	public float lry { get { return MathLib.degreesToRadians(transform.localRotation.eulerAngles.y); } set { transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, MathLib.radiansToDegrees(value), transform.localRotation.eulerAngles.z)); }  }
	public float lrz { get { return MathLib.degreesToRadians(transform.localRotation.eulerAngles.z); } set { transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, MathLib.radiansToDegrees(value))); }  }

	/// <summary>
	/// The getter reads only the z scale, while the setter applies the value to all three axes, so
	/// it matches what was set only when scaling is uniform.
	/// </summary>
	public virtual float s { get { return transform.localScale.z; } set { transform.localScale = Vector3.one * value; }  }
	public float sx { get { return transform.localScale.x; } set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }  }
	public float sy { get { return transform.localScale.y; } set { transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z); }  }
	public float sz { get { return transform.localScale.z; } set { transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, value); }  }

	/// <summary>
	/// Edges are the position plus or minus half the scaled size, ignoring rotation: with x at 4
	/// and w at 2, borderLeft is 3 and borderRight is 5.
	/// </summary>
	public virtual float borderLeft { get { return transform.position.x - w2; } }
	public virtual float lBorderLeft { get { return transform.localPosition.x - w2; } }

	public virtual float borderRight { get { return transform.position.x + w2; } }
	public virtual float lBorderRight { get { return transform.localPosition.x + w2; } }

	public virtual float borderTop { get { return transform.position.y + h2; } }
	public virtual float lBorderTop { get { return transform.localPosition.y + h2; } }

	public virtual float borderBottom { get { return transform.position.y - h2; } }
	public virtual float lBorderBottom { get { return transform.localPosition.y - h2; } }

	/// <summary>
	/// Unity calls this once per frame while the component is enabled; subclasses override it for
	/// per-frame behavior.
	/// </summary>
	public virtual void Update() {

	}
}
