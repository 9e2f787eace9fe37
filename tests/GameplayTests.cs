/*
 * End-to-end gameplay tests. Each test boots a fresh game on an empty save folder, can add objects
 * to a room prefab, and starts a room through GE_Engine. It then drives Rewired axes, buttons and
 * keys frame by frame and checks robot positions, engine states, screens and saved user values. At
 * 60 frames a second, frame counts read as times: 60 frames is one second. Most tests end by
 * asserting that StandIn counted no exceptions, so an error logged anywhere during the run fails
 * them.
 */
using System;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;

// The gameplay jobs through GE_Engine as AppMain joins it, on the placeholder rooms (host/PlaceholderRooms.cs):
// red spawns at (-2,-2) below its goal (-2,-1), blue at (2,-2) below its goal (2,-1), yellow and green at the top row
// above theirs; the red plate is at (-1,-1), the spike at (0,0), the red mover at (3,-1,0) rises to y 0.
public class GameplayTests
{
	/// <summary>
	/// Both accessors read GE_Engine.instance on every use, so they follow whatever room is current
	/// after startGame or a restart; room is null while no room is built, as on the command prompt.
	/// </summary>
	static GE_Engine engine { get { return GE_Engine.instance; } }
	static GE_DeathRoom room { get { return GE_Engine.instance.currentRoom; } }
	/// <summary>
	/// Looked up by colour in the current room at the moment of the call.
	/// </summary>
	static GE_PlayerBase Bot(INTERACTION_COLOR color) { return room.getPlayerByColor(color); }
	/// <summary>
	/// Collects the text of every TextMeshPro under the current screen, so Assert.Contains on it
	/// matches a whole label exactly, such as the death counter "01".
	/// </summary>
	static string[] Texts() { return GameFixture.Screen.GetComponentsInChildren<TextMeshPro>().Select(t => t.text).ToArray(); }
	/// <summary>
	/// An achievement counts as unlocked only when the user int "achievement_" + id is 1;
	/// Achieved("story_1") reads "achievement_story_1".
	/// </summary>
	static bool Achieved(string id) { return UserDataManager.PrimaryUser.GetInt("achievement_" + id) == 1; }

	// starts a room as the level select does; dress adds objects to the room's prefab first, as a level prefab holds them
	static void Play(int roomIndex, string list = "twoP", GAMETYPE type = GAMETYPE.twoP, int joysticks = 2, Action<Transform> dress = null)
	{
		MGTime.Unpause();
		// Boot gives each test a new, empty save folder, then 30 frames of start-up run before any
		// room is chosen.
		GameFixture.Boot();
		GameFixture.Frames(30);
		// Set after booting; with one joystick, player 0's right stick moves blue, as the first
		// test shows.
		ReInput.controllers.joystickCount = joysticks;
		if (dress != null)
		{
			// The objects go onto the playlist entry's prefab, not onto a built room, so the room
			// that startGame builds next contains them; Live then finds them by name in that built
			// room.
			dress(DLevel.GetLevelPlaylist(list)[roomIndex].GetDeathRoom().transform);
		}
		AppMain.instance.setState(MAINSTATE.game);
		engine.startGame(type, roomIndex, list);
		// 260 frames pass before any input; WinAndConfirm and the credits test wait the same after
		// their own startGame calls.
		GameFixture.Frames(260);
	}

	static void Walk(int player, string axis, float value, int frames)
	{
		// The axis is held for the given number of frames and then zeroed, so the robot stops. For
		// example, 25 frames is about 0.42 s of full stick.
		ReInput.players.GetPlayer(player).SetAxis(axis, value);
		GameFixture.Frames(frames);
		ReInput.players.GetPlayer(player).SetAxis(axis, 0f);
	}

	// every robot one square towards its goal circle (players 0 and 1 up, 2 and 3 down)
	static void WalkToGoals(int players)
	{
		for (int p = 0; p < players; p++)
		{
			// Red and blue start below their goals, so they push up (+1); yellow and green start
			// in the top row above theirs, so they push down (-1). 30 frames moves each robot one
			// square.
			ReInput.players.GetPlayer(p).SetAxis("Move Vertical", p < 2 ? 1f : -1f);
		}
		GameFixture.Frames(30);
		for (int p = 0; p < players; p++)
		{
			ReInput.players.GetPlayer(p).SetAxis("Move Vertical", 0f);
		}
	}

