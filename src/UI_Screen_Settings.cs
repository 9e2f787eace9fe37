using UnityEngine;

public class UI_Screen_Settings : UI_Screen_DeathSquared_Base
{
	public static string prevScreenCustomInputVal = "";
	private MGTextField _mainTitle;
	private UIO_SelectorStack _options;

	public static UI_Screen_DeathSquared_Base previousScreen;

	private float dialogueDelay = 10f;

	public override void init()
	{
		base.init();
		screenName = "SETTINGS";
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[]{0,1,3}, new string[]{"SELECT", "BACK", "RESTORE DEFAULTS"}, false);
		UI_MenuSystem.ButtonPrompts.RegisterAction(1, this.BackClicked);
		UI_MenuSystem.ButtonPrompts.RegisterAction(2, this.RestoreDefaultSettings);

		createNumControllersDisplay();
		SetLineHeight(GetScaled(125f));
		createSelectionBar();

		if (!UI_MenuSystem.instance.UIRoomExists)
		{
			MGUIObject bg = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
			bg.s = 10000;
			bg.z = 100;
			bg.setColor(Color.white);
		}
		
		_options = createObj<UIO_SelectorStack>("options stack");
		_options.yAnchor = topBorder - headerHeight - lineHeight / 2f;

		_options.addToSelectionList("MUSIC VOLUME", "musicVol", new string[]{"0","0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1"}, UIO_SelectorStackItem.StackItemType.Slider, null, 0, -1, -1, UserDataManager.PrimaryUser.GetInt("musicVol", 5));
		_options.addToSelectionList("SFX VOLUME", "sfxVol", new string[]{"0","0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1"}, UIO_SelectorStackItem.StackItemType.Slider, null, 0, -1, -1, UserDataManager.PrimaryUser.GetInt("sfxVol", 5));
		_options.addToSelectionList("DIALOGUE VOLUME", "narrationVol", new string[]{"0","0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1"}, UIO_SelectorStackItem.StackItemType.Slider, null, 0, -1, -1, UserDataManager.PrimaryUser.GetInt("narrationVol", 10));
		_options.getItemByName("DIALOGUE VOLUME").cycleVoiceID = "DS_sound_check";

		int vib = 0;
		if (GE_Settings.controllerVibration) vib = 1;
		_options.addToSelectionList("CONTROLLER VIBRATION", "controllerVibration", new string[]{"OFF", "ON"}, UIO_SelectorStackItem.StackItemType.Toggle,null,0,-1,-1,vib);
		
		_options.addToSelectionList("VIDEO AND GRAPHICS", "graphicsLevel", new string[]{""}, UIO_SelectorStackItem.StackItemType.Button,handleGraphics);
		if (UI_MenuSystem.instance.UIRoomExists)
			_options.addToSelectionList("CREDITS", "credits", new string[]{""}, UIO_SelectorStackItem.StackItemType.Button, handleCredits);
		_options.selectionID = "MUSIC VOLUME";

		_options.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0),
		                                    DSAssets.DSAnimationValues.G_EaseDuration_C,
		                                    0,
		                                    DSAssets.DSCurves.easeOutLong);
	}

	private void handleGraphics(MGUIInteraction obj)
	{
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Graphics>("");
	}

	private void handleSupport(MGUIInteraction obj)
	{

	}

	private void handleCredits(MGUIInteraction uii)
	{
		UI_MenuSystem.instance.openUIScreen<UI_Screen_EndCredits>("settings");
	}

	private void handleQuit(MGUIInteraction uii)
	{
		#if !UNITY_EDITOR
		Application.Quit();
		#endif
	}

	protected override void handleCircle()
	{
		base.handleCircle();

		MGSoundManager.instance.StopVoice();

		UserDataManager.SaveUserData(UserDataManager.primaryUserId);
		UI_MenuSystem.instance.openUIScreen(previousScreen != null ? previousScreen.GetType() : typeof(UI_Screen_ModeSelect), prevScreenCustomInputVal);
		prevScreenCustomInputVal = "";
	}

	protected override void handleTriangle()
	{
		base.handleTriangle();
		RestoreDefaultSettings();
	}

	private void RestoreDefaultSettings(){
		_options.getItemByName("MUSIC VOLUME").SetCycleIndex(5);
		_options.getItemByName("SFX VOLUME").SetCycleIndex(5);
		_options.getItemByName("DIALOGUE VOLUME").SetCycleIndex(10);
	}

	public override void Update()
	{
		base.Update();

		UserDataManager.PrimaryUser.SetInt("musicVol", _options.getItemByName("MUSIC VOLUME").currentCycleIndex);
		UserDataManager.PrimaryUser.SetInt("sfxVol", _options.getItemByName("SFX VOLUME").currentCycleIndex);
		UserDataManager.PrimaryUser.SetInt("narrationVol", _options.getItemByName("DIALOGUE VOLUME").currentCycleIndex);
		MGSoundManager.instance.musicVol = _options.getItemByName("MUSIC VOLUME").currentCycleIndex / 10f;
		MGSoundManager.instance.sfxVol = _options.getItemByName("SFX VOLUME").currentCycleIndex / 10f;
		UserDataManager.PrimaryUser.SetFloat("musicVol", MGSoundManager.instance.musicVol);
		UserDataManager.PrimaryUser.SetFloat("sfxVol", MGSoundManager.instance.sfxVol);
		GE_Settings.narrationVol = _options.getItemByName("DIALOGUE VOLUME").currentCycleIndex / 10f;
		
		if(_screenState == SCREEN_STATE.open && Input.GetKeyDown(KeyCode.LeftControl)) RestoreDefaultSettings();
	}

}
