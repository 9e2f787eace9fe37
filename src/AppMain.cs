/*
 * Start calls init, which makes a UI camera and a room camera under this object, runs base.init,
 * then loads the settings data and user 0's data, sets up sound, the atlas and DSAssets, and adds
 * the menu system and the engine, which is handed the room camera. Each Update advances MGTime,
 * stores the last active controller's name and handles input before base.Update, and watches the
 * joystick count for changes.
 */
using System;
using UnityEngine;
using Rewired;

// the scene's root: builds the systems, runs the time and input each frame, switches between menu and game
public class AppMain : MGCoreSystem
{
	public static AppMain instance;
	/// <summary>
	/// Starts with an empty handler, so Update can raise it with no subscribers and no null check.
	/// </summary>
	public static event Action<int> OnControllerNumChanged = delegate {};

	public bool autoStart = false;
	public GE_DeathRoom autoStartRoom;
	public string specialBuildFlag = string.Empty;
	public string displayInternalVersion = "0.9.0";
	public bool displayDeathCounter = true;
	public string lastController = "Keyboard";
	public MAINSTATE currentState = MAINSTATE.menu;

	private int _joystickCount;

	void Start()
	{
		init();
	}

	public override void init()
	{
		instance = this;

		GameObject uiCamGO = new GameObject("UI Camera");
		uiCamGO.layer = LayerMask.NameToLayer("MGUI");
		uiCamGO.transform.SetParent(transform, false);
		uiCamGO.transform.localPosition = new Vector3(0f, 0f, -1000f);
		uiCamGO.AddComponent<Camera>().orthographic = true;

		GameObject roomCamGO = new GameObject("Room Camera");
		roomCamGO.transform.SetParent(transform, false);
		roomCamGO.AddComponent<Camera>();
		GE_RoomCamera roomCam = roomCamGO.AddComponent<GE_RoomCamera>();

		base.init();

		gameObject.AddComponent<UserDataManager>();
		UserDataManager.LoadUserData(UserDataManager.SETTINGS_USERID);
		UserDataManager.LoadUserData(0);

		MGSoundManager soundManager = gameObject.AddComponent<MGSoundManager>();
		soundManager.init();
		soundManager.SetSoundsDirectories("Sounds", "VO");

		MGAtlasLoader.loadSheet("Atlases/", "DSAtlas", null, 2048, 2048);
		gameObject.AddComponent<DSAssets>();

		addSubSystem<UI_MenuSystem>();
		addSubSystem<GE_Engine>().roomCam = roomCam;

		// Seeding the count here keeps joysticks already connected at start from raising a change
		// in the first Update.
		_joystickCount = ReInput.controllers.joystickCount;
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Startup>();
	}

	public override void Update()
	{
		MGTime.handleTime();
		lastController = ReInput.controllers.GetLastActiveController().name;
		handleUserInput();

		int joystickCount = ReInput.controllers.joystickCount;
		if (joystickCount != _joystickCount)
		{
			// Taken before the stored count is overwritten: going from 2 to 1 raises the event and
			// calls OnControllerDisconnected, while going from 1 to 2 only raises the event.
			bool lost = joystickCount < _joystickCount;
			_joystickCount = joystickCount;
			OnControllerNumChanged(joystickCount);
			if (lost)
			{
				UserDataManager.OnControllerDisconnected();
			}
		}
		base.Update();
	}

	// menu: the engine waits and its room goes; game: the engine's startGame builds the room
	public void setState(MAINSTATE inState, Type screen = null, string customInput = "")
	{
		currentState = inState;
		if (inState == MAINSTATE.menu && GE_Engine.instance.currentRoom != null)
		{
			GE_Engine.instance.SetState(ENGINESTATE.wait);
			GE_Engine.instance.roomCam.isActive = false;
			GE_Engine.instance.currentRoom.destruct();
		}
		// Entering the game with no screen given opens UI_Screen_Gameplay; going to the menu with
		// no screen leaves the UI as it is.
		if (screen == null && inState == MAINSTATE.game)
		{
			screen = typeof(UI_Screen_Gameplay);
		}
		if (screen != null)
		{
			UI_MenuSystem.instance.openUIScreen(screen, customInput);
		}
	}
}
