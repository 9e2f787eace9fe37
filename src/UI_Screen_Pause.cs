/*
 * Builds the pause menu shown during a level: a white blocker, RESUME and EXIT entries, the room
 * number and level name, a directional light, and one model per player whose decal can be changed
 * here. RESUME unpauses time, resumes characters and voice, and returns to the gameplay screen.
 * EXIT unpauses, stops voice, saves the playing users' data and switches the app to the menu
 * state. Each frame Update checks the last active controller and rebuilds the decal hint when its
 * name changes. Names containing XInput or Sony get stick icons; any other name gets keyboard key
 * icons.
 */
using UnityEngine;
using System;
using Rewired;
using Rewired.UI.ControlMapper;

public class UI_Screen_Pause : UI_Screen_DeathSquared_Base
{
	/// <summary>
	/// Decal hint label and icons, kept so RebuildButtonPrompt can destroy the previous set before
	/// making a new one.
	/// </summary>
	MGTextField decalText; 
	MGUIObject lStickSprite; 
	MGUIObject rStickSprite;
	//KEYBOARD
	MGUIObject lArrowSprite;
	MGUIObject rArrowSprite;
	MGUIObject AKeySprite;
	MGUIObject DKeySprite;

    /// <summary>
    /// Starts empty, so the hint built during createScreenArrangement is the keyboard one until
    /// Update reads a controller name.
    /// </summary>
    string lastControllerName = string.Empty;

	public UI_Screen_Pause() : base() {
	}
	
