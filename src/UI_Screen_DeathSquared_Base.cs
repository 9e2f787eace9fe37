/*
 * Lays out the parts the menu screens share and turns controller and keyboard input into selection
 * moves and calls to virtual handlers that subclasses override. The shared parts are a title with
 * an underline bar, an optional highlight bar and an optional controller count. Subclasses
 * register their selectable objects through addToControllerObjects. That list, in call order, is
 * what up and down move through. _currentControllerObj is the one selection that LateUpdate,
 * handleX and the highlight bar all read. setState keeps the engineStateChanged subscription only
 * while the screen is open, and destructObjects nulls the created objects so the null checks in
 * createTitle and LateUpdate treat them as absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

// ------------------------------------
// Base of the Death Squared screens: title, selection bar, controller and keyboard input.
// Input is read in LateUpdate, after the screen's own Update, while the screen is open and
// not in the frame it opened in; a frame's input gives the screen at most one action.
// ------------------------------------

public class UI_Screen_DeathSquared_Base : MGUIScreenBase
{
	/// <summary>
	/// Shown as the title; an empty string or "//HIDE" still creates the title and its bar but
	/// leaves both inactive.
	/// </summary>
	public string screenName = string.Empty;
	public bool playForwardSound = true;
	public bool useLivingHold = true;

	protected MGUIObject _screenTitleBar;
	protected MGTextField _screenTitle;
	protected MGUIObject _selectionBar;
	protected MGUIObject _currentControllerObj;
	/// <summary>
	/// Recomputed every LateUpdate while open: true if any player is holding the shoulder button
	/// this frame, not only in the frame it was pressed.
	/// </summary>
	protected bool _leftShoulderDown;
	protected bool _rightShoulderDown;
	protected bool _logController;
	protected Color _transparent = new Color(1f, 1f, 1f, 0f);

	/// <summary>
	/// Selectable objects in navigation order; moveSelection wraps around both ends, and LateUpdate
	/// selects the first entry when nothing is selected.
	/// </summary>
	private List<MGUIObject> _controllerObjects = new List<MGUIObject>();
	private MGTextField _numControllersText;
	private int _numControllers;
	private float _selectionLineHeight = MGUIScreenBase.lineHeight;
	/// <summary>
	/// Time.frameCount of the last change into the open state, or -1 before the first opening; in
	/// that frame LateUpdate does its bookkeeping but runs no action, so a press in the opening
	/// frame is not handled by this screen.
	/// </summary>
	private int _openedFrame = -1;
	/// <summary>
	/// Previous axis reading per player and axis for axisStep's edge detection, keyed by the player
	/// id followed by the axis name, for example "0Move Vertical".
	/// </summary>
	private Dictionary<string, float> _lastAxis = new Dictionary<string, float>();

	// ------------------------------------

	public override void init()
	{
		base.init();

		_useScreenOutro = true;
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		createTitle(DSColors.UIMediumGrey, DSColors.UIDarkerGrey);
	}

	protected override void setState(SCREEN_STATE inNewState)
	{
		// Subscribes only on the change into open and unsubscribes only on the change out of it,
		// so calling setState with an unchanged state never adds or removes the handler twice.
		if (inNewState == SCREEN_STATE.open && _screenState != SCREEN_STATE.open)
		{
			_openedFrame = Time.frameCount;
			GE_Engine.EngineStateChanged += engineStateChanged;
		}
		else if (inNewState != SCREEN_STATE.open && _screenState == SCREEN_STATE.open)
		{
			GE_Engine.EngineStateChanged -= engineStateChanged;
		}

		base.setState(inNewState);
	}

	public override void destructObjects()
	{
		base.destructObjects();

		// With these nulled, createTitle and LateUpdate's null checks treat the objects as absent,
		// and the empty list leaves nothing to navigate until objects are registered again.
		_controllerObjects.Clear();
		_currentControllerObj = null;
		_screenTitle = null;
		_screenTitleBar = null;
		_selectionBar = null;
		_numControllersText = null;
	}

	// ------------------------------------

	protected void createTitle(Color inBarColor, Color inTextColor, bool inAnimate = true)
	{
		// createTitle may be called again, for example with other colours: the previous title and
		// bar are destroyed first, so only one pair exists.
		if (_screenTitle != null) _screenTitle.destruct();
		if (_screenTitleBar != null) _screenTitleBar.destruct();

		_screenTitle = createText(screenName, DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, inTextColor, DSAssets.FontLink.BlenderHeavy);
		_screenTitle.x = leftBorder + leftPadding;
		_screenTitle.y = topBorder - GetScaled(100f);
		_screenTitle.z = -280f;

		_screenTitleBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_screenTitleBar.setColor(inBarColor);
		_screenTitleBar.sx = GetScaled(180f);
		_screenTitleBar.sy = 7f;
		_screenTitleBar.sz = 1f;
		_screenTitleBar.x = _screenTitle.x + _screenTitleBar.w2;
		_screenTitleBar.y = _screenTitle.y - _screenTitle.h2 - _screenTitleBar.h2 - GetScaled(10f);
		_screenTitleBar.z = -280f;

		bool showTitle = screenName != string.Empty && screenName != "//HIDE";
		_screenTitle.gameObject.SetActive(showTitle);
		_screenTitleBar.gameObject.SetActive(showTitle);

		if (inAnimate)
		{
			_screenTitle.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
			_screenTitleBar.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
		}
	}

	protected void createSelectionBar()
	{
		_selectionBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_selectionBar.setColor(DSColors.UILightGrey);
		_selectionBar.sx = width;
		_selectionBar.sy = _selectionLineHeight;
		_selectionBar.sz = 1f;
		_selectionBar.z = 95f;
		// Starts hidden; every frame LateUpdate shows it only while an object is selected and sets
		// its y to that object's y. Its width is the full screen width.
		_selectionBar.renderEnabled = false;
	}

	protected void SetLineHeight(float inLineHeight)
	{
		// The height is stored even when the bar doesn't exist yet, so a later createSelectionBar
		// uses it; an existing bar is resized at once.
		_selectionLineHeight = inLineHeight;

		if (_selectionBar != null) _selectionBar.sy = inLineHeight;
	}

	protected void createNumControllersDisplay()
	{
		_numControllers = ReInput.controllers.joystickCount;
		_numControllersText = createText("CONTROLLERS: " + _numControllers, DSAssets.FS_H6, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
		_numControllersText.x = rightBorder - GetScaled(80f);
		_numControllersText.y = bottomBorder + GetScaled(75f);
		_numControllersText.z = -280f;
	}

	public void addToControllerObjects(MGUIObject obj)
	{
		_controllerObjects.Add(obj);
	}

	// ------------------------------------ the button prompts' actions

	protected void BackClicked()
	{
		handleCircle();
	}

	protected void SettingsClicked()
	{
		handleSelectButton();
	}

	// ------------------------------------ handlers

	protected virtual bool CanHandleX(Player p)
	{
		// By default only the primary user may confirm; Return and Space are tested as player 0,
		// so they also need player 0 to pass this check.
		return p.id == UserDataManager.primaryUserId;
	}

	// confirm: runs the action of the selected controller object (sliders are set with left / right)
	protected virtual void handleX(int userId = -1)
	{
		if (_currentControllerObj == null) return;

		UIO_SelectorStackItem item = _currentControllerObj as UIO_SelectorStackItem;
		if (item != null && item.itemType == UIO_SelectorStackItem.StackItemType.Slider) return;

		// The loop doesn't stop at the first match, so when several interactions share the
		// selected object the last one enumerated wins. With no match, or no methodCall, nothing
		// runs and no sound plays.
		MGUIInteraction action = null;
		foreach (MGUIInteraction uii in _interactions.Values)
		{
			if (uii.parentObj == _currentControllerObj) action = uii;
		}
		if (action == null || action.methodCall == null) return;

		if (playForwardSound) MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_scroll);
		action.methodCall(action);
	}

	protected virtual void handleCircle()
	{
	}

	protected virtual void handleTriangle()
	{
	}

	protected virtual void handleSelectButton()
	{
	}

	protected virtual void handleStartBtn()
	{
	}

	public virtual void engineStateChanged(ENGINESTATE newState)
	{
	}

	// ------------------------------------ input

	private int axisStep(Player p, string inAxis)
	{
		// Returns 1 or -1 only in the frame the axis crosses the 0.5 threshold, so a held stick
		// steps once. Readings 0.2, 0.7, 0.9, 0.1 give 0, 1, 0, 0, and a jump from 0.7 to -0.7
		// gives -1. A key seen for the first time counts as a previous reading of 0. LateUpdate
		// returns before reading input while the screen is closed, so stored readings carry over
		// to the next opening.
		float last;
		_lastAxis.TryGetValue(p.id + inAxis, out last);
		float value = p.GetAxis(inAxis);
		_lastAxis[p.id + inAxis] = value;

		if (value >= 0.5f && last < 0.5f) return 1;
		if (value <= -0.5f && last > -0.5f) return -1;
		return 0;
	}

	private void moveSelection(int inDirection)
	{
		if (_controllerObjects.Count == 0) return;

		// With three objects, index 2 plus 1 wraps to 0 and index 0 minus 1 wraps to 2. A current
		// object that is null or not in the list gives IndexOf -1, so down selects index 0 and up
		// wraps from -2 to the last.
		int index = _controllerObjects.IndexOf(_currentControllerObj) + inDirection;
		if (index < 0) index = _controllerObjects.Count - 1;
		if (index > _controllerObjects.Count - 1) index = 0;

		_currentControllerObj = _controllerObjects[index];
		MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_scroll);
	}

	void LateUpdate()
	{
		if (!isOpen) return;

		int xUser = -1;
		bool circle = false, triangle = false, select = false, start = false;
		int vertical = 0, horizontal = 0;
		_leftShoulderDown = false;
		_rightShoulderDown = false;

		foreach (Player p in ReInput.players.AllPlayers)
		{
			// Stick up reads positive, so it is negated to mean -1 like dpadUp. Sums run over all
			// players and only their sign is used, so one player pressing up while another presses
			// down gives 0 and no move.
			vertical += axisStep(p, "Move Vertical") * -1 + (p.GetButtonDown("dpadDown") ? 1 : 0) - (p.GetButtonDown("dpadUp") ? 1 : 0);
			horizontal += axisStep(p, "Move Horizontal") + (p.GetButtonDown("dpadRight") ? 1 : 0) - (p.GetButtonDown("dpadLeft") ? 1 : 0);
			if (xUser < 0 && p.GetButtonDown("ActionX") && CanHandleX(p)) xUser = p.id;
			circle |= p.GetButtonDown("ActionCircle");
			triangle |= p.GetButtonDown("ActionTriangle");
			select |= p.GetButtonDown("Select");
			start |= p.GetButtonDown("Start");
			_leftShoulderDown |= p.GetButton("LeftShoulder");
			_rightShoulderDown |= p.GetButton("RightShoulder");
		}

		if (xUser < 0 && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) && CanHandleX(ReInput.players.GetPlayer(0))) xUser = 0;
		circle |= Input.GetKeyDown(KeyCode.Escape);
		vertical += (Input.GetKeyDown(KeyCode.DownArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.UpArrow) ? 1 : 0);
		horizontal += (Input.GetKeyDown(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.LeftArrow) ? 1 : 0);

		if (_currentControllerObj == null && _controllerObjects.Count > 0) _currentControllerObj = _controllerObjects[0];

		UIO_SelectorStackItem item = _currentControllerObj as UIO_SelectorStackItem;
		if (item != null && !item.selected) item.parentStack.setSelectedItem(item);

		if (_selectionBar != null)
		{
			_selectionBar.renderEnabled = _currentControllerObj != null;
			if (_currentControllerObj != null) _selectionBar.y = _currentControllerObj.y;
		}

		if (_numControllersText != null && _numControllers != ReInput.controllers.joystickCount)
		{
			_numControllers = ReInput.controllers.joystickCount;
			_numControllersText.setString("CONTROLLERS: " + _numControllers);
		}

		if (Time.frameCount == _openedFrame) return;

		// Fixed priority, one action per frame: confirm, circle, triangle, select, start,
		// vertical, horizontal. Confirm and Escape together run only handleX. Left and right act
		// only when the selection is a UIO_SelectorStackItem.
		if (xUser >= 0) handleX(xUser);
		else if (circle) handleCircle();
		else if (triangle) handleTriangle();
		else if (select) handleSelectButton();
		else if (start) handleStartBtn();
		else if (vertical != 0) moveSelection(Math.Sign(vertical));
		else if (horizontal != 0 && item != null) item.cycleOptions(Math.Sign(horizontal));
	}
}
