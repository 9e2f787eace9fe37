/*
 * Drives the menus end to end through GameFixture. Each test sends keys, Rewired buttons and axes,
 * or mouse clicks on prompts, advances frames, then checks the current screen, visible texts,
 * stored settings and the time scale. Every test starts with Boot, directly or through ToSettings,
 * and ends by asserting that no exception was recorded. The helpers wait a fixed number of frames
 * after each input, so a screen transition has finished before the next input or assertion.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;

// The menu jobs, driven as host/ drives them: keys and Rewired buttons, frames of 1/60 s.
public class MenuTests
{
	/// <summary>
	/// Time is unpaused first because a test can end with the time scale at 0 under a pause or
	/// interrupt screen. The 330 frames let the boot sequence settle before any input.
	/// </summary>
	static void Boot() { MGTime.Unpause(); GameFixture.Boot(); GameFixture.Frames(330); }
	static void Key(KeyCode key) { GameFixture.Key(key); GameFixture.Frames(30); }
	static void Press(int player, string action) { GameFixture.Press(player, action); GameFixture.Frames(30); }
	static void Is<T>() { Assert.IsType<T>(GameFixture.Screen); }
	static string[] Texts(Component c) { return c.GetComponentsInChildren<TextMeshPro>().Select(t => t.text).ToArray(); }
	/// <summary>
	/// Throws if no item with that selection ID exists on the current screen.
	/// </summary>
	static UIO_SelectorStackItem Item(string name) { return GameFixture.Screen.GetComponentsInChildren<UIO_SelectorStackItem>().First(i => i.selectionID == name); }

	// moves the selection down to the item
	static void MoveTo(string name)
	{
		// One frame first brings the selection state up to date. The loop then presses Down at
		// most ten times and returns even if the item was never reached, so a wrong name fails at
		// a later assertion.
		GameFixture.Frames(1);
		for (int i = 0; i < 10 && !Item(name).selected; i++) { GameFixture.Key(KeyCode.DownArrow); GameFixture.Frames(1); }
	}

	static void Choose(string name) { MoveTo(name); Key(KeyCode.Return); }
	static void Open<T>() where T : MGUIScreenBase { UI_MenuSystem.instance.openUIScreen<T>(); GameFixture.Frames(30); }
	/// <summary>
	/// Return opens mode select, then player 0's Select opens the settings screen.
	/// </summary>
	static void ToSettings() { Boot(); Key(KeyCode.Return); Press(0, "Select"); }

	// a party room through the mode and level select
	static void PlayPartyRoom()
	{
		// Party mode needs a joystick. The 220 frames let the level select build its buttons
		// before Return starts a level.
		ReInput.controllers.joystickCount = 1;
		Key(KeyCode.Return);
		Choose("PARTY");
		GameFixture.Frames(220);
		Key(KeyCode.Return);
		Is<UI_Screen_Gameplay>();
	}

	static void Click(string label)
	{
		TextMeshPro text = UI_MenuSystem.ButtonPrompts.GetComponentsInChildren<TextMeshPro>().First(t => t.text == label);
		// Clicks a point 5 world units to the right of the label's origin, projected through the
		// UI camera into screen pixels. The button is held for exactly one frame.
		Input.SetMousePosition(UI_MenuSystem.instance.uiCam.WorldToScreenPoint(text.transform.position + new Vector3(5f, 0f, 0f)));
		Input.SetMouseButton(0, true);
		GameFixture.Frames(1);
		Input.SetMouseButton(0, false);
		GameFixture.Frames(30);
	}

	[Fact]
	public void LandingOpensModeSelectOnAnyPlayersButtonAndEscapeQuits()
	{
		Boot();
		// On the landing screen a button from player 3, not only player 0, opens mode select.
		Press(3, "ActionX");
		Is<UI_Screen_ModeSelect>();
		// the roster shows a slot for each active user only
		Assert.Single(Texts(UIO_PlayerRoster.Instance), t => t == UserDataManager.GetUserDisplayName(UserDataManager.primaryUserId));
		Key(KeyCode.Escape);
		Is<UI_Screen_Landing>();
		Key(KeyCode.Escape);
		// Escape on the landing screen asks the application to quit rather than opening another
		// screen.
		Assert.True(StandIn.quitRequested);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void MainMenuFromLoadingShowsBetaExpiredAndOnlyGoesBack()
	{
		Boot();
		Open<UI_Screen_Loading>();
		GameFixture.Frames(120);
		Is<UI_Screen_MainMenu>();
		Assert.Contains("BETA EXPIRED", Texts(GameFixture.Screen));
		// The main menu ignores confirm, so Escape back to landing is the only way out.
		Press(0, "ActionX");
		Is<UI_Screen_MainMenu>();
		Key(KeyCode.Escape);
		Is<UI_Screen_Landing>();
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void ModeSelectOpensEachModeAndGoesBack()
	{
		Boot();
		Key(KeyCode.Return);
		Choose("STORY");
		Is<UI_Screen_LevelSelect>();
		// customInputVal records which playlist the level select was opened for.
		Assert.Equal("twoP", GameFixture.Screen.customInputVal);
		GameFixture.Frames(220);
		Key(KeyCode.Escape);
		// party needs a controller
		Choose("PARTY");
		// Without a joystick, choosing PARTY leaves mode select open.
		Is<UI_Screen_ModeSelect>();
		ReInput.controllers.joystickCount = 1;
		Choose("PARTY");
		Assert.Equal("fourP", GameFixture.Screen.customInputVal);
		GameFixture.Frames(220);
		Key(KeyCode.Escape);
		Choose("VAULT");
		Is<UI_Screen_VaultSelect>();
		Key(KeyCode.Escape);
		// Circle from player 0 works like Escape on mode select.
		Press(0, "ActionCircle");
		Is<UI_Screen_Landing>();
		Key(KeyCode.Return);
		Choose("QUIT");
		Assert.True(StandIn.quitRequested);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void VaultsUnlockFromCompletedLevelsAndThePartyVaultNeedsAController()
	{
		Boot();
		Key(KeyCode.Return);
		Choose("VAULT");
		Assert.Contains("COMPLETE ALL STORY LEVELS", Texts(GameFixture.Screen));
		// The vault unlocks from these progress counters, which are read again when the vault
		// screen is reopened.
		UserDataManager.PrimaryUser.SetInt("levelsCompleteStory", 80);
		UserDataManager.PrimaryUser.SetInt("levelsCompleteParty", 40);
		Key(KeyCode.Escape);
		Is<UI_Screen_ModeSelect>();
		Choose("VAULT");
		Choose("2 PLAYER EXPERIMENTS");
		Assert.Equal("2pExperiments", GameFixture.Screen.customInputVal);
		GameFixture.Frames(220);
		Key(KeyCode.Escape);
		Choose("4 PLAYER EXPERIMENTS");
		// With no joystick, the four-player vault stays on the vault select screen.
		Is<UI_Screen_VaultSelect>();
		ReInput.controllers.joystickCount = 1;
		Choose("4 PLAYER EXPERIMENTS");
		Assert.Equal("4pExperiments", GameFixture.Screen.customInputVal);
		// a vault level's button, which has no level number, can still show it locked
		UIO_LevelSelectButton locked = GameFixture.Screen.createObj<UIO_LevelSelectButton>("locked");
		locked.setLevelData(1, "01", "VAULT", DLevel.GetLevelPlaylist("2pExperiments")[0], GAMETYPE.twoP, false);
		Assert.Contains("LOCKED", Texts(locked));
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void LevelSelectLocksUntilTheLevelBeforeIsClearedAndStartsTheLastLevel()
	{
		Boot();
		List<DLevel> levels = DLevel.GetLevelPlaylist("fourP");
		// Giving the first party level a time marks it as cleared, which unlocks the second level.
		// The story level gets a time too, so the story list shows a cleared level as well.
		GE_Settings.setLevelTime(levels[0], 42, GAMETYPE.fourP);
		GE_Settings.setLevelTime(DLevel.GetLevelPlaylist("twoP")[0], 42, GAMETYPE.twoP);
		// Green deaths on the first party level show as "03". lastLevel decides which level Return
		// starts.
		UserDataManager.PrimaryUser.SetInt("levelTime_" + levels[0].prefabName + "_" + INTERACTION_COLOR.green, 3);
		UserDataManager.PrimaryUser.SetString("lastLevel", levels[1].prefabName);
		Key(KeyCode.Return);
		// the two-robot list shows red and blue deaths only
		Choose("STORY");
		GameFixture.Frames(220);
		// In the story list the first button shows "00" exactly twice: one death count each for
		// red and blue.
		Assert.Equal(new[] { "00", "00" }, Texts(GameFixture.Screen.GetComponentsInChildren<UIO_LevelSelectButton>().First(b => b.levelIndex == 0)).Where(t => t == "00"));
		Key(KeyCode.Escape);
		ReInput.controllers.joystickCount = 1;
		Choose("PARTY");
		// Return and Escape arrive together with no frames between them. Two frames later the
		// level select is still open.
		GameFixture.Key(KeyCode.Return);
		GameFixture.Key(KeyCode.Escape);
		GameFixture.Frames(2);
		Is<UI_Screen_LevelSelect>();
		GameFixture.Frames(220);
		// Select opens another screen, and Escape returns to the same level select, still showing
		// the party playlist.
		Press(0, "Select");
		Key(KeyCode.Escape);
		Assert.Equal("fourP", GameFixture.Screen.customInputVal);
		GameFixture.Frames(220);
		UIO_LevelSelectButton[] buttons = GameFixture.Screen.GetComponentsInChildren<UIO_LevelSelectButton>().OrderBy(b => b.levelIndex).ToArray();
		Assert.Equal(levels.Count, buttons.Length);
		Assert.Contains("00:42", Texts(buttons[0]));
		Assert.Contains("03", Texts(buttons[0]));
		Assert.DoesNotContain("LOCKED", Texts(buttons[1]));
		Assert.Contains("LOCKED", Texts(buttons[2]));
		// Return starts the level saved as lastLevel, room 1, not the first one in the list.
		Key(KeyCode.Return);
		Is<UI_Screen_Gameplay>();
		Assert.Equal(1, GE_Engine.instance.roomNum);
		Assert.Equal(levels[1].prefabName, GE_Engine.instance.currentRoom.name);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void PauseResumesAndExitsToTheLevelSelect()
	{
		Boot();
		PlayPartyRoom();
		// Pausing sets Time.timeScale to 0, and resuming with confirm sets it back to 1.
		Press(0, "Start");
		Is<UI_Screen_Pause>();
		Assert.Equal(0f, Time.timeScale);
		Press(0, "ActionX");
		Is<UI_Screen_Gameplay>();
		Assert.Equal(1f, Time.timeScale);
		Key(KeyCode.Escape);
		Is<UI_Screen_Pause>();
		Choose("EXIT");
		Is<UI_Screen_LevelSelect>();
		Assert.Equal("fourP", GameFixture.Screen.customInputVal);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void PauseExitFromTheUnclearedFirstStoryRoomGoesToModeSelect()
	{
		Boot();
		Key(KeyCode.Return);
		Choose("STORY");
		GameFixture.Frames(220);
		Key(KeyCode.Return);
		// The first story room shows a connected prompt before gameplay starts.
		Is<UI_Screen_CommandPrompt_Connected>();
		Key(KeyCode.Return);
		Is<UI_Screen_Gameplay>();
		Key(KeyCode.Escape);
		Choose("EXIT");
		// When the first story room is not yet cleared, exiting from pause skips the level select
		// and goes to mode select.
		Is<UI_Screen_ModeSelect>();
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void SettingsVolumesReachTheSoundManagerAndGraphicsApply()
	{
		ToSettings();
		Assert.Equal(1f, GE_Settings.narrationVol);
		// Each arrow press moves a volume by 0.1. Music goes 0.5 → 0.6, sfx 0.5 → 0.4 and dialogue
		// 1 → 0.9.
		Key(KeyCode.RightArrow);
		Choose("SFX VOLUME");
		Key(KeyCode.LeftArrow);
		Choose("DIALOGUE VOLUME");
		Key(KeyCode.LeftArrow);
		Assert.Equal(0.6f, MGSoundManager.instance.musicVol, 3);
		Assert.Equal(0.4f, MGSoundManager.instance.sfxVol, 3);
		Assert.Equal(0.9f, GE_Settings.narrationVol, 3);
		Choose("CONTROLLER VIBRATION");
		Assert.False(GE_Settings.controllerVibration);
		// Triangle restores the default volumes and writes them to the primary user's data.
		Press(0, "ActionTriangle");
		Assert.Equal(0.5f, MGSoundManager.instance.musicVol, 3);
		Assert.Equal(0.5f, MGSoundManager.instance.sfxVol, 3);
		Assert.Equal(1f, GE_Settings.narrationVol, 3);
		Assert.Equal(0.5f, UserDataManager.PrimaryUser.GetFloat("musicVol"), 3);
		Choose("VIDEO AND GRAPHICS");
		int quality = QualitySettings.GetQualityLevel();
		MoveTo("RESOLUTION");
		Key(KeyCode.LeftArrow);
		MoveTo("QUALITY");
		Key(KeyCode.LeftArrow);
		MoveTo("ANTI-ALIASING");
		Key(KeyCode.RightArrow);
		// Changing the resolution does not touch the screen until APPLY is chosen. After that,
		// 1920 becomes 1600, quality drops one level and anti-aliasing is 2.
		Assert.Equal(1920, Screen.width);
		Choose("APPLY");
		Assert.Equal(1600, Screen.width);
		Assert.Equal(quality - 1, QualitySettings.GetQualityLevel());
		Assert.Equal(2, QualitySettings.antiAliasing);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void GraphicsRestoresAndAppliesASavedResolutionTheDisplayLacks()
	{
		ToSettings();
		// The saved resolution index is past the end of the display's resolution list. The test
		// expects applying after these inputs to leave the width at 1920.
		UserDataManager.SettingsData.SetInt("gfxRes", Screen.resolutions.Length + 2);
		Choose("VIDEO AND GRAPHICS");
		MoveTo("RESOLUTION");
		Key(KeyCode.LeftArrow);
		Key(KeyCode.LeftControl);
		Choose("APPLY");
		Assert.Equal(1920, Screen.width);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void CreditsFromSettingsOpenTheEndCreditsAndSkipBack()
	{
		ToSettings();
		Choose("CREDITS");
		Is<UI_Screen_EndCredits>();
		// The end credits record that they were opened from settings, which is where SKIP returns.
		Assert.Equal("settings", GameFixture.Screen.customInputVal);
		GameFixture.Frames(600);
		Click("SKIP");
		Is<UI_Screen_Settings>();
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void LostControllerOrSignedOutUserInterruptsPlayUntilTheCauseIsGone()
	{
		Boot();
		ReInput.controllers.joystickCount = 1;
		PlayPartyRoom();
		// Within five frames of losing the joystick, play stops on the interrupt screen. Confirm
		// cannot dismiss it until a joystick is back.
		ReInput.controllers.joystickCount = 0;
		GameFixture.Frames(5);
		Is<UI_Screen_GameInterrupt>();
		Assert.Contains("CONTROLLER HAS BEEN DISCONNECTED", Texts(GameFixture.Screen));
		Assert.Equal(0f, Time.timeScale);
		Press(0, "ActionX");
		Is<UI_Screen_GameInterrupt>();
		ReInput.controllers.joystickCount = 1;
		Press(0, "ActionX");
		Is<UI_Screen_Gameplay>();
		Assert.Equal(1f, Time.timeScale);
		// the platform signs the user out: the interrupt stays until they sign in again, then (a new user 0) mode select
		UserDataManager.primaryUserSignedIn = false;
		UserDataManager.OnUsersChanged();
		GameFixture.Frames(5);
		Is<UI_Screen_GameInterrupt>();
		Assert.Contains("SIGN IN A USER TO CONTINUE", Texts(GameFixture.Screen));
		Press(0, "ActionX");
		Is<UI_Screen_GameInterrupt>();
		UserDataManager.primaryUserSignedIn = true;
		UserDataManager.OnUsersChanged();
		Press(0, "ActionX");
		Is<UI_Screen_ModeSelect>();
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void ScreensOpenedBySystemsRun()
	{
		Boot();
		// After 240 frames the standby prompt turns into the connected prompt by itself.
		Open<UI_Screen_CommandPrompt_Standby>();
		GameFixture.Frames(240);
		Is<UI_Screen_CommandPrompt_Connected>();
		Key(KeyCode.Return);
		Is<UI_Screen_MainMenu>();
		Open<UI_Screen_MessageReceived>();
		GameFixture.Frames(600);
		// After 600 frames the received message shows its red credits line. Escape returns to the
		// main menu.
		Assert.Contains("<color=#FF0000>-05 OMNICREDITS</color>", Texts(GameFixture.Screen));
		Key(KeyCode.Escape);
		Is<UI_Screen_MainMenu>();
		// as on a fresh start, Settings has no screen to go back to
		UI_Screen_Settings.previousScreen = null;
		Open<UI_Screen_Credits>();
		Assert.Contains("Kai Bennett", Texts(GameFixture.Screen));
		Key(KeyCode.Escape);
		// Escape on credits opens Settings, and Escape from Settings, which has no previous
		// screen, falls back to mode select.
		Is<UI_Screen_Settings>();
		Key(KeyCode.Escape);
		Is<UI_Screen_ModeSelect>();
		Assert.Equal(0, StandIn.exceptionCount);
	}

	// ------------------------------------ the rules the screens rest on

	[Fact]
	public void ConfirmComesOnlyFromThePrimaryPlayerAndAPressGivesOneAction()
	{
		Boot();
		ReInput.controllers.joystickCount = 1;
		Key(KeyCode.Return);
		MoveTo("STORY");
		// Confirm from player 1 is ignored, so mode select stays open.
		Press(1, "ActionX");
		Is<UI_Screen_ModeSelect>();
		// The axis is held for 30 frames but moves the selection only once, from STORY to PARTY,
		// as the fourP playlist shows. Circle is held while X is pressed, and the press still
		// counts only as confirm.
		ReInput.players.GetPlayer(0).SetAxis("Move Vertical", -1f);
		GameFixture.Frames(30);
		ReInput.players.GetPlayer(0).SetAxis("Move Vertical", 0f);
		ReInput.players.GetPlayer(0).SetButton("ActionCircle", true);
		Press(0, "ActionX");
		ReInput.players.GetPlayer(0).SetButton("ActionCircle", false);
		Is<UI_Screen_LevelSelect>();
		Assert.Equal("fourP", GameFixture.Screen.customInputVal);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void ButtonPromptClickRunsTheActionRegisteredForItsSlot()
	{
		Boot();
		Key(KeyCode.Return);
		// Each click runs the action registered for that prompt's slot: SETTINGS opens settings
		// and BACK returns to mode select.
		Click("SELECT");
		Is<UI_Screen_ModeSelect>();
		Click("SETTINGS");
		Is<UI_Screen_Settings>();
		Click("BACK");
		Is<UI_Screen_ModeSelect>();
		Assert.Equal(0, StandIn.exceptionCount);
	}
}
