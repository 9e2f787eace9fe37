/*
 * Container that creates, parents and tracks MGBaseObject children and keeps object pools keyed by
 * short IDs. Objects from the create methods pass through setupObjBasics, which links them, copies
 * this layer, parents them and runs init, then queues them so the next Update calls secondaryInit.
 * Each pool holds an available list and an active list: poolObject fills the available list,
 * getAvailablePooledObject moves an object to active and shows it, and releaseToPool moves it back
 * and hides it. destruct clears the pools, then destructs the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MGObjectContainer : MGBaseObject { 

    private List<MGBaseObject>      _newObjects                 = new List<MGBaseObject>();     // new objects added into the environment - removed when initialized 
    
	/// <summary>
	/// poolObject creates the available and active lists together, so a key present in one
	/// dictionary is present in the other.
	/// </summary>
	private Dictionary<short, List<MGBaseObject>>   _pooledObjectsAvailable     = new Dictionary<short, List<MGBaseObject>>();
    private Dictionary<short, List<MGBaseObject>>   _pooledObjectsActive        = new Dictionary<short, List<MGBaseObject>>();
   
    public MGObjectContainer() {

    }
 
	// #### prop
    public List<MGBaseObject> newObjects {
        get {
            return this._newObjects;
        }
    }
    

	// #### init
    public virtual void linkParent(MGBaseObject obj) {
  		obj.setParentContainer(this);
    }

	public override void destruct() {
		destructObjects();
		base.destruct();
	}

	public virtual void destructObjects() {
		// Pool bookkeeping is dropped before the children are destructed.
		this._pooledObjectsAvailable.Clear();
		this._pooledObjectsActive.Clear();

		// #### 
       	foreach (Transform child in this.transform) {
			// GetComponentsInChildren without includeInactive skips inactive objects, so hidden
			// objects such as available pooled ones are not destructed here.
			MGBaseObject[] items = child.GetComponentsInChildren <MGBaseObject>();
			for (int n =0; n<items.Length; n++){
				items[n].destruct();
			}
		}
	}

    
    // #### maintenance

	public int numAvailableInPool (short poolID) {
		// An unknown pool ID counts as 0 available.
		return this._pooledObjectsAvailable.ContainsKey(poolID) ? this._pooledObjectsAvailable[poolID].Count : 0;
	}

    public void poolObject (MGBaseObject obj, short poolID) {
        // An object can belong to one pool only; a second call is refused with an error.
        if (obj.isPooled) {
            Debug.LogError("### poolObject() > obj is already pooled");
            return;
        }
		
        if (!this._pooledObjectsAvailable.ContainsKey(poolID)) {
            this._pooledObjectsAvailable.Add(poolID, new List<MGBaseObject>());
            this._pooledObjectsActive.Add(poolID, new List<MGBaseObject>());
        }
        if (!this._pooledObjectsAvailable[poolID].Contains(obj)) {
			obj.isPooled = true;
			obj.poolID = poolID;
			// Pooled objects start hidden until getAvailablePooledObject hands them out.
			obj.gameObject.SetActive(false);
            this._pooledObjectsAvailable[poolID].Add(obj);
        }
    }

    public void releaseToPool (MGBaseObject obj) {
		// Objects not currently active in their pool are ignored without a message, so releasing
		// twice has no further effect.
		if (this._pooledObjectsActive.ContainsKey(obj.poolID)) {
			if (this._pooledObjectsActive[obj.poolID].Contains(obj)) {
				this._pooledObjectsActive[obj.poolID].Remove(obj);
				this._pooledObjectsAvailable[obj.poolID].Add(obj);
				obj.gameObject.SetActive(false);
			}
		}
    }
    
    public T getAvailablePooledObject<T>(short poolID) where T : MGBaseObject {
        if (this._pooledObjectsAvailable.ContainsKey(poolID) && this._pooledObjectsAvailable[poolID].Count > 0) {
            // Hands out the first available object and moves it to the active list; refresh runs
            // after it is activated.
            T obj = this._pooledObjectsAvailable[poolID][0] as T;
			this._pooledObjectsAvailable[obj.poolID].Remove(obj);
			this._pooledObjectsActive[obj.poolID].Add(obj);
			obj.gameObject.SetActive(true);
			obj.refresh();
            return obj;
        }
        // An empty or unknown pool returns null, which callers must check for.
        Debug.Log("### getAvailablePooledObject() > no objects available for pool: "+poolID+" (T: "+typeof(T)+")");
        return null;
    }
	
    // #### spawning

	public virtual MGTextField createText(string inString, float fontSize=12, MGTextField.hAlign inHAlignment = MGTextField.hAlign.center, MGTextField.vAlign inVAlignment= MGTextField.vAlign.center, Color? inColor = null, TMPro.TMP_FontAsset inFont = null, float fieldWidthLimit = 0f) {
		// Passing String.Empty makes createObj name the object after its type; that name is
		// replaced below.
		MGTextField text		= this.createObj<MGTextField>(String.Empty);
		text.build(inString, inHAlignment, inVAlignment, fontSize, inFont, inColor, fieldWidthLimit);
		// Uses at most the first 16 characters of the text, e.g. "Hello" gives "TF_Hello".
		text.name = "TF_"+inString.Substring(0, inString.Length >= 16 ? 16 : inString.Length);
		return text;
	}

	public virtual MGBaseObject createSprite(string inName) {
		GameObject GO						= new GameObject(inName);
		MGBaseObject obj					= GO.AddComponent<MGBaseObject>();
		obj.initSprite(inName);
		setupObjBasics(obj);
		return obj;
	}

	public virtual T createSprite<T>(string inName) where T : MGBaseObject {
		GameObject GO						= new GameObject(inName);
		T obj								= GO.AddComponent<T>();
		obj.initSprite(inName);
		setupObjBasics(obj);
		return obj;
	}

    public virtual T createObj<T>(string inName = "") where T : MGBaseObject {
 		// An empty name becomes the lower-cased type name, e.g. MGTextField becomes "mgtextfield".
 		if (inName == string.Empty) {
			inName = typeof(T).ToString().ToLower();
		}
        GameObject GO           = new GameObject(inName);
        T obj                   = GO.AddComponent<T>();
        if (obj == null) {
            Debug.LogError("MGCoreSystem > createObj > creation failed - could not cast requested type as MGBaseObject ("+inName+")");              // prob wont need this allover the place..
            return null;
        }
        setupObjBasics(obj);
        return obj;
    }

    public virtual MGBaseObject createObj(Transform prefab) { // takes prefab! - ### need better solution than always grabbing this component as having to modify hence missing on prefabs is gonna be a PITA on team projects..
        Transform prefabXF      = (Transform) UnityEngine.Object.Instantiate(prefab, new Vector3(0,0,0), Quaternion.identity);
        GameObject GO           = prefabXF.gameObject;
		// Uses the prefab's existing MGBaseObject, or adds a plain one if there is none.
		MGBaseObject obj        = GO.GetComponent<MGBaseObject>();
        if (obj == null) {
            obj                 = GO.AddComponent<MGBaseObject>();
        }
		
		// ### copying GO name
		obj.name = prefab.name;
		// ### detecting rendering details if available
		MeshRenderer renderer = obj.GetComponent<MeshRenderer>();
		if (renderer != null) {
			// w and h come from the renderer's world-space bounds, so they include the instance's
			// scale.
			obj.w = renderer.bounds.size.x;
			obj.h = renderer.bounds.size.y;
		}

        setupObjBasics(obj);
        return obj;
    }

    public virtual MGBaseObject createObj(string objName) { // dynamic GO! = no prefab, but name becomes the name of the object!!!
        GameObject GO           = new GameObject(objName);

        MGBaseObject obj        = GO.AddComponent<MGBaseObject>();

		obj.name = GO.name;

        setupObjBasics(obj);
        return obj;
    }

    public virtual T createObj<T>(Transform prefab, Vector3? spawnPosition = null) where T : MGBaseObject {
        Transform prefabXF      = (Transform) UnityEngine.Object.Instantiate(prefab, new Vector3(0,0,0), Quaternion.identity);
        GameObject GO           = prefabXF.gameObject;
        T obj                   = GO.GetComponent<T>();
		if (obj == null) {
			Debug.LogError("MGCoreSystem > createObj > creation failed - could not get specified component on new instance > prefab.name: "+prefab.name);
			return null;
		}
        setupObjBasics(obj);
		obj.name = prefab.name;
        // Set after setupObjBasics has parented the object, so this is a world position,
        // defaulting to the origin.
        obj.transform.position = spawnPosition.HasValue ? spawnPosition.Value : Vector3.zero;
		// We need the renderer bounds to measure this thing and make the correct prefab position offset call:
		MeshRenderer renderer = obj.GetComponent<MeshRenderer>();
		if (renderer != null) {
			obj.w = renderer.bounds.size.x;
			obj.h = renderer.bounds.size.y;
		}
        return obj; 
    }

	// #### typing
    private void setupObjBasics (MGBaseObject obj) {
		this.linkParent(obj);
		// Layer and parent are set before init so that init sees the object already in place;
		// secondaryInit follows on the next Update.
		obj.gameObject.layer = this.gameObject.layer;
        obj.transform.parent=transform;
        obj.init();
        this._newObjects.Add(obj);
    }

    /// #### TYPING
    public virtual MGBaseObject loadPrefab(string prefabName) { // loads prefab at Resources.Load(prefabName) from Resources folder root, adds as MGBaseObject
		return this.loadPrefab<MGBaseObject>(prefabName);
    }

	// #### TYPING
    public virtual T loadPrefab<T>(string prefabName) where T : MGBaseObject { // loads prefab at Resources.Load(prefabName) from Resources folder root, adds as MGBaseObject
        // Unlike the create methods, the loaded object keeps its prefab layer, runs init before
        // being linked and parented, and is not queued for secondaryInit.
        T obj               = Instantiate( Resources.Load(prefabName, typeof(T)) ) as T;
		obj.init();
		this.linkParent(obj);
       	obj.transform.parent=transform;
        return obj;
    }
	
    // #### maintenance
    
	public override void Update () {
        base.Update();

		// pass new objects through secondary init
		for (int n = 0; n < this._newObjects.Count; n++) {
			MGBaseObject obj = this._newObjects[n];
			obj.secondaryInit();
		}
		this._newObjects.Clear();
	}
}
