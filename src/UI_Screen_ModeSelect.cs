/*
 * Builds the mode menu as a vertical stack of STORY, PARTY, VAULT and QUIT. Colored squares beside
 * the first two entries show the two- and four-player colors, and prompts cover select, back and
 * settings. Each entry's handler writes its name into the static previousSelection, so the cursor
 * returns to that entry the next time the screen is built. Story and party open level selection
 * with the list "twoP" or "fourP". Party needs at least one joystick; without one its entry shows
 * a red "CONTROLLERS REQUIRED" rollover instead. When skipStraightToStory is set, setState starts
 * a two-player game as the screen closes.
 */
using UnityEngine;
using Rewired;
using Rewired.UI.ControlMapper;

public class UI_Screen_ModeSelect : UI_Screen_DeathSquared_Base
{
	// Game Options
	UIO_SelectorStack _options;
	/// <summary>
	/// Stack items kept so the player-color squares can be positioned against and parented to them.
	/// </summary>
	UIO_SelectorStackItem _twoP;
	UIO_SelectorStackItem _fourP;

    /// <summary>
    /// Read in setState on closing; both createScreenArrangement and handleStory set it false.
    /// </summary>
    bool skipStraightToStory;

	/// <summary>
	/// Static so the last chosen entry survives the screen being rebuilt; it must match an entry
	/// label because it is looked up with getItemByName.
	/// </summary>
	static string previousSelection = "STORY";

	// CONSTRUCTOR
	public UI_Screen_ModeSelect() : base() {
	}
	
	// INIT
	public override void init() {
		base.init();
		
		screenName = "MODE SELECT";
	}
	
