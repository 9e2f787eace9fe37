/*
 * Base system that owns a UI camera, a set of lazily created UI screens and a set of child
 * subsystems, and routes input from Unity's touch or mouse APIs down to them. init finds the
 * camera on the MGUI layer. Screens and subsystems are keyed by their type, so each type exists at
 * most once per system. handleUserInput turns raw input into down, move, up, pinch and wheel
 * calls, which pass to the current screen and then to every subsystem, recursing through the tree.
 * Switching screens closes the current screen first and opens the pending one only when the close
 * event fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MGCoreSystem : MGObjectContainer {
	// ### prop
    protected MGCoreSystem					_parentSystem;
    protected MGUIScreenBase				_currentScreen;
    protected MGUIScreenBase				_pendingScreen;
    private List<Touch>                     _touches;
    protected Vector3                       _lastInputPosition;
    protected Vector3                       _inputPositionDiff;
    /// <summary>
    /// Minimum drag distance; handleMoved compares its square against _dragAmount.
    /// </summary>
    protected float                         _dragThreshhold;
    /// <summary>
    /// Sum of squared move vectors since the last handleDown.
    /// </summary>
    protected float                         _dragAmount;
    protected Camera                        _uiCamera;
    protected Transform                     _uiCameraTramsform;
    /// <summary>
    /// One screen per screen type, created on first open and kept inactive until shown.
    /// </summary>
    protected Dictionary<Type, MGUIScreenBase>  _uiScreens    = new Dictionary<Type, MGUIScreenBase>();
   	private   Dictionary<Type, MGCoreSystem>	_subSystems    = new Dictionary<Type, MGCoreSystem>();
	
	public override void init() {
		base.init();
		_dragThreshhold = 1f;
		if (this._uiCamera == null) {
			// Looks first in this object's children, then falls back to the nearest camera up the
			// parent hierarchy; the first camera found on the MGUI layer becomes the UI camera.
			Camera[]		cams = base.gameObject.GetComponentsInChildren<Camera>();	// bit shit for sub-systes - should use a method in constructor via an interface..
			if (cams.Length < 1) {
				cams = new Camera[1];
				cams[0] = MGTools.findComponentInParentHeirarchy<Camera>( base.gameObject );
			}
			for (int camIndex =0; camIndex<cams.Length; camIndex++) {
				Camera cam = cams[camIndex];
				if (cam != null) {
					if (cam.gameObject.layer == LayerMask.NameToLayer("MGUI")) {
						this._uiCamera			= cam;
						this._uiCameraTramsform	= cam.transform;
						break;
					} else if (cams.Length == 1 && base.gameObject.layer == LayerMask.NameToLayer("MGUI")) { // Debugging
						Debug.LogWarning("found camera but not on MGUI layer");
					}
				}
			}
		}
	}
	
	// ### prop
	public Camera uiCam {
		get { return this._uiCamera; }
	}
	
	public Transform uiCamTransform {
		get {
			return this._uiCameraTramsform;
		}
	}

	// #### init
	public virtual void reset () { }

	public MGUIScreenBase getCurrentScreen () {
		return this._currentScreen;
	}

	protected virtual MGUIScreenBase addUIScreen<T>() where T : MGUIScreenBase {
		return addUIScreen(typeof(T));
	}

	protected virtual MGUIScreenBase addUIScreen(Type inScreenClass) {
		if (this._subSystems.ContainsKey(inScreenClass)) {
			Debug.LogError("MGCoreSystem > addSubSystem > already has subsystem for key: "+inScreenClass);
			return null;
		}
		// #####

		GameObject screenGO             = new GameObject("UI SCREEN "+inScreenClass.ToString());
		// Camera, parent system and MGUI layer are set before init so that init can use them;
		// parenting and hiding happen only afterwards.
		MGUIScreenBase screen	        = screenGO.AddComponent(inScreenClass) as MGUIScreenBase;
		screen.setCamera(this._uiCamera);
		screen.setParentSystem(this);
		screen.gameObject.layer = LayerMask.NameToLayer("MGUI");			// VITAL!!
		screen.init();
		screen.transform.parent = this.transform;
		screen.transform.position = this.transform.position;
		this._uiScreens.Add(inScreenClass, screen);
		// Starts inactive; openPendingScreen activates it once it becomes current.
		screen.gameObject.SetActive(false);
		return screen;
	}

	// ### typing
	// if passing in a prefab then instantiate the prefab before trying to get the <T> componeent
    protected T addSubSystem<T>(Transform inPrefab = null) where T : MGCoreSystem {
		// A second subsystem of the same type is refused with an error, and null is returned.
		if (this._subSystems.ContainsKey(typeof(T))) {
			Debug.LogError("MGCoreSystem > addSubSystem > already has subsystem for key: "+typeof(T));
			return null;
		}
		// #####
// making tools work w/ prefabs for sub-systems..
 
		T subSystem;
		if (inPrefab!=null) {
			// On the prefab path, the T component is taken from the new instance at the origin
			// instead of being added.
			Transform XF = Instantiate(inPrefab, Vector3.zero, Quaternion.identity) as Transform;
			subSystem = XF.gameObject.GetComponent<T>();	// dumb, need better handling here..
		} else {
			GameObject subSystemGO		= new GameObject(typeof(T).ToString());
			subSystem					= subSystemGO.AddComponent<T>();
		}
		subSystem.setParentSystem(this);
		subSystem.init();
		// worldPositionStays false keeps the subsystem's local transform relative to this system,
		// not its world position.
		subSystem.transform.SetParent(this.transform, false);
		this._subSystems.Add(typeof(T), subSystem);
		return subSystem;
	}

	protected void removeSubSystem (MGCoreSystem inSubSystem) {
		// Lookup uses the runtime type, which matches addSubSystem's typeof(T) key only when the
		// instance's type is exactly T.
		if (this._subSystems.ContainsKey(inSubSystem.GetType())) {
			inSubSystem.destruct();
			this._subSystems.Remove(inSubSystem.GetType());
		} else {
			Debug.LogError("### removeSubSystem() > _subSystems does not contain: "+inSubSystem.GetType());
		}
	}

	public void setParentSystem (MGCoreSystem inParentSystem) {
		this._parentSystem = inParentSystem;
	}

	// Screen Management ------------------------------
	public virtual void openUIScreen<T>(string customInputVal="") where T : MGUIScreenBase {
		if (!this._uiScreens.ContainsKey(typeof(T))) {
			this.addUIScreen<T>();
		}
		openUIScreen(typeof(T), customInputVal);
	}

	public virtual void openUIScreen(Type inScreenClass, string inCustomInputVal = "") {
		if (!this._uiScreens.ContainsKey(inScreenClass)) {
			this.addUIScreen(inScreenClass);
		}
		MGUIScreenBase inScreen = this._uiScreens[inScreenClass];
		if (inScreen == null) {
			Debug.LogError("### navigating to null screen > inScreenClass: "+inScreenClass);
			return;
		}
		
		// #####
		
		if (this._currentScreen == inScreen) {
			if (!this._currentScreen.isOpen) {
				this._currentScreen.openScreen();
			}
			return;
		}
		this._pendingScreen = inScreen;
		this._pendingScreen.customInputVal = inCustomInputVal;
		// With a screen showing, the switch waits: screenClosed subscribes to the static close
		// event and opens the pending screen once the close completes. With no current screen, the
		// pending one opens at once.
		if (this._currentScreen != null) {
			MGUIScreenBase.OnScreenClosed += screenClosed;
			this._currentScreen.closeScreen();
		} else {
			openPendingScreen();
		}
	}

	/// Raycasting:
	protected Vector2 worldSpace2DFromTouchPosition (Vector2 inPosition) {
		// Moves the origin to the screen centre and flips y: on a 1920x1080 screen, (960,540)
		// becomes (0,0) and (0,0) becomes (-960,540).
		return new Vector2(inPosition.x-Screen.width/2f, Screen.height/2f-inPosition.y);
	}

	// ---------

    public bool handleUserInput() { // PUBLIC
		bool handled = false;
		if (Application.isMobilePlatform) {
			// Reset each frame, so a frame without a single-finger move reports no difference.
			_inputPositionDiff.x = 0; _inputPositionDiff.y = 0;
			if (Input.touchCount > 0) {
				bool pinchHandled = false;	// both fingers of a pinch may move in one frame: one pinch step a frame
                for (int i = 0; i < Input.touchCount; i++) {			// fetch new touch objects for checks done here..
                    Touch t = Input.touches[i];
					if (t.phase == TouchPhase.Began) {
						_lastInputPosition.x = t.position.x; _lastInputPosition.y = t.position.y;
						// Every handler is called even when an earlier one already handled the
						// input; the flag can only be raised, never cleared.
						handled = handleDown(t.fingerId, t.position) ? true : handled;
					}
					float fingMultiplier = 1f;	// used for handling single fingered pinches, times pinches by the angle between fingers
					if (Input.touchCount == 2 && t.phase == TouchPhase.Moved && !pinchHandled) {
						pinchHandled = true;
						Touch t1 = Input.GetTouch(0);
						Touch t2 = Input.GetTouch(1);
						Vector2 centroid = t1.position + (t2.position - t1.position) * 0.5f;		// centroid - notice rank attached to next point
						float touchSqrMag = Vector2.SqrMagnitude(t1.position - t2.position);
						float prevMag = Vector2.SqrMagnitude((t1.position + t1.deltaPosition) - (t2.position + t2.deltaPosition));
						// Sums both fingers' movement and scales it by Screen.width/1024, so on a
						// 2048-wide screen a 10 plus 10 pixel move gives 40.
						float pinchDeltaMag = (t1.deltaPosition.magnitude + t2.deltaPosition.magnitude) * (Screen.width/1024f);
						float angle = Vector2.Dot(t1.deltaPosition, t2.deltaPosition);
						if (angle > 0f) {
							fingMultiplier = 1f - (angle / 1f);
						}
fingMultiplier = 1f;
						if (prevMag > touchSqrMag) {
							handled = handlePinchOpen(pinchDeltaMag, fingMultiplier, centroid) ? true : handled;
						} else {
							handled = handlePinchClose(pinchDeltaMag, fingMultiplier, centroid) ? true : handled;
						}
					}
					if (t.phase == TouchPhase.Moved) {
 						// Only a single finger updates the stored position and difference; with
 						// more fingers they stay as reset above.
 						if (Input.touchCount == 1) {
							_inputPositionDiff.x = t.deltaPosition.x; _inputPositionDiff.y = t.deltaPosition.y;
							_lastInputPosition.x = t.position.x; _lastInputPosition.y = t.position.y;
						}
						float stickyness = 1f;
						// Scales the move to a 1024-wide reference, so 10 pixels on a 2048-wide
						// screen arrive as 5; each finger's move is passed on, including during a
						// pinch.
						handled = handleMoved(t.deltaPosition*(1024f/Screen.width)*stickyness, t.fingerId, t.position) ? true : handled;
					}
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
						handled = handleUp(t.fingerId, t.position) ? true : handled;
					}
				}
			}
			return handled;
		} else {
			// Mouse button 0 acts as finger 0; down, held and up are mutually exclusive in a
			// frame, checked in that order.
			if (Input.GetMouseButtonDown(0)) {
				handled = handleDown(0, Input.mousePosition) ? true : handled;
			} else if (Input.GetMouseButton(0)) {
				// _inputPositionDiff here still holds the previous frame's movement, since it is
				// recomputed only after the handlers run.
				handled = handleMoved(_inputPositionDiff, 0, Input.mousePosition) ? true : handled;
			} else if (Input.GetMouseButtonUp(0)) {
				handled = handleUp(0, Input.mousePosition) ? true : handled;
			}

			if (Input.GetAxis("Mouse ScrollWheel") != 0) {
				handled = handleMouseWheel(Input.GetAxis("Mouse ScrollWheel"), Input.mousePosition) ? true : handled;
			}
			// Recorded after dispatch, so the next frame's handleMoved receives this frame's mouse
			// movement.
			_inputPositionDiff = Input.mousePosition - _lastInputPosition;
			_lastInputPosition = Input.mousePosition;
			return handled;
		}
    }

    public virtual bool handleDown(int tID, Vector3 tPosition) { 
		bool handled = false;
       	// A new press clears the accumulated drag, so each press must pass the threshold again.
       	_dragAmount = 0; // reset downward
		if (this._currentScreen != null) {
       		handled = this._currentScreen.handleDown(tID, tPosition);
		}
        foreach (KeyValuePair<Type, MGCoreSystem> pair in this._subSystems) {
			MGCoreSystem subSys = pair.Value;
            handled = subSys.handleDown(tID, tPosition) ? true : handled;
		}
		return handled;
    }
 
    public virtual bool handleMoved(Vector3 tVec, int tID, Vector3 tPosition) { 
        _dragAmount += tVec.sqrMagnitude;       // – rack up amulative down amount
		// With a threshold of 1, two moves of length 0.5 add 0.25 each and are still ignored;
		// moves pass once the summed squares reach 1.
		if (_dragAmount < (_dragThreshhold* _dragThreshhold)) {		// - ignore view changes until we have dragged the threshhold to begin a drag..
        	return false; 
		}
		if (this._currentScreen != null) {
       		// Return values from the screen and subsystems are discarded here.
       		this._currentScreen.handleMoved(tVec, tID, tPosition);
		}
        foreach (KeyValuePair<Type, MGCoreSystem> pair in this._subSystems) {
			MGCoreSystem subSys = pair.Value;
            subSys.handleMoved(tVec, tID, tPosition);
		}
		return false;
    }
 
    public virtual bool handleUp(int tID, Vector3 tPosition) {
		bool handled = false;
		if (this._currentScreen != null) {
       		handled = this._currentScreen.handleUp(tID, tPosition);
		}
        foreach (KeyValuePair<Type, MGCoreSystem> pair in this._subSystems) {
			MGCoreSystem subSys = pair.Value;
            handled = subSys.handleUp(tID, tPosition) ? true : handled;
		}
		return handled;
    }

	public virtual bool handlePinchClose(float mag, float ratio, Vector3 centroid) {
		bool handled = false;
		if (this._currentScreen != null) {
       		handled = this._currentScreen.handlePinchClose(mag, ratio, centroid);
		}

        foreach (KeyValuePair<Type, MGCoreSystem> pair in this._subSystems) {
			MGCoreSystem subSys = pair.Value;
            // The subsystem call sits left of ||, so it runs even after the screen has handled the
            // pinch.
            handled = subSys.handlePinchClose(mag, ratio, centroid) || handled;
		}
		return handled;
    }

    public virtual bool handlePinchOpen(float mag, float ratio, Vector3 centroid) {
		bool handled = false;
		if (this._currentScreen != null) {
       		handled = this._currentScreen.handlePinchOpen(mag, ratio, centroid);
		}

        foreach (KeyValuePair<Type, MGCoreSystem> pair in this._subSystems) {
			MGCoreSystem subSys = pair.Value;
            handled = subSys.handlePinchOpen(mag, ratio, centroid) || handled;
		}
		return handled;
    }

    public virtual bool handleMouseWheel(float wDelta, Vector3 mousePosition) {
 		bool handled = false;
         if (this._currentScreen != null) {
        	float zoomFact = 1f;
			zoomFact = 10;		// hack! - mobile/desktop need to be splittin'!! - stick a simple setting in the zoom control or something..
			// Only the current screen receives wheel input, multiplied by 10; subsystems are not
			// called.
			handled = this._currentScreen.handleMouseWheel(wDelta*zoomFact, mousePosition);
		}
		return handled;
    }

	private void screenClosed () {
		// Unsubscribes first, so this handler runs once per screen switch.
		MGUIScreenBase.OnScreenClosed -= screenClosed;
		if (this._pendingScreen != null) {
			openPendingScreen();
		}
	}

	private void openPendingScreen () {
		// This system's UI camera is switched off, and the new screen's own camera is switched on
		// only after reset and openScreen.
		this._uiCamera.gameObject.SetActive(false);
		this._currentScreen=_pendingScreen;
		this._currentScreen.gameObject.SetActive(true);
		this._currentScreen.reset();
		this._currentScreen.openScreen();
		this._currentScreen.screenCamera.gameObject.SetActive(true);	// only turn the camera on when it's active - this is used for hiding entire systems..
		// Cleared so that a later close event does not open it again.
		this._pendingScreen = null;
	}

    public override void Update() { 
        base.Update();
    }
}