	// INIT
	public override void init() {
		base.init();
		
		screenName = "TEST SUSPENDED";

		_useScreenOutro = false; // this will stop the intro playing the needless weird effect
	}
	
	
	// Create All Features of the Screen
	protected override void createScreenArrangement() {

		// Shows the cursor while the menu is up; handleResume hides it again.
		Cursor.visible = true;

		useLivingHold = false;

		base.createScreenArrangement();

		UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(
			new int[] { (int)ButtonPromptValues.protocol_A, 
			(int)ButtonPromptValues.protocol_B }, 
			new string[] { "SELECT", "BACK" }
		);
		
		MGUIObject pauseBlocker = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		pauseBlocker.s = 100 * 100;
		pauseBlocker.z = 100;
		pauseBlocker.setColor(Color.white);
		
		
		SetLineHeight(MGUIScreenBase.GetScaled(140));
		createSelectionBar();
		
		UIO_SelectorStack stack = createObj<UIO_SelectorStack>("pause stack");
		stack.yAnchor = MGUIScreenBase.lineHeight * 0.675f;
		stack.z = pauseBlocker.z - 10;
		stack.lineHeight = MGUIScreenBase.GetScaled(140);
		stack.gap = MGUIScreenBase.GetScaled(25);
		stack.fontSizeOverride = DSAssets.FS_H0;
		stack.fontOverride = DSAssets.FontLink.BlenderHeavy;
		
		
		stack.addToSelectionList("RESUME", "resumeLevel", new string[]{string.Empty}, UIO_SelectorStackItem.StackItemType.Button, handleResume);
		stack.addToSelectionList("EXIT", "exitLevel", new string[]{string.Empty}, UIO_SelectorStackItem.StackItemType.Button, handleExit);

		stack.addPositionOffsetAnimation( new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0,0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);


		// Level number
		
		int levelNumPrettier = GE_Engine.instance.roomNum + 1;
		// Room index is zero based; adding one and padding to two digits turns room 0 into "01"
		// and room 9 into "10".
		string levelNumber = levelNumPrettier > 9 ? levelNumPrettier.ToString() : "0" + levelNumPrettier.ToString();
		
		MGTextField levelPrettyNum = createText(levelNumber, DSAssets.FS_G4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey);
		levelPrettyNum.x = MGUIScreenBase.leftBorder + MGUIScreenBase.GetGridLine(1);
		// Sits under the title: the title's y minus its height, plus 10 scaled units
		// (GetScaled(-10) is subtracted), minus half this field's height.
		levelPrettyNum.y = _screenTitle.y - _screenTitle.h - MGUIScreenBase.GetScaled(-10) - levelPrettyNum.h2;
		levelPrettyNum.addPositionOffsetAnimation( new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0,0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
		
		string lvlname = GE_Engine.instance.currentRoom.level.displayName.ToUpper();
		MGTextField levelName = createText(lvlname, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey,  DSAssets.FontLink.BlenderMedium, 50);
		// Starts 40 scaled units right of the number's right edge, on the same line.
		levelName.x = levelPrettyNum.x + levelPrettyNum.w + MGUIScreenBase.GetScaled(40);
		levelName.y = levelPrettyNum.y;
		levelName.z = -280;
		levelName.addPositionOffsetAnimation( new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0,0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
		
		// Gives the player models added below a directional light, on an otherwise empty object
		// parented to this screen.
		Light lLight = createObj<MGBaseObject>(string.Empty).gameObject.AddComponent<Light>();
		lLight.gameObject.name = "Pause Light" ;
		lLight.transform.SetParent(transform);
		lLight.type = LightType.Directional;
		lLight.transform.eulerAngles = new Vector3(70, 300, 0);

		// First build runs with the empty controller name; Update rebuilds the hint whenever the
		// active controller changes.
		RebuildButtonPrompt();

		setupDecalSelectorPlayer(1);
		setupDecalSelectorPlayer(2);

		// Players 3 and 4 appear only in four-player games.
		if(GE_Engine.instance.currentGameType == GAMETYPE.fourP) {
			setupDecalSelectorPlayer(3);
			setupDecalSelectorPlayer(4);
		}
		
		MGSoundManager.instance.PauseVoice();
	}
	
	/// <summary>
	/// Creates the UI copy of player pnum in decal mode at a fixed x along the bottom; values
	/// outside 1 to 4 create nothing. Each copy is hooked to input with the current joystick count
	/// and moved, with all children, to the MGUI layer.
	/// </summary>
	void setupDecalSelectorPlayer(int pnum) {
		
		GE_PlayerBase _decalPlayer = null;
		
		switch(pnum) {
		case 1:
			_decalPlayer = createObj<GE_RedPlayer>(DSAssets.instance.playerPrefabs.playerRed);
			_decalPlayer.interactionColor = INTERACTION_COLOR.red;
			_decalPlayer.isInUI = true;
			_decalPlayer.setDecalMode();
			_decalPlayer.s = 250;
			_decalPlayer.x = -500;
			// Red sits 160 above the bottom border; the other three sit at 150.
			_decalPlayer.y = MGUIScreenBase.bottomBorder + 160;
			_decalPlayer.setupController(ReInput.controllers.joystickCount);
			MGTools.recursiveLayerChange(_decalPlayer.transform, "MGUI");

			break;
		case 2:
			_decalPlayer = createObj<GE_BluePlayer>(DSAssets.instance.playerPrefabs.playerBlue);
			_decalPlayer.interactionColor = INTERACTION_COLOR.blue;
			_decalPlayer.isInUI = true;
			_decalPlayer.setDecalMode();
			_decalPlayer.s = 250;
			_decalPlayer.x = -100;
			_decalPlayer.y = MGUIScreenBase.bottomBorder + 150;
			_decalPlayer.setupController(ReInput.controllers.joystickCount);
			MGTools.recursiveLayerChange(_decalPlayer.transform, "MGUI");

			break;
		case 3:
			_decalPlayer = createObj<GE_YellowPlayer>(DSAssets.instance.playerPrefabs.playerYellow);
			_decalPlayer.interactionColor = INTERACTION_COLOR.yellow;
			_decalPlayer.isInUI = true;
			_decalPlayer.setDecalMode();
			_decalPlayer.s = 250;
			_decalPlayer.x = 300;
			_decalPlayer.y = MGUIScreenBase.bottomBorder + 150;
			_decalPlayer.setupController(ReInput.controllers.joystickCount);
			MGTools.recursiveLayerChange(_decalPlayer.transform, "MGUI");

			break;
		case 4:
			_decalPlayer = createObj<GE_GreenPlayer>(DSAssets.instance.playerPrefabs.playerGreen);
			_decalPlayer.interactionColor = INTERACTION_COLOR.green;
			_decalPlayer.isInUI = true;
			_decalPlayer.setDecalMode();
			_decalPlayer.s = 250;
			_decalPlayer.x = 700;
			_decalPlayer.y = MGUIScreenBase.bottomBorder + 150;
			_decalPlayer.setupController(ReInput.controllers.joystickCount);
			MGTools.recursiveLayerChange(_decalPlayer.transform, "MGUI");
			
			break;
		}


	}

	private void handleExit(MGUIInteraction obj) {
		MGTime.Unpause();
		string levelList = GE_Engine.CurrentLevelList;
		
		Type screenTypeToReturnTo = typeof(UI_Screen_LevelSelect);
		
		// Goes back to mode select instead of level select only when leaving room 0 of the "twoP"
		// list while the primary user's time for that room is zero or less.
		if(levelList == "twoP" && GE_Engine.instance.roomNum == 0 && GE_Settings.getLevelTime(GE_Engine.instance.currentRoom.name, UserDataManager.primaryUserId) <= 0)
			screenTypeToReturnTo = typeof(UI_Screen_ModeSelect);
		else
			screenTypeToReturnTo = typeof(UI_Screen_LevelSelect);

        MGSoundManager.instance.StopVoice();
		// Saves data for every user playing the current game type before leaving the level.
		UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(GE_Engine.CurrentGameType).ToArray());

		AppMain.instance.setState(MAINSTATE.menu, screenTypeToReturnTo, levelList);
	}
	
	/// <summary>
	/// The optional parameter lets handleCircle call this without an interaction.
	/// </summary>
	private void handleResume(MGUIInteraction obj = null) {
		Debug.Log("RESUME");

		// Characters and time resume before the gameplay screen is opened.
		GE_Engine.instance.ResumeCharacters();
		MGTime.Unpause();

		// Open Level Screen
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);

		MGSoundManager.instance.UnPauseVoice();

		// Undoes the Cursor.visible = true set when the screen was built.
		Cursor.visible = false;
	}
	