	// Create All Features of the Screen
	protected override void createScreenArrangement() {
		base.createScreenArrangement();

		skipStraightToStory = false;
        
        UI_MenuSystem.instance.ToggleUIPlayersVisible(true);
        UI_MenuSystem.instance.showVignette();
        
        
        // Setup bar for user actions, to avoid double-swipes
        UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(
			new int[] { (int)ButtonPromptValues.protocol_A, 
			(int)ButtonPromptValues.protocol_B, 
			(int)ButtonPromptValues.starter }, 
			new string[] { "SELECT", "BACK", "SETTINGS" }
		);
		
		// Only back and settings are registered here; each stack entry carries its own handler,
		// passed to addToSelectionList.
		UI_MenuSystem.ButtonPrompts.RegisterAction((int)ButtonPromptValues.protocol_B, BackClicked);
		UI_MenuSystem.ButtonPrompts.RegisterAction(2, SettingsClicked);

		createNumControllersDisplay();
		
		SetLineHeight(MGUIScreenBase.GetScaled(150));
		createSelectionBar();
		
		string story = "STORY";
		string democracy = "PARTY";
		
		_options = createObj<UIO_SelectorStack>("MODE SELECT STACK");
		_options.lineHeight = MGUIScreenBase.GetScaled(90);
		_options.gap = MGUIScreenBase.GetScaled(65);
		// Puts the first row's center half a line below the header, so the row's top lines up
		// under it.
		_options.yAnchor = MGUIScreenBase.topBorder - MGUIScreenBase.headerHeight - _options.lineHeight/2;
		_options.fontSizeOverride = DSAssets.FS_G4;
		_options.fontOverride = DSAssets.FontLink.BlenderHeavy;
		
		_twoP = _options.addToSelectionList(story, "story", new string[]{string.Empty}, UIO_SelectorStackItem.StackItemType.Button, handleStory);

		// Checked once at build time: with no joysticks the party entry gets an empty label, no
		// arrow, and red rollover text instead.
		if(ReInput.controllers.joystickCount == 0) {
			
			_fourP = _options.addToSelectionList(democracy, "party", new string[]{"CONTROLLERS REQUIRED", string.Empty}, UIO_SelectorStackItem.StackItemType.Button, handleParty);

			_options.getItemByName(democracy).showTextRollover = true;
			_options.getItemByName(democracy).showArrow = false;
			_options.getItemByName(democracy).changeLabelTo(string.Empty);

			_options.getItemByName(democracy).SetRolloverDetails(DSAssets.FS_B1, DSAssets.FontLink.BlenderMedium, DSColors.UIRed, 3*(MGUIScreenBase.GetGridLine(5)-MGUIScreenBase.GetGridLine(4)), 0);

		}
		else {
			_fourP = _options.addToSelectionList(democracy, "party", new string[]{string.Empty}, UIO_SelectorStackItem.StackItemType.Button, handleParty);

		}

		MGUIObject square = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		square.setColor(DSColors.Red);
		square.s = 40;
		// Story gets a red and blue pair side by side, 100 scaled units left of the entry and at
		// its height.
		square.y = _twoP.y;
		square.x = _twoP.x - MGUIScreenBase.GetScaled(100);
		square.transform.SetParent(_twoP.transform);

		MGUIObject square2 = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		square2.setColor(DSColors.Blue);
		square2.s = 40;
		square2.y = _twoP.y;
		square2.x =  square.x + square.w;
		square2.transform.SetParent(_twoP.transform);
		
		square = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		square.setColor(DSColors.Red);
		square.s = 40;
		// Party gets a 2x2 block: red/blue raised by half a square height and yellow/green lowered
		// by the same, so the block is centered on the entry.
		square.y = _fourP.y + square.h2;
		square.x = _fourP.x - MGUIScreenBase.GetScaled(100);
		square.transform.SetParent(_fourP.transform);
		
		square2 = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		square2.setColor(DSColors.Blue);
		square2.s = 40;
		square2.y = square.y;
		square2.x =  square.x + square.w;
		square2.transform.SetParent(_fourP.transform);
		

		square = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		square.setColor(DSColors.Yellow);
		square.s = 40;
		square.y = _fourP.y - square.h2;
		square.x = _fourP.x - MGUIScreenBase.GetScaled(100);
		square.transform.SetParent(_fourP.transform);
		
		square2 = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		square2.setColor(DSColors.Green);
		square2.s = 40;
		square2.y =  square.y;
		square2.x =  square.x + square.w;
		square2.transform.SetParent(_fourP.transform);

		_options.addToSelectionList("VAULT", "vault", new string[]{string.Empty}, UIO_SelectorStackItem.StackItemType.Button, HandleVaults);


		// Changed after the first three entries and before QUIT, so only QUIT is added with the
		// smaller medium font.
		_options.fontSizeOverride = DSAssets.FS_H3;
		_options.fontOverride = DSAssets.FontLink.BlenderMedium;
		_options.addToSelectionList("QUIT", "quit", new string[]{string.Empty}, UIO_SelectorStackItem.StackItemType.Button, HandleQuit);
		
		_options.addPositionOffsetAnimation( new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0,0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
		
		// Puts the cursor back on the entry chosen last time.
		_currentControllerObj = _options.getItemByName(previousSelection);
	}
    private void handleStory(MGUIInteraction obj) {
        previousSelection = "STORY"; 
        skipStraightToStory = false;
        UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
		UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>("twoP");
    } 

    // Play the story right away
    protected override void setState(SCREEN_STATE inNewState)
    {
        // Fires only on the change into closed, not when the screen is already closed, so the game
        // is started once.
        if (inNewState == SCREEN_STATE.closed && inNewState != _screenState && skipStraightToStory)
        {
            AppMain.instance.setState(MAINSTATE.game);
            GE_Engine.instance.startGame(GAMETYPE.twoP, 0, "twoP");
        }

        base.setState(inNewState);
    }

	/// <summary>
	/// The joystick count is read again at choice time, so a controller plugged in after the screen
	/// was built still lets party through. Otherwise the screen is closed and opened again.
	/// </summary>
	private void handleParty (MGUIInteraction obj) {

		bool canDoFourPlayers = ReInput.controllers.joystickCount > 0; 
		
		previousSelection = "PARTY";

		if(canDoFourPlayers) {
			UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
			UI_MenuSystem.instance.openUIScreen<UI_Screen_LevelSelect>("fourP");
		}
		else {
			closeScreen();
			openScreen();
		}
	}
	
	private void HandleVaults(MGUIInteraction obj) {

		previousSelection = "VAULT";

		UI_MenuSystem.instance.openUIScreen<UI_Screen_VaultSelect>(string.Empty);
	}
	
	private void HandleQuit(MGUIInteraction obj) {
		// Application.Quit has no effect inside the Unity editor.
		Application.Quit();
	}
	
	protected override void handleCircle () {
		base.handleCircle ();
		
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>(string.Empty);
	}
	
	protected override void handleSelectButton()
	{
		Debug.Log("handle select");
		
		// Stores this screen on the settings screen before opening it.
		UI_Screen_Settings.previousScreen = this;
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>(string.Empty);
	}

	public override void Update() {
		base.Update();
		
		
	}
}
