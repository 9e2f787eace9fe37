/*
 * Base class for UI screens that runs an open, closing and closed lifecycle, keeps a queue of
 * timed sections, converts between pixel and UI coordinates and routes touches to registered
 * interactions. Objects linked to the screen get decreasing z values. Touch handling raycasts the
 * UI layers, sorts hits by z and looks each collider's name up in _interactions, so interactions
 * are registered through setObjectInteraction after init. handleDown captures an interaction,
 * handleMoved reports move and outside phases for the same touch ID, and handleUp releases it,
 * calling the interaction's method for each phase it subscribes to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MGUIScreenBase : MGCoreSystem
{
	/// <summary>
	/// Starts with an empty handler so raising it with no subscribers does not throw.
	/// </summary>
	public static event Action OnScreenClosed = delegate
	{
	};

	public void ResetZStack(float resetVal = -1f)
	{
		this._zStack = resetVal;
	}

	public override void init()
	{
		// init must run before any interaction call, since it creates the _interactions dictionary
		// they use.
		base.init();
		this.reBuildBaseObj();
		this._interactions = new Dictionary<string, MGUIInteraction>();
	}

	public bool isOpen
	{
		get
		{
			// A closing screen counts as not open.
			return this._screenState == SCREEN_STATE.open;
		}
	}

	protected virtual void setState(SCREEN_STATE inNewState)
	{
		if (this._screenState != inNewState)
		{
			switch (this._screenState)
			{
			case SCREEN_STATE.closed:
				break;
			case SCREEN_STATE.open:
				break;
			case SCREEN_STATE.closing:
				break;
			default:
				break;
			}
			switch (inNewState)
			{
			case SCREEN_STATE.closed:
				// Entering closed destroys the screen's objects, deactivates the screen and raises
				// OnScreenClosed.
				this.destructObjects();
				base.gameObject.SetActive(false);
				MGUIScreenBase.OnScreenClosed();
				break;
			case SCREEN_STATE.open:
				break;
			case SCREEN_STATE.closing:
				this._outroTimer = 0f;
				// Without an outro the screen goes straight to closed; the return keeps the final
				// assignment from overwriting closed with closing.
				if (!this._useScreenOutro)
				{
					this.setState(SCREEN_STATE.closed);
					return;
				}
				break;
			default:
				break;
			}
		}
		this._screenState = inNewState;
	}

	public override MGBaseObject createObj(string inName)
	{
		return this.createObj<MGUIObject>(inName);
	}

	public MGUIObject createSprite(string inName)
	{
		return this.createSprite<MGUIObject>(inName);
	}

	public override void linkParent(MGBaseObject obj)
	{
		base.linkParent(obj);
		MGUIObject mguiobject = obj as MGUIObject;
		if (mguiobject != null)
		{
			mguiobject.setParentUIScreen(this);
			// Each linked UI object is shifted by the current stack value, which then drops by
			// 0.5. After a reset to -1 the first object gets z += -1, the next -1.5, so later
			// objects have smaller z and sort first in hit tests.
			mguiobject.z += this._zStack;
			this._zStack -= 0.5f;
		}
	}

	public void addTimeSection(string inSectionLabel, float inDuration)
	{
		TimeSection item = default(TimeSection);
		item.label = inSectionLabel;
		item.duration = inDuration;
		// Sections form a queue; only the first one is timed by updateMain.
		this._timeSections.Add(item);
	}

	public void skipCurrentTimeSection()
	{
		if (this._timeSections.Count > 0)
		{
			// Drops the head without resetting _sectionTimer or calling
			// handleTimeSectionLabelChange.
			this._timeSections.RemoveAt(0);
		}
	}

	public void clearTimeSections()
	{
		this._timeSections.Clear();
	}

	protected virtual void handleTimeSectionLabelChange(string inNewLabel)
	{
	}

	public string currentTimeSectionLabel
	{
		get
		{
			if (this._timeSections.Count > 0)
			{
				return this._timeSections[0].label;
			}
			// Returns "end" once the queue is empty, which is also the label passed to the handler
			// after the last section expires.
			return "end";
		}
	}

	public float currentTimeSectionProgressP
	{
		get
		{
			if (this._timeSections.Count > 0)
			{
				// Fraction of the head section elapsed: 0.5 s into a 2 s section gives 0.25.
				return this._sectionTimer / this._timeSections[0].duration;
			}
			return 1f;
		}
	}

	public void setCamera(Camera inCamera)
	{
		this._uiCamera = inCamera;
		this._uiCameraTramsform = inCamera.transform;
	}

	private void reBuildBaseObj()
	{
		if (this._uiObjects == null)
		{
			// Creates the container only when it is missing, so repeated calls keep the same one.
			this._uiObjects = new GameObject("uiObjects").transform;
			this._uiObjects.parent = base.transform;
		}
	}

	public string customInputVal
	{
		get
		{
			return this._customInputVal;
		}
		set
		{
			this._customInputVal = value;
		}
	}

	public virtual Camera screenCamera
	{
		get
		{
			return this._parentSystem.uiCam;
		}
	}

	public Vector3 ScreenPositionToUIPosition(Vector3 screenPos)
	{
		// Divides pixels by the viewport scale, then shifts so the screen centre is 0: with scale
		// 1 and Screen.width 1022, width is 1024 and pixel x 512 maps to 0.
		screenPos.x = screenPos.x / MGUIScreenBase._viewPortScale - MGUIScreenBase.width * 0.5f;
		screenPos.y = screenPos.y / MGUIScreenBase._viewPortScale - MGUIScreenBase.height * 0.5f;
		return screenPos;
	}

	public Vector3 UIPositionToScreenPosition(Vector3 uiPos)
	{
		uiPos.x = (uiPos.x + MGUIScreenBase.width * 0.5f) * MGUIScreenBase._viewPortScale;
		uiPos.y = (uiPos.y + MGUIScreenBase.height * 0.5f) * MGUIScreenBase._viewPortScale;
		return uiPos;
	}

	public static void calculateViewPortScale()
	{
		float referenceHeight = 1536f;
		if (Screen.height > Screen.width)
		{
			referenceHeight = 1536f;
		}
		// A 768-pixel-high screen gives scale 0.5, so one pixel spans two UI units and the screen
		// is about 1536 units tall.
		MGUIScreenBase._viewPortScale = (float)Screen.height / referenceHeight;
	}

	public MGUIInteraction setObjectInteraction(MGUIObject obj, Action<MGUIInteraction> inMethod, MGUIInteraction.interactionPhase inTriggerPhase = MGUIInteraction.interactionPhase.all, float bcExpand = 1f, string stringVal = "", int intVal = -1)
	{
		// Entries whose parent object has become null are dropped before the new one is added.
		this.purgeRedundantInteractions();
		// The collider is taken from the object, else made by addCustomBoxCollider, else found in
		// children, else added directly.
		BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = obj.addCustomBoxCollider();
		}
		if (boxCollider == null)
		{
			boxCollider = obj.GetComponentInChildren<BoxCollider>();
		}
		if (boxCollider == null)
		{
			boxCollider = obj.gameObject.AddComponent<BoxCollider>();
		}
		// Multiplies the collider's existing size, so registering the same object again enlarges
		// it again; the slider's default of 3 triples it.
		boxCollider.size *= bcExpand;
		MGUIInteraction mguiinteraction = new MGUIInteraction
		{
			methodCall = inMethod,
			stringVal = stringVal,
			intVal = intVal,
			parentObj = obj,
			triggerPhase = inTriggerPhase,
			collider = boxCollider
		};
		// Keyed by the collider's GameObject name, which the hit tests look up; a second collider
		// with the same name replaces the first entry.
		this._interactions[boxCollider.name] = mguiinteraction;
		return mguiinteraction;
	}

	public void purgeRedundantInteractions()
	{
		// Keys are collected first and removed afterwards because a Dictionary cannot be changed
		// while it is enumerated.
		List<string> list = new List<string>();
		foreach (KeyValuePair<string, MGUIInteraction> keyValuePair in this._interactions)
		{
			MGUIInteraction value = keyValuePair.Value;
			if (value.parentObj == null)
			{
				list.Add(keyValuePair.Key);
			}
		}
		foreach (string key in list)
		{
			this._interactions.Remove(key);
		}
	}

	public virtual void closeScreen()
	{
		this.setState(SCREEN_STATE.closing);
	}

	public override void destructObjects()
	{
		base.destructObjects();
		this.reBuildBaseObj();
		this._interactions.Clear();
	}

	public virtual void openScreen()
	{
		this.setState(SCREEN_STATE.open);
		base.transform.localScale = Vector3.one;
		// Runs after the state change so the old arrangement and its interactions are cleared
		// before createScreenArrangement builds new ones on a fresh z stack and zeroed timers.
		this.destructObjects();
		this.ResetZStack(-1f);
		this._screenTimer = 0f;
		this._sectionTimer = 0f;
		this.createScreenArrangement();
		if (this._transferredObjects != null)
		{
			this._transferredObjects.Clear();
			this._transferredObjects = null;
		}
	}

	public float viewPortScale
	{
		get
		{
			return MGUIScreenBase._viewPortScale;
		}
	}

	public static float width
	{
		get
		{
			// Two pixels wider than the screen, then scaled: 1534 pixels at scale 1 gives 1536.
			return ((float)Screen.width + 2f) / MGUIScreenBase._viewPortScale;
		}
	}

	public static float height
	{
		get
		{
			return ((float)Screen.height + 2f) / MGUIScreenBase._viewPortScale;
		}
	}

	public static float bottomBorder
	{
		get
		{
			// Halves the pixel size with integer division before scaling: a height of 1535 gives
			// 1537 / 2 = 768.
			return (float)(-((Screen.height + 2) / 2)) / MGUIScreenBase._viewPortScale;
		}
	}

	public static float topBorder
	{
		get
		{
			return (float)((Screen.height + 2) / 2) / MGUIScreenBase._viewPortScale;
		}
	}

	public static float leftBorder
	{
		get
		{
			return (float)(-((Screen.width + 2) / 2)) / MGUIScreenBase._viewPortScale;
		}
	}

	public static float rightBorder
	{
		get
		{
			return (float)((Screen.width + 2) / 2) / MGUIScreenBase._viewPortScale;
		}
	}

	public static float leftPadding
	{
		get
		{
			return MGUIScreenBase.GetGridLine(1f);
		}
	}

	public static float gridLineLeft
	{
		get
		{
			return MGUIScreenBase.GetScaled(80f);
		}
	}

	public static float gridLineRight
	{
		get
		{
			return MGUIScreenBase.GetScaled(80f);
		}
	}

	public static float GetGridLine(float value)
	{
		// With uiScale 1.422, GetGridLine(1), which is leftPadding, is 113.76 + 312.84 = 426.6.
		return MGUIScreenBase.gridLineLeft + value * MGUIScreenBase.GetScaled(220f);
	}

	public static float uiScale
	{
		get
		{
			return 1.422f;
		}
	}

	protected virtual void createScreenArrangement()
	{
	}

	private int sortHitsByZ(RaycastHit a, RaycastHit b)
	{
		if (a.point.z < b.point.z)
		{
			return -1;
		}
		if (a.point.z > b.point.z)
		{
			return 1;
		}
		return 0;
	}

	protected void pin(MGBaseObject a, MGBaseObject b, float hPin, float vPin)
	{
		// A non-zero pin places a beside b edge to edge with that gap, on the side given by its
		// sign; zero centres it on that axis. With b.x 0, b.w2 50 and a.w2 20, hPin 10 gives a.x
		// 80 and hPin -10 gives -80.
		a.x = b.x + ((Mathf.Abs(hPin) > 0f) ? ((hPin > 0f) ? (b.w2 + a.w2 + hPin) : (-b.w2 - a.w2 + hPin)) : 0f);
		a.y = b.y + ((Mathf.Abs(vPin) > 0f) ? ((vPin > 0f) ? (b.h2 + a.h2 + vPin) : (-b.h2 - a.h2 + vPin)) : 0f);
	}

	protected void align(MGBaseObject a, MGBaseObject b, OBJ_ALIGN alignType, bool targetIsCentered = true)
	{
		switch (alignType)
		{
		case OBJ_ALIGN.left:
			// With targetIsCentered, a's left edge goes to b's left edge; otherwise b.x itself is
			// treated as the edge.
			a.x = b.x - (targetIsCentered ? b.w2 : 0f) + a.w2;
			break;
		case OBJ_ALIGN.right:
			a.x = b.x + (targetIsCentered ? b.w2 : 0f) - a.w2;
			break;
		case OBJ_ALIGN.top:
			a.y = b.y + (targetIsCentered ? b.h2 : 0f) - a.h2;
			break;
		case OBJ_ALIGN.bottom:
			a.y = b.y - (targetIsCentered ? b.h2 : 0f) + a.h2;
			break;
		}
	}

	protected void fadeUpNewItems(Color? targetColor, float inDuration, float offsetBase = 0f, float offsetBetween = 0.01f)
	{
		float offset = 0f;
		foreach (MGUIObject mguiobject in this.newObjects)
		{
			if (mguiobject != null && !mguiobject.hasActiveAnimations)
			{
				// A null color fades to each object's current colour; delays step by offsetBetween
				// only across faded objects, so with defaults the third one starts at 0.02.
				mguiobject.fadeUp((targetColor != null) ? targetColor.Value : mguiobject.currentColor, inDuration, new float?(offsetBase + offset), null);
				offset += offsetBetween;
			}
		}
	}

	public override bool handleDown(int tID, Vector3 tPosition)
	{
		bool result = false;
		// The ray uses the raw pixel position, so the UI conversion must come after it.
		Ray ray = this.screenCamera.ScreenPointToRay(tPosition);
		tPosition = this.ScreenPositionToUIPosition(tPosition);
		int mask = 1 << LayerMask.NameToLayer("MGUI");
		mask ^= 1 << LayerMask.NameToLayer("MGUIMask");
		RaycastHit[] array = Physics.RaycastAll(ray, float.MaxValue, mask);
		// Hits are ordered by ascending z, so objects with smaller z, such as later-linked ones,
		// are tried first.
		Array.Sort<RaycastHit>(array, new Comparison<RaycastHit>(this.sortHitsByZ));
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (this._interactions.ContainsKey(array[i].collider.name))
				{
					MGUIInteraction mguiinteraction = this._interactions[array[i].collider.name];
					// Hidden objects are skipped, letting the next collider behind take the touch.
					if (mguiinteraction.parentObj.renderEnabled)
					{
						mguiinteraction.currentPhase = MGUIInteraction.interactionPhase.down;
						if (mguiinteraction.triggerPhase == MGUIInteraction.interactionPhase.down || mguiinteraction.triggerPhase == MGUIInteraction.interactionPhase.all)
						{
							if (mguiinteraction.methodCall != null)
							{
								// The touch ID is stored only when the method is called;
								// handleMoved and the outside release in handleUp follow the
								// interaction by this ID.
								mguiinteraction.touchID = tID;
								mguiinteraction.touchPosition = tPosition;
								mguiinteraction.methodCall(mguiinteraction);
							}
						}
						if (!mguiinteraction.canFallThrough)
						{
							result = true;
						}
						break;
					}
				}
				result = true;
			}
		}
		return result;
	}

	public static float GetScaled(float value)
	{
		return value * MGUIScreenBase.uiScale;
	}

	public override bool handleMoved(Vector3 tVec, int tID, Vector3 tPosition)
	{
		tPosition = this.ScreenPositionToUIPosition(tPosition);
		// Iterates a copy because callbacks may register or remove interactions during the loop.
		List<MGUIInteraction> list = new List<MGUIInteraction>(this._interactions.Values);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].touchID == tID)
			{
				if (list[i].parentObj == null)
				{
					continue;
				}
				if (list[i].parentObj.renderEnabled)
				{
					if (list[i].currentPhase == MGUIInteraction.interactionPhase.down)
					{
						if (MGTools.IsPointWithinBoxCollider(tPosition, list[i].parentObj.transform.position, list[i].collider, true))
						{
							list[i].deltaTouchPosition = tVec;
							list[i].touchPosition = tPosition;
							// The phase is move only while the callback runs and returns to down
							// afterwards, so later moves still count as pressed.
							list[i].currentPhase = MGUIInteraction.interactionPhase.move;
							if (list[i].triggerPhase == MGUIInteraction.interactionPhase.move || list[i].triggerPhase == MGUIInteraction.interactionPhase.all)
							{
								list[i].methodCall(list[i]);
							}
							list[i].currentPhase = MGUIInteraction.interactionPhase.down;
						}
						else
						{
							// Leaving the collider while pressed switches to downOutside, where
							// further moves report moveOutside.
							list[i].currentPhase = MGUIInteraction.interactionPhase.downOutside;
							if (list[i].triggerPhase == MGUIInteraction.interactionPhase.downOutside || list[i].triggerPhase == MGUIInteraction.interactionPhase.all)
							{
								list[i].methodCall(list[i]);
							}
						}
					}
					else if (list[i].currentPhase == MGUIInteraction.interactionPhase.downOutside)
					{
						if (MGTools.IsPointWithinBoxCollider(tPosition, list[i].parentObj.transform.position, list[i].collider, true))
						{
							// Re-entering the collider restores down and reports it to handlers
							// listening for down.
							list[i].currentPhase = MGUIInteraction.interactionPhase.down;
							if (list[i].triggerPhase == MGUIInteraction.interactionPhase.down || list[i].triggerPhase == MGUIInteraction.interactionPhase.all)
							{
								list[i].methodCall(list[i]);
							}
						}
						else
						{
							list[i].deltaTouchPosition = tVec;
							list[i].touchPosition = tPosition;
							list[i].currentPhase = MGUIInteraction.interactionPhase.moveOutside;
							if (list[i].triggerPhase == MGUIInteraction.interactionPhase.moveOutside || list[i].triggerPhase == MGUIInteraction.interactionPhase.all)
							{
								list[i].methodCall(list[i]);
							}
							list[i].currentPhase = MGUIInteraction.interactionPhase.downOutside;
						}
					}
				}
			}
		}
		return false;
	}

	public MGBaseObject mouseHighlight(Vector3 tPosition)
	{
		Ray ray = this.screenCamera.ScreenPointToRay(tPosition);
		tPosition = this.ScreenPositionToUIPosition(tPosition);
		int mask = 1 << LayerMask.NameToLayer("MGUI");
		mask ^= 1 << LayerMask.NameToLayer("MGUIMask");
		RaycastHit[] array = Physics.RaycastAll(ray, float.MaxValue, mask);
		Array.Sort<RaycastHit>(array, new Comparison<RaycastHit>(this.sortHitsByZ));
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (this._interactions.ContainsKey(array[i].collider.name))
				{
					// Returns the parent of the nearest registered hit, without the renderEnabled
					// check the touch handlers use.
					return this._interactions[array[i].collider.name].parentObj;
				}
			}
		}
		return null;
	}

	public override bool handleUp(int tID, Vector3 tPosition)
	{
		bool result = false;
		Ray ray = this.screenCamera.ScreenPointToRay(tPosition);
		tPosition = this.ScreenPositionToUIPosition(tPosition);
		int mask = 1 << LayerMask.NameToLayer("MGUI");
		mask ^= 1 << LayerMask.NameToLayer("MGUIMask");
		RaycastHit[] array = Physics.RaycastAll(ray, float.MaxValue, mask);
		Array.Sort<RaycastHit>(array, new Comparison<RaycastHit>(this.sortHitsByZ));
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (this._interactions.ContainsKey(array[i].collider.name))
				{
					MGUIInteraction mguiinteraction = this._interactions[array[i].collider.name];
					// Only a still-pressed interaction whose collider is under the release point
					// gets up; this pass matches by hit, not by touch ID.
					if (mguiinteraction.currentPhase == MGUIInteraction.interactionPhase.down || mguiinteraction.currentPhase == MGUIInteraction.interactionPhase.move)
					{
						if (mguiinteraction.parentObj.renderEnabled)
						{
							mguiinteraction.currentPhase = MGUIInteraction.interactionPhase.up;
							if (mguiinteraction.triggerPhase == MGUIInteraction.interactionPhase.up || mguiinteraction.triggerPhase == MGUIInteraction.interactionPhase.all)
							{
								mguiinteraction.touchPosition = tPosition;
								result = true;
								if (mguiinteraction.methodCall != null)
								{
									mguiinteraction.methodCall(mguiinteraction);
									// Clearing the touch ID stops handleMoved from tracking this
									// interaction.
									mguiinteraction.touchID = -1;
								}
							}
							if (!mguiinteraction.canFallThrough)
							{
								break;
							}
						}
					}
				}
			}
		}
		// Any interaction still pressed by this touch, inside or outside its collider, is released
		// as upOutside; the one handled above is now up and is skipped.
		List<MGUIInteraction> list = new List<MGUIInteraction>(this._interactions.Values);
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].currentPhase == MGUIInteraction.interactionPhase.down || list[j].currentPhase == MGUIInteraction.interactionPhase.downOutside)
			{
				if (list[j].touchID == tID && list[j].parentObj.renderEnabled)
				{
					list[j].currentPhase = MGUIInteraction.interactionPhase.upOutside;
					if (list[j].triggerPhase == MGUIInteraction.interactionPhase.upOutside || list[j].triggerPhase == MGUIInteraction.interactionPhase.all)
					{
						list[j].methodCall(list[j]);
						list[j].touchID = -1;
					}
				}
			}
		}
		return result;
	}

	public void snapScreenObjectToWorldPosition(MGBaseObject screenObj, Camera worldCamera, Vector3 worldPosition, Vector3 inOffset, bool keepInframe = true, bool hideIfInCenter = false, bool hideIfOutOfCenter = false)
	{
		if (screenObj == null)
		{
			return;
		}
		// Does nothing until setCamera has assigned _uiCamera.
		if (this._uiCamera == null)
		{
			return;
		}
		Vector3 screenPoint = worldCamera.WorldToScreenPoint(worldPosition);
		// Projects the world point to pixels, then to UI units centred on the screen by
		// subtracting the right and top borders.
		Vector3 uiPos = new Vector3(screenPoint.x / MGUIScreenBase._viewPortScale - MGUIScreenBase.rightBorder, screenPoint.y / MGUIScreenBase._viewPortScale - MGUIScreenBase.topBorder, screenPoint.z) + inOffset;
		bool inCenter = true;
		if (keepInframe)
		{
			// Clamping keeps the object a full w or h, not half, inside each border and marks it
			// as out of centre.
			if (uiPos.x < MGUIScreenBase.leftBorder + screenObj.w)
			{
				uiPos.x = MGUIScreenBase.leftBorder + screenObj.w;
				inCenter = false;
			}
			if (uiPos.x > MGUIScreenBase.rightBorder - screenObj.w)
			{
				uiPos.x = MGUIScreenBase.rightBorder - screenObj.w;
				inCenter = false;
			}
			if (uiPos.y < MGUIScreenBase.bottomBorder + screenObj.h)
			{
				uiPos.y = MGUIScreenBase.bottomBorder + screenObj.h;
				inCenter = false;
			}
			if (uiPos.y > MGUIScreenBase.topBorder - screenObj.h)
			{
				uiPos.y = MGUIScreenBase.topBorder - screenObj.h;
				inCenter = false;
			}
		}
		if (hideIfInCenter)
		{
			if (inCenter)
			{
				// Shrinks by 10% per call and deactivates below 0.05, which from scale 1 takes 29
				// calls.
				screenObj.transform.localScale = new Vector3(screenObj.transform.localScale.x * 0.9f, screenObj.transform.localScale.y * 0.9f, screenObj.transform.localScale.z * 0.9f);
				if (screenObj.transform.localScale.x < 0.05f)
				{
					screenObj.gameObject.SetActive(false);
				}
			}
			else
			{
				// Eases the scale 10% of the way back to 1 from its x value, so 0.5 becomes 0.55.
				screenObj.transform.localScale = Vector3.one * (screenObj.transform.localScale.x + (1f - screenObj.transform.localScale.x) * 0.1f);
				screenObj.gameObject.SetActive(true);
			}
		}
		if (hideIfOutOfCenter)
		{
			if (!inCenter)
			{
				screenObj.transform.localScale = new Vector3(screenObj.transform.localScale.x * 0.9f, screenObj.transform.localScale.y * 0.9f, screenObj.transform.localScale.z * 0.9f);
				if (screenObj.transform.localScale.x < 0.05f)
				{
					screenObj.gameObject.SetActive(false);
				}
			}
			else
			{
				screenObj.transform.localScale = Vector3.one * (screenObj.transform.localScale.x + (1f - screenObj.transform.localScale.x) * 0.1f);
				screenObj.gameObject.SetActive(true);
			}
		}
		// Sets the world position; z is -95 shifted by 1% of x, so x 100 gives z -94.
		screenObj.transform.position = new Vector3(uiPos.x, uiPos.y, -95f + uiPos.x * 0.01f);
	}

	protected virtual void updateOutro()
	{
		// The base version closes on the first closing update; an override can run an outro first.
		this.setState(SCREEN_STATE.closed);
	}

	private void updateMain()
	{
		this._screenTimer += MGTime.deltaTime;
		this._sectionTimer += MGTime.deltaTime;
		// When the head section's time is up, the timer restarts at 0, the head is removed and the
		// handler gets the new head's label or "end".
		if (this._timeSections.Count > 0 && this._sectionTimer >= this._timeSections[0].duration)
		{
			this._sectionTimer = 0f;
			if (this._timeSections.Count > 0)
			{
				this._timeSections.RemoveAt(0);
			}
			this.handleTimeSectionLabelChange(this.currentTimeSectionLabel);
		}
	}

	public override void Update()
	{
		switch (this._screenState)
		{
		case SCREEN_STATE.closed:
			break;
		case SCREEN_STATE.open:
			this.updateMain();
			break;
		case SCREEN_STATE.closing:
			// The outro is timed with MGTime.deltaTimeUI, while open screens use MGTime.deltaTime.
			this._outroTimer += MGTime.deltaTimeUI;
			this.updateOutro();
			break;
		}
		base.Update();
	}

	public static Vector3 ALIGNMENT_CENTRE = Vector3.zero;

	public static Vector3 ALIGNMENT_LEFT = new Vector3(-1f, 0f, 0f);

	public static Vector3 ALIGNMENT_RIGHT = new Vector3(1f, 0f, 0f);

	public static Vector3 ALIGNMENT_TOP = new Vector3(0f, 1f, 0f);

	public static Vector3 ALIGNMENT_BOTTOM = new Vector3(0f, -1f, 0f);

	public static Vector3 ALIGNMENT_TOPLEFT = new Vector3(-1f, 1f, 0f);

	public static float _viewPortScale = 1f;

	/// <summary>
	/// 200 × 1.422 = 284.4; lineHeight is 100 × 1.422 = 142.2.
	/// </summary>
	public static float headerHeight = 200f * MGUIScreenBase.uiScale;

	public static float lineHeight = 100f * MGUIScreenBase.uiScale;

	public static float lineGap = 10f;

	public static float geoSquareScale = 2f;

	protected bool _useScreenOutro;

	protected MGUIScreenBase.SCREEN_STATE _screenState = MGUIScreenBase.SCREEN_STATE.closed;

	protected float _screenTimer;

	protected float _outroTimer;

	protected float _sectionTimer;

	protected Dictionary<string, MGUIInteraction> _interactions;

	public bool validInScreenNavTrail = true;

	public Transform _uiObjects;

	private List<MGUIScreenBase.TimeSection> _timeSections = new List<MGUIScreenBase.TimeSection>();

	protected string _customInputVal = string.Empty;

	/// <summary>
	/// Next z offset handed out by linkParent; openScreen resets it to -1.
	/// </summary>
	protected float _zStack = -1f;

	protected List<MGBaseObject> _transferredObjects;

	public bool requiresSolidClearFlag = true;
}