	protected override void handleCircle () {
		base.handleCircle ();
		
		handleResume();
	}
	
	/// <summary>
	/// Overridden without calling base, so the start button, and Escape routed here by Update, do
	/// nothing on this screen.
	/// </summary>
	protected override void handleStartBtn()
	{
	}

    /// <summary>
    /// Destroys any earlier hint objects, then creates the label plus either two stick icons or
    /// four key icons, so repeated calls replace the hint instead of stacking copies.
    /// </summary>
    void RebuildButtonPrompt() {
		
		if(decalText != null)
			decalText.destruct(); 

		if(lStickSprite != null)
			lStickSprite.destruct();		
		
		if(rStickSprite != null)
			rStickSprite.destruct();
		
		if(lArrowSprite != null) 
			lArrowSprite.destruct();

		if(rArrowSprite != null)
			rArrowSprite.destruct();

		if(AKeySprite != null) 
			AKeySprite.destruct();

		if(DKeySprite != null)
			DKeySprite.destruct();

		decalText = createText("CHANGE BOT DECAL", DSAssets.FS_H5, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium, 0); 

		// XInput or Sony controllers get stick icons; any other name, including the empty starting
		// value, gets keyboard keys.
		if(lastControllerName.Contains("XInput") || lastControllerName.Contains("Sony")) {

			// The gamepad label is 125 scaled units in from the right border and the keyboard one
			// 200, leaving room for the wider two-key rows.
			decalText.lx = MGUIScreenBase.rightBorder - MGUIScreenBase.GetScaled(125); 	
			decalText.ly = MGUIScreenBase.bottomBorder + decalText.h2 + MGUIScreenBase.GetScaled(75); 
			
			lStickSprite = createSprite<MGUIObject>("btnStickL");
			lStickSprite.LPZ();
			lStickSprite.s = 1.5f;
			// Upper icon sits at label ly + 30 and lower at ly - 40, one icon width right of the
			// label's x.
			lStickSprite.lx = decalText.lx + lStickSprite.w;
			lStickSprite.ly = decalText.ly + MGUIScreenBase.GetScaled(30);
			
			rStickSprite = createSprite<MGUIObject>("btn_StickR");
			rStickSprite.LPZ();
			rStickSprite.s = 1.5f;
			rStickSprite.lx = lStickSprite.lx;
			rStickSprite.ly = decalText.ly - MGUIScreenBase.GetScaled(40);
		}
		else {
			decalText.lx = MGUIScreenBase.rightBorder - MGUIScreenBase.GetScaled(200); 
			decalText.ly = MGUIScreenBase.bottomBorder + decalText.h2 + MGUIScreenBase.GetScaled(75);

			// LEFT ARROW KEY
			lArrowSprite = createSprite<MGUIObject>("gKeyboardLArrow");
			lArrowSprite.LPZ();
			lArrowSprite.s = 0.75f;
			lArrowSprite.lx = decalText.lx + lArrowSprite.w;
			lArrowSprite.ly = decalText.ly + MGUIScreenBase.GetScaled(30);

			// RIGHT ARROW KEY
			rArrowSprite = createSprite<MGUIObject>("gKeyboardRArrow");
			rArrowSprite.LPZ();
			rArrowSprite.s = 0.75f;
			// Right of the left arrow by half of each key's width plus a 10 scaled unit gap.
			rArrowSprite.lx = lArrowSprite.lx + lArrowSprite.w2 + rArrowSprite.w2 + MGUIScreenBase.GetScaled(10);
			rArrowSprite.ly = lArrowSprite.ly;

			// A KEY
			AKeySprite = createSprite<MGUIObject>("gKeyboardA");
			AKeySprite.LPZ();
			AKeySprite.s = 0.75f;
			AKeySprite.lx = lArrowSprite.lx;
			AKeySprite.ly = decalText.ly - MGUIScreenBase.GetScaled(40);

			// D KEY
			DKeySprite = createSprite<MGUIObject>("gKeyboardD");
			DKeySprite.LPZ();
			DKeySprite.s = 0.75f;
			DKeySprite.lx = AKeySprite.lx + AKeySprite.w2 + DKeySprite.w2 + MGUIScreenBase.GetScaled(10);
			DKeySprite.ly = AKeySprite.ly;
		}
	}

	public override void Update() {
		base.Update();

        // Handle pause/un-pause even in keyboard+mouse mode...
        if (Input.GetKeyDown(KeyCode.Escape))
            handleStartBtn();

        // Keeps the previous name so the hint is rebuilt only on a change, not every frame.
        string lastStr = lastControllerName;
        lastControllerName = ReInput.controllers.GetLastActiveController().name;
		if(lastControllerName != lastStr) {
			RebuildButtonPrompt();
		}
	}
}