	// a story room started, won and its lab report confirmed
	static void WinAndConfirm(int roomIndex)
	{
		// Starts the room on the already running engine, without a reboot.
		engine.startGame(GAMETYPE.twoP, roomIndex, "twoP");
		GameFixture.Frames(260);
		WalkToGoals(2);
		// 120 frames covers the win state and the lab report's arrival; the goal test sees the
		// report 20 + 100 frames after the walk. ActionX then confirms the report.
		GameFixture.Frames(120);
		GameFixture.Press(0, "ActionX");
		GameFixture.Frames(10);
	}

	/// <summary>
	/// Red goes from (-2,-2) right and then up, reaching the red plate at (-1,-1).
	/// </summary>
	static void RedOnThePlate()
	{
		Walk(0, "Move Horizontal", 1f, 25);
		Walk(0, "Move Vertical", 1f, 25);
	}

	static void RedIntoTheSpike()
	{
		// Both axes are held together, so red heads diagonally from (-2,-2) towards the spike at
		// (0,0).
		ReInput.players.GetPlayer(0).SetAxis("Move Horizontal", 1f);
		ReInput.players.GetPlayer(0).SetAxis("Move Vertical", 1f);
		// Stops on the frame red dies, or after 200 frames, so callers see the fail state from its
		// start.
		for (int i = 0; i < 200 && !Bot(INTERACTION_COLOR.red).isDead; i++)
		{
			GameFixture.Frames(1);
		}
		ReInput.players.GetPlayer(0).SetAxis("Move Horizontal", 0f);
		ReInput.players.GetPlayer(0).SetAxis("Move Vertical", 0f);
	}

	/// <summary>
	/// The child is positioned relative to its parent, because SetParent is called with
	/// worldPositionStays false. It is put on the "solid" layer; the final-trigger test moves its
	/// collider back to layer 0.
	/// </summary>
	static T Child<T>(Transform parent, string name, Vector3 position) where T : Component
	{
		GameObject GO = new GameObject(name);
		GO.transform.SetParent(parent, false);
		GO.transform.localPosition = position;
		GO.layer = LayerMask.NameToLayer("solid");
		return GO.AddComponent<T>();
	}

	static T Live<T>(string name) where T : Component
	{
		// Searches the built room rather than the dressed prefab; First throws if no component has
		// that name.
		return room.GetComponentsInChildren<T>().First(c => c.name == name);
	}

	[Fact]
	public void RobotsMoveOnTheirControllersAxesHoverAndEmote()
	{
		// Only one joystick, so pad 0's right stick ("Alt" axes) drives blue.
		Play(1, joysticks: 1);
		GE_PlayerBase red = Bot(INTERACTION_COLOR.red);
		GE_PlayerBase blue = Bot(INTERACTION_COLOR.blue);
		Walk(0, "Move Horizontal", 1f, 30);
		// Red has left its spawn x of -2, while blue is still at 2 to one decimal place.
		Assert.True(red.x > -1.5f);
		Assert.Equal(2f, blue.x, 1);
		// one pad: blue is on player 0's right stick
		Walk(0, "Alt Vertical", 1f, 30);
		Assert.True(blue.z > -1.5f);
		// player 1's stick takes blue; either axis of pad 0's right stick takes it back
		Walk(1, "Move Horizontal", -1f, 20);
		Walk(0, "Alt Vertical", -1f, 30);
		Assert.True(blue.z < -1.5f);
		Assert.True(red.isOnGround && blue.isOnGround);
		// Both robots are on the ground with y between -0.45 and 0.
		Assert.InRange(red.y, -0.45f, 0f);
		// the pad's emotes go to the robot it moved last
		ReInput.players.GetPlayer(0).SetButton("ActionSquare", true);
		GameFixture.Frames(5);
		// The emote button is held without being released, and the emote shows on blue, the robot
		// pad 0 moved last, not on red.
		Assert.Equal(EYE_STATE.freight, blue.eyes[0].currentState);
		Assert.True(blue.activationLight.activeSelf);
		Assert.NotEqual(EYE_STATE.freight, red.eyes[0].currentState);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void ARobotOnTheSpikeDiesTheDeathIsCountedAndTheRoomResets()
	{
		Play(1);
		RedIntoTheSpike();
		Assert.True(Bot(INTERACTION_COLOR.red).isDead);
		// Red died near the spike's x of 0.
		Assert.InRange(Bot(INTERACTION_COLOR.red).x, -0.8f, 0.8f);
		Assert.Equal(ENGINESTATE.failState, engine.CurrentState);
		Assert.Equal(1, engine.redDeathsInLevel);
		Assert.Equal(1, engine.totalDeathsInLevel);
		Assert.Equal(1, GE_Settings.totalDeaths);
		GameFixture.Frames(5);
		// Five frames after the death, the current screen shows the death counter as "01".
		Assert.Contains("01", Texts());
		// The fail state still holds 85 frames after the death and has ended by 95, when the room
		// has reset once.
		GameFixture.Frames(80);
		Assert.Equal(ENGINESTATE.failState, engine.CurrentState);
		GameFixture.Frames(10);
		Assert.Equal(ENGINESTATE.gameplay, engine.CurrentState);
		Assert.Equal(1, engine.roomResetCount);
		Assert.False(Bot(INTERACTION_COLOR.red).isDead);
		// Red is back at its spawn x of -2.
		Assert.Equal(-2f, Bot(INTERACTION_COLOR.red).x, 1);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void RedOnThePlateRaisesTheRedMoverAndTheRayBarrierThatKillsBlue()
	{
		Play(1);
		Transform mover = Live<GE_TriggeredMover>("redMover").transform;
		// The red mover starts at y -1 and reaches y 0 within 60 frames of red standing on the
		// plate.
		Assert.Equal(-1f, mover.position.y, 2);
		RedOnThePlate();
		GameFixture.Frames(60);
		Assert.True(room.IsColorTriggered(INTERACTION_COLOR.red));
		Assert.Equal(0f, mover.position.y, 2);
		// From x 2, blue walks left for 40 frames into the barrier.
		Walk(1, "Move Horizontal", -1f, 40);
		Assert.True(Bot(INTERACTION_COLOR.blue).isDead);
		Assert.Equal(1, engine.blueDeathsInLevel);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void EveryRobotOnItsGoalWinsSavesAndTheLabReportLeadsToTheNextRoom()
	{
		Play(1);
		// Taken before the win, because the room changes afterwards.
		string prefabName = room.level.prefabName;
		RedIntoTheSpike();
		// 150 frames covers the reset after the death, which the spike test times at under 95
		// frames.
		GameFixture.Frames(150);
		WalkToGoals(2);
		GameFixture.Frames(20);
		Assert.Equal(ENGINESTATE.winState, engine.CurrentState);
		GameFixture.Frames(100);
		Assert.IsType<UI_Screen_LabReport>(GameFixture.Screen);
		Assert.Contains("SATISFACTORY", Texts());
		Assert.Contains("FLAWLESS", Texts());
		GameFixture.Press(0, "ActionX");
		GameFixture.Frames(10);
		Assert.IsType<UI_Screen_Gameplay>(GameFixture.Screen);
		// The confirm moves on to playlist entry 2, and the built room carries that entry's prefab
		// name.
		Assert.Equal(2, engine.roomNum);
		Assert.Equal(DLevel.GetLevelPlaylist("twoP")[2].prefabName, room.name);
		// Restarting on the same save folder reloads the user data, so the asserts that follow
		// show what the win saved: the time, one red death and no blue deaths.
		GameFixture.Restart();
		Assert.InRange(GE_Settings.getLevelTime(prefabName, 0), 1, 10);
		Assert.Equal(1, GE_Settings.getNumDeaths(prefabName, INTERACTION_COLOR.red, 0));
		Assert.Equal(0, GE_Settings.getNumDeaths(prefabName, INTERACTION_COLOR.blue, 0));
		Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("levelsCompleteStory"));
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void TheLastStoryRoomFadesOutToTheEndCredits()
	{
		Play(79);
		// a death there gives the bad ending (after a longer fade delay) only for that game
		RedIntoTheSpike();
		GameFixture.Frames(100);
		engine.startGame(GAMETYPE.twoP, 79, "twoP");
		GameFixture.Frames(260);
		WalkToGoals(2);
		// 1500 frames (25 s) after reaching the goals, the screen is fading out; 600 more frames
		// (10 s) bring the end credits.
		GameFixture.Frames(1500);
		Assert.True(UI_Screen_Gameplay.instance.isFadingOut);
		GameFixture.Frames(600);
		Assert.IsType<UI_Screen_EndCredits>(GameFixture.Screen);
		Assert.Equal("good", GameFixture.Screen.customInputVal);
		// the credits' achievement, 10 s in, is kept
		GameFixture.Frames(620);
		GameFixture.Restart();
		Assert.True(Achieved("viewcredits"));
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void TheLastPartyRoomEndsInGameOver()
	{
		// The last fourP room, with four joysticks and four robots walking to their goals.
		Play(39, "fourP", GAMETYPE.fourP, 4);
		string prefabName = room.level.prefabName;
		WalkToGoals(4);
		GameFixture.Frames(120);
		Assert.IsType<UI_Screen_GameOver>(GameFixture.Screen);
		Assert.Contains("TEST COMPLETE", Texts());
		Assert.Contains("0", Texts());
		Assert.Contains(Texts(), t => t.StartsWith("00:0"));
		GameFixture.Restart();
		Assert.InRange(GE_Settings.getLevelTime(prefabName, 0), 1, 10);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void StoryCutscenesAndEmailsPlayBeforeTheirRooms()
	{
		Play(0);
		// Room 0 opens the command prompt screen before any room is built; Return continues into
		// the first room.
		Assert.IsType<UI_Screen_CommandPrompt_Connected>(GameFixture.Screen);
		Assert.Null(room);
		GameFixture.Key(KeyCode.Return);
		GameFixture.Frames(10);
		Assert.IsType<UI_Screen_Gameplay>(GameFixture.Screen);
		Assert.Equal("twoPlayer_01_circles", room.name);
		// the room before an email, won: the lab report's confirm opens the email, then its room
		WinAndConfirm(13);
		Assert.IsType<UI_Screen_Email>(GameFixture.Screen);
		Assert.Equal("email_lunchTheft", GameFixture.Screen.customInputVal);
		// confirmed in the email's last second: its room is built once
		GameFixture.Frames(18 * 60 + 20);
		GameFixture.Key(KeyCode.Return);
		GameFixture.Frames(10);
		Assert.IsType<UI_Screen_Gameplay>(GameFixture.Screen);
		Assert.Equal("twoPlayer_14_orbital", room.name);
		GE_DeathRoom built = room;
		// 90 frames later the same room object is still current, so it was not built a second
		// time.
		GameFixture.Frames(90);
		Assert.Same(built, room);
		// the next room's email is for another build: the lab report's confirm starts that room
		DLevel next = DLevel.GetLevelPlaylist("twoP")[2];
		string cutsceneId = next.cutsceneId;
		// The cutscene id is changed on the playlist entry object; finally puts it back even if an
		// assertion throws.
		next.cutsceneId = "email_kindaFunny";
		try
		{
			WinAndConfirm(1);
			Assert.Equal(next.prefabName, room.name);
			Assert.Equal(ENGINESTATE.gameplay, engine.CurrentState);
		}
		finally
		{
			next.cutsceneId = cutsceneId;
		}
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void SoundsVoicesAndMusicPlayBySheetIdWithTheUsersVolumes()
	{
		MGTime.Unpause();
		GameFixture.Boot();
		// The volumes are saved for user 0, and the restart that follows loads them back from the
		// same folder.
		UserDataManager.PrimaryUser.SetFloat("sfxVol", 0.3f);
		UserDataManager.PrimaryUser.SetFloat("musicVol", 0.4f);
		GE_Settings.narrationVol = 0.6f;
		UserDataManager.SaveUserData(0);
		GameFixture.Restart();
		GameFixture.Frames(30);
		MGSoundObj death = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound["death"]);
		Assert.True(death.aSource.isPlaying);
		// A sound's volume is the user's sfx volume times the sheet entry's volume, here 0.3 ×
		// death.volume.
		Assert.Equal(0.3f * UnitySheetsData.Sound.death.volume, death.aSource.volume, 3);
		MGSoundManager.instance.PlayVoice("DS_getToTheCircles");
		Assert.True(MGSoundManager.instance.voicePlaying);
		Assert.Equal("DS_getToTheCircles", MGSoundManager.instance.currentVoiceObj.soundName);
		Assert.Equal(0.6f, MGSoundManager.instance.currentVoiceObj.aSource.volume, 3);
		MGSoundManager.instance.setMusic("ds_CreditsGood");
		// The music source is found among AppMain's AudioSources by the name of its clip.
		AudioSource music = AppMain.instance.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "ds_CreditsGood");
		Assert.True(music.isPlaying);
		Assert.Equal(0.4f, music.volume, 3);
		// a loop attached to an object, stopped by name or faded out, starts again from that object
		MGSoundManager sounds = MGSoundManager.instance;
		MGBaseObject source = new GameObject("loopSource").AddComponent<MGBaseObject>();
		string loop = UnitySheetsData.Sound.hydraulicOn.files[0];
		MGSoundObj hum = sounds.startAttachedLoop(source, loop, 1f);
		sounds.stopLoopByName(loop);
		Assert.False(hum.aSource.isPlaying);
		// Starting the loop again from the same source plays hum's AudioSource again, so the
		// earlier sound object is reused.
		sounds.startAttachedLoop(source, loop, 1f);
		Assert.True(hum.aSource.isPlaying);
		// a fade to silence that the frames overrun
		sounds.fadeSoundToTargetVol(hum, 0f, 0.11f);
		// 12 frames is 0.2 s, longer than the 0.11 s fade, so the volume ends at exactly 0 and
		// playback stops.
		GameFixture.Frames(12);
		Assert.Equal(0f, hum.volume);
		Assert.False(hum.aSource.isPlaying);
		sounds.startAttachedLoop(source, loop, 1f);
		Assert.True(hum.aSource.isPlaying);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void BestTimeKeepsTheMinimumAndTheFirstClearCountsOnce()
	{
		Play(1);
		DLevel level = room.level;
		GE_Settings.setLevelTime(level, 40, GAMETYPE.twoP);
		// A slower time of 55 leaves the best time at 40; a faster 30 replaces it.
		GE_Settings.setLevelTime(level, 55, GAMETYPE.twoP);
		Assert.Equal(40, GE_Settings.getLevelTime(level.prefabName, 0));
		GE_Settings.setLevelTime(level, 30, GAMETYPE.twoP);
		Assert.Equal(30, GE_Settings.getLevelTime(level.prefabName, 0));
		// After three calls for the same room, the story completion count and the highest level
		// completed are still 1.
		Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("levelsCompleteStory"));
		Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("playListHighestLevelCompleted_twoP"));
		Assert.True(Achieved("story_1"));
		Assert.False(Achieved("story_10"));
	}

	[Fact]
	public void PerfectStreaksGrowPerNewRoomAndResetOnADeath()
	{
		Play(1);
		GE_Settings.IncrementPerfectLevels("roomA");
		GE_Settings.IncrementPerfectLevels("roomA");
		GE_Settings.IncrementPerfectLevels("roomB");
		// roomA, roomA, roomB gives a streak of 2, because a room already in the streak does not
		// count again.
		Assert.Equal(2, UserDataManager.PrimaryUser.GetInt("perfectLevelStreak"));
		Assert.False(Achieved("perfect_3"));
		GE_Settings.IncrementPerfectLevels("roomC");
		Assert.True(Achieved("perfect_3"));
		// A death sets the streak to 0 and clears the stored room list, so roomA counts again
		// afterwards.
		engine.addToDeathCount(INTERACTION_COLOR.blue, 0);
		Assert.Equal(0, UserDataManager.PrimaryUser.GetInt("perfectLevelStreak"));
		Assert.Equal(string.Empty, UserDataManager.PrimaryUser.GetString("perfectStreakLevels"));
		GE_Settings.IncrementPerfectLevels("roomA");
		Assert.Equal(1, UserDataManager.PrimaryUser.GetInt("perfectLevelStreak"));
	}

	[Fact]
	public void DeathsCountPerColourAndUnlockTheirAchievements()
	{
		Play(1);
		foreach (INTERACTION_COLOR c in new[] { INTERACTION_COLOR.red, INTERACTION_COLOR.blue, INTERACTION_COLOR.blue, INTERACTION_COLOR.yellow, INTERACTION_COLOR.green, INTERACTION_COLOR.any })
		{
			engine.addToDeathCount(c, 0);
		}
		// "any" adds to no colour count and not to the level total of 5, but it is counted in
		// totalDeaths, deathsInSession and deathsStory, all 6.
		Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { engine.redDeathsInLevel, engine.blueDeathsInLevel, engine.yellowDeathsInLevel, engine.greenDeathsInLevel });
		Assert.Equal(5, engine.totalDeathsInLevel);
		Assert.Equal(6, GE_Settings.totalDeaths);
		Assert.Equal(6, GE_Settings.deathsInSession);
		Assert.Equal(6, UserDataManager.PrimaryUser.GetInt("deathsStory"));
		for (int i = 0; i < 3; i++)
		{
			engine.addToDeathCount(INTERACTION_COLOR.red, 0);
		}
		// With 6 + 3 = 9 deaths, deaths_10 is still locked; the 10th unlocks it, whereas the level
		// total is only 9 at that point.
		Assert.False(Achieved("deaths_10"));
		engine.addToDeathCount(INTERACTION_COLOR.red, 0);
		Assert.True(Achieved("deaths_10"));
		// deathlevel_50 follows the level total: locked at 49 and unlocked by the 50th death in
		// the level.
		while (engine.totalDeathsInLevel < 49)
		{
			engine.addToDeathCount(INTERACTION_COLOR.red, 0);
		}
		Assert.False(Achieved("deathlevel_50"));
		engine.addToDeathCount(INTERACTION_COLOR.red, 0);
		Assert.True(Achieved("deathlevel_50"));
	}

	[Fact]
	public void PlateTriggersLastATenthOfASecond()
	{
		Play(1);
		room.triggerByColor(INTERACTION_COLOR.red);
		Assert.True(room.IsColorTriggered(INTERACTION_COLOR.red));
		Assert.False(room.IsColorTriggered(INTERACTION_COLOR.blue));
		GameFixture.Frames(5);
		// A trigger still holds 5 frames after it is set and is gone by 7, so it lasts about 6
		// frames, a tenth of a second.
		Assert.True(room.IsColorTriggered(INTERACTION_COLOR.red));
		GameFixture.Frames(2);
		Assert.False(room.IsColorTriggered(INTERACTION_COLOR.red));
	}

	[Fact]
	public void TrapDoorsAndMoversFollowTheirColoursTrigger()
	{
		Play(1, dress: prefab => {
			foreach (DROP_TYPE dropType in new[] { DROP_TYPE.trigger, DROP_TYPE.inverseTrigger })
			{
				// The trigger door sits at z 1 and the inverse door at z 2. A trigger door starts
				// at 0° and an inverse door at 270°.
				GE_TrapDoor door = Child<GE_TrapDoor>(prefab, "door_" + dropType, new Vector3(-3f, -0.5f, dropType == DROP_TYPE.trigger ? 1f : 2f));
				door.interactionColor = INTERACTION_COLOR.red;
				door.dropType = dropType;
				door.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			}
		});
		Transform mover = Live<GE_TriggeredMover>("redMover").transform;
		Transform door = Live<GE_TrapDoor>("door_trigger").transform;
		Transform inverse = Live<GE_TrapDoor>("door_inverseTrigger").transform;
		Assert.Equal(0f, door.eulerAngles.x, 1);
		Assert.Equal(270f, inverse.eulerAngles.x, 1);
		// Red is retriggered every frame so that the trigger never lapses; after 30 frames the
		// doors have swapped angles and the mover is about halfway, near y -0.5.
		for (int i = 0; i < 30; i++)
		{
			room.triggerByColor(INTERACTION_COLOR.red);
			GameFixture.Frames(1);
		}
		Assert.Equal(270f, door.eulerAngles.x, 1);
		Assert.Equal(0f, inverse.eulerAngles.x, 1);
		Assert.InRange(mover.position.y, -0.6f, -0.4f);
		for (int i = 0; i < 40; i++)
		{
			room.triggerByColor(INTERACTION_COLOR.red);
			GameFixture.Frames(1);
		}
		// After 70 frames of triggering, the mover has reached y 0.
		Assert.Equal(0f, mover.position.y, 2);
		// untriggered: the mover heads back after its tenth of a second, the doors after their half second
		GameFixture.Frames(20);
		Assert.True(mover.position.y < -0.1f);
		Assert.Equal(270f, door.eulerAngles.x, 1);
		GameFixture.Frames(30);
		Assert.Equal(0f, door.eulerAngles.x, 1);
		Assert.Equal(270f, inverse.eulerAngles.x, 1);
		GameFixture.Frames(60);
		Assert.Equal(-1f, mover.position.y, 2);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void ARobotRidesTheMovingPlatformItStandsOnAndAutoMoversKeepTheirSpeed()
	{
		Play(1, dress: prefab => {
			// Blue's mover travels from local z -2 to z 1. Its platform collider sits one unit
			// below the mover, at the height a robot stands on.
			GE_TriggeredMover mover = Child<GE_TriggeredMover>(prefab, "blueMover", new Vector3(3f, 0f, -2f));
			mover.interactionColor = INTERACTION_COLOR.blue;
			mover.useLocal = true;
			mover.activatedPosition = new Vector3(3f, 0f, 1f);
			BoxCollider platform = Child<GE_MovingPlatform>(mover.transform, "platform", Vector3.zero).gameObject.AddComponent<BoxCollider>();
			platform.center = new Vector3(0f, -1f, 0f);
			GE_AutoMover auto = Child<GE_AutoMover>(prefab, "autoMover", new Vector3(-4f, -3f, 0f));
			auto.moveBy = Vector3.right;
			auto.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		});
		Transform auto = Live<GE_AutoMover>("autoMover").transform;
		// Blue walks right from x 2 onto the mover's square at x 3.
		Walk(1, "Move Horizontal", 1f, 25);
		GameFixture.Frames(20);
		float autoX = auto.position.x;
		for (int i = 0; i < 80; i++)
		{
			room.triggerByColor(INTERACTION_COLOR.blue);
			GameFixture.Frames(1);
			if (i == 59)
			{
				// After 60 frames, one second, the auto mover has moved exactly its moveBy of one
				// unit.
				Assert.Equal(1f, auto.position.x - autoX, 2);
			}
		}
		Assert.Equal(1f, Live<GE_MovingPlatform>("platform").transform.position.z, 2);
		// Blue ends at z 1 with the platform, so it rode the mover.
		Assert.Equal(1f, Bot(INTERACTION_COLOR.blue).z, 1);
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void TheFinalLevelTriggerEndsTheGameOnlyWithBothRobotsOnIt()
	{
		Play(1, dress: prefab => {
			BoxCollider trigger = Child<GE_FinalLevelTrigger>(prefab, "finalTrigger", new Vector3(0f, 0f, -2f)).gameObject.AddComponent<BoxCollider>();
			// Layer 0 rather than "solid", and a trigger collider 2 units wide across z -2, so
			// robots walk into it and are not blocked.
			trigger.gameObject.layer = 0;
			trigger.isTrigger = true;
			trigger.size = new Vector3(2f, 1f, 0.5f);
		});
		// red touches it and leaves before blue comes
		Walk(0, "Move Horizontal", 1f, 30);
		Walk(0, "Move Horizontal", -1f, 30);
		Walk(1, "Move Horizontal", -1f, 30);
		GameFixture.Frames(10);
		// Red touching the trigger alone, then leaving, does not set the "endOfGame" tag.
		Assert.False(room.tagIsTriggered("endOfGame"));
		// both on it
		Walk(0, "Move Horizontal", 1f, 30);
		GameFixture.Frames(10);
		Assert.True(room.tagIsTriggered("endOfGame"));
		Assert.Equal(0, StandIn.exceptionCount);
	}

	[Fact]
	public void LevelObjectsKeepTheirPlaceTurnedOrUnderAMovedGroup()
	{
		Play(1, dress: prefab => {
			// The holo cube is turned 90° about y.
			Child<GE_HoloCube>(prefab, "holo", new Vector3(-3f, 0f, 2f)).transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
			Transform group = Child<Transform>(prefab, "group", new Vector3(0f, 0f, 3f));
			Child<MeshRenderer>(group, "groupFloor", Vector3.zero).gameObject.AddComponent<GE_FloorSquare>();
		});
		// the holo cube's sides face as the cube is turned
		Transform holo = Live<GE_HoloCube>("holo").transform;
		// The cube's grandchild faces the same way as the turned cube.
		Assert.True(Vector3.Dot(holo.GetChild(0).GetChild(0).forward, holo.forward) > 0.99f);
		// a floor square is found at its world position
		Assert.Same(Live<GE_FloorSquare>("groupFloor"), room.getWorldBlockAt(0f, 0f, 3f));
		Assert.Equal(0, StandIn.exceptionCount);
	}
}
