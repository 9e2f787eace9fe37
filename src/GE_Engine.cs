/*
 * Runs one play session as a chain of rooms. It builds an ordered room playlist for the chosen
 * game type and creates one room instance at a time. A small state machine (gameplay, fail, win,
 * wait) is driven by SetState, which picks the per-frame handler that Update calls. Per-color
 * death counts and the room and session timers feed player ratings, saved statistics, analytics
 * events and voice-over triggers, and the voice-over triggers only run on the "twoP" playlist.
 * startGame and loadNextRoom may open a cutscene or email screen before any room exists, and
 * OnCutsceneFinished then builds the room. init must run first because it publishes the static
 * instance that the static accessors read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Rewired;

public class GE_Engine : MGCoreSystem{

	//static access
	private static GE_Engine _instance;
	public static GE_Engine instance{get{return _instance;}}

	/// <summary>
	/// Starts with an empty delegate so SetState can raise it without a null check when nothing is
	/// subscribed. It is raised before _currentState changes, so a handler that reads CurrentState
	/// still sees the previous state.
	/// </summary>
	public static event Action<ENGINESTATE> EngineStateChanged = delegate {};

	public GE_RoomCamera roomCam;

    public ENGINESTATE CurrentState { get { return _currentState; } }

    private GAMETYPE _currentGameType;
    public GAMETYPE currentGameType { get { return _currentGameType; } }
    /// <summary>
    /// Playlist tag. It is compared against "twoP" throughout to gate the cutscene, email and
    /// voice-over behaviour, separately from the game type.
    /// </summary>
    public string _currentLevelList;

    /// <summary>
    /// Index into _roomList of the room being played. winLoop and levelSkip advance it, and only
    /// levelSkip wraps it around.
    /// </summary>
    private int _roomNum;

    private GE_DeathRoom _currentRoom;
    public GE_DeathRoom currentRoom { get { return _currentRoom; } }

    public int roomNum { get { return _roomNum; } }
    public int roomsTotal { get { return _roomList.Count; } }

    /// <summary>
    /// Filled from DLevel.GetLevelPlaylist in startGame and cleared there first, so it holds only
    /// the current session's rooms.
    /// </summary>
    private List<DLevel> _roomList = new List<DLevel>();

    private ENGINESTATE _currentState = ENGINESTATE.wait;



    /// <summary>
    /// Decremented every frame in Update whatever the state. The fail and win states set it to 1.5
    /// seconds, and their loops act once it drops below zero.
    /// </summary>
    private float _subStateTimer;
        
    /// <summary>
    /// Per-frame handler chosen by SetState. When it is null, Update runs no state logic.
    /// </summary>
    private System.Action _stateLoop;

    
    private float _sessionTime;
    public float sessionTime{get{return _sessionTime;}}
    
    private float _roomTime;
    public float roomTime{get{return _roomTime;}}

    /// <summary>
    /// Cleared when a fresh room is created and incremented on each reset of the same room.
    /// </summary>
    public int roomResetCount = 0;
    public float finalFadeoutDelay;
    /// <summary>
    /// Incremented on each entry to failState and sent as the deaths metric in fail and win
    /// analytics. It is zeroed on startGame and for each fresh room.
    /// </summary>
    public int numFailsPerRoom;

	public int redDeathsInLevel;
	public int blueDeathsInLevel;
	public int yellowDeathsInLevel;
	public int greenDeathsInLevel;
	/// <summary>
	/// Sum of the four color counters. Deaths reported with INTERACTION_COLOR.any are not included.
	/// </summary>
	public int totalDeathsInLevel{get{return redDeathsInLevel + blueDeathsInLevel + yellowDeathsInLevel + greenDeathsInLevel;}}
	
    public bool playedIntroVO = false;
    public bool playRandomIntro = false;
    /// <summary>
    /// Cleared for each fresh room. It lets the first too-many-deaths line play even when the count
    /// is off the 10, 16, 22 schedule.
    /// </summary>
    private bool firstTooManyDeathsVOPlayed = false;

    public bool triggeredLevelEvent = false;
    public bool endedLevelEvent = false;

    public bool playedTriggerVO = false;

    public bool finalGoodEnding = true;

    /// <summary>
    /// Adds seconds while either of the first two players has a positive idleTimer. It drops to
    /// zero when neither does or when an inactivity line plays.
    /// </summary>
    public float idleVOTimer = 0f;

    /// <summary>
    /// Seconds of room time before the intro line plays. createRoom picks it again for each fresh
    /// room.
    /// </summary>
    public float introWaitTime = 1.5f;

    private bool playedInitialIdleVO = false;
    /// <summary>
    /// Seconds of idleness, both for the shared timer and for each player's own timer, before an
    /// inactivity line can play.
    /// </summary>
    private float minIdleTime = 45f;
    /// <summary>
    /// Subtracted from 180, so the mid-level line becomes eligible after 178 seconds of room time.
    /// </summary>
    private float repeatTime = 2f;

    public bool playedMidLevelVO = false;

    /// <summary>
    /// Time.time of the last mid-level attempt, used to keep attempts at least 30 seconds apart.
    /// </summary>
    private float lastTryTime = 0;

    public bool playedEarlyDeathVO = false;
    public static GAMETYPE CurrentGameType{get{return _instance.currentGameType;}}
    public static string CurrentLevelList{get{return _instance._currentLevelList;}}
    public override void init()
    {
        // Set before base.init and before the callbacks are registered, so code reached from those
        // calls can already use instance.
        _instance = this;

        base.init();

		addSubSystem<GE_FXManager>();

		UserDataManager.Instance.usersChangedCallback += OnUsersChanged;
		UserDataManager.Instance.controllerDisconnectedCallback += OnControllerDisconnected;
    }

	//core start
	public void startGame( GAMETYPE inMode, int startingRoomOffset, string listTag ){

		// If the two-player list is in use outside auto-start and the first room has a cutscene or
		// email, the method opens that screen and returns before any room exists. Otherwise it
		// creates the room and enters gameplay.
		Debug.Log( "start game" );

        GE_Settings.resetSession();
        AudioTriggerManager.Instance.Init();

        // An empty tag falls back to the mode's name. For example, twoP with "" becomes "twoP", so
        // the two-player-only branches below and elsewhere apply.
        if (listTag == string.Empty)
        {
            if (inMode == GAMETYPE.twoP)
            {
                listTag = "twoP";
            }
            else
            {
                listTag = "fourP";
            }
        }

        _roomList.Clear();

        _sessionTime = 0f;

		// Used unchecked as an index here and in createRoom, so it must lie between 0 and the
		// playlist count minus one.
		_roomNum = startingRoomOffset;

        System.Collections.Generic.Dictionary<int, string> paramDict = new System.Collections.Generic.Dictionary<int, string>();
        paramDict.Add((int)MGAnalytics.DIMENSIONS.GAMETYPE, inMode.ToString());

        MGAnalytics.trackEvent("Game", "Start", "Session", paramDict);

        numFailsPerRoom = 0;
        finalGoodEnding = true;

        _currentGameType = inMode;
        _currentLevelList = listTag;


        List<DLevel> roomListBase = new List<DLevel>();
        
		// Both known modes load the same way. Any other mode leaves the list empty, and createRoom
		// then logs an error and builds nothing.
		switch( inMode ){
		case GAMETYPE.twoP:
            roomListBase = DLevel.GetLevelPlaylist(listTag);
            _roomList.AddRange(roomListBase);
			break;
		case GAMETYPE.fourP:
            roomListBase = DLevel.GetLevelPlaylist(listTag);
            Debug.Log("roomListBase.Count: " + roomListBase.Count);
            _roomList.AddRange(roomListBase);
			break;
		default:
			Debug.LogError( "bad game type: " + inMode );
			break;
		}

        // The first room's cutsceneId is looked up first as a cutscene and then as an email. An
        // email with a special build flag is shown only when the app's flag is set and equal to
        // it.
        if (listTag == "twoP" && !AppMain.instance.autoStart)
        {
            DLevel level = _roomList[_roomNum];
            DCutscene firstCutscene = UnitySheetsData.Cutscene[level.cutsceneId];
            if (firstCutscene != null)
            {
                UI_MenuSystem.instance.openUIScreen<UI_Screen_CommandPrompt_Connected>(firstCutscene.id);
                return;
            }

            DEmail firstEmail = UnitySheetsData.Email[level.cutsceneId];
            if (firstEmail != null)
            {
                if (string.IsNullOrEmpty(firstEmail.specialBuildFlag))
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(firstEmail.id);
                    return;
                }
                else
                {
                    if (!string.IsNullOrEmpty(AppMain.instance.specialBuildFlag) && AppMain.instance.specialBuildFlag == firstEmail.specialBuildFlag)
                    {
                        UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(firstEmail.id);
                        return;
                    }
                }
            }


        }


        // Built as a fresh room, so the death counters, room time and per-room voice-over flags
        // are cleared.
        createRoom( false );
        roomCam.linkedCamera.transparencySortMode = TransparencySortMode.Perspective;

        SetState( ENGINESTATE.gameplay );
	}

    /// <summary>
    /// Completes the start that startGame or loadNextRoom deferred. It shows the gameplay screen,
    /// builds the room at _roomNum as a fresh room and enters gameplay.
    /// </summary>
    public void OnCutsceneFinished()
    {
        UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.newLevel);
        createRoom(false);
        roomCam.linkedCamera.transparencySortMode = TransparencySortMode.Perspective;
        SetState(ENGINESTATE.gameplay);
    }

    /// <summary>
    /// Called every gameplay frame and only acts on the two-player list. It reads players[0] and
    /// players[1], so the room needs at least two players.
    /// </summary>
    public void TryPlayIdleVO()
    {
        if(_currentLevelList != "twoP") return;

        if (currentRoom.players[0].idleTimer > 0f ||
            currentRoom.players[1].idleTimer > 0f)
        {
            idleVOTimer += MGTime.deltaTime;
        }
        else
        {
            idleVOTimer = 0f;
        }

        // The shared timer keeps growing while a voice plays; only the playback waits.
        if (MGSoundManager.instance.voicePlaying) return;

        // For example, once idleVOTimer passes 45 and both players' idleTimer exceed 45, the
        // combined line plays. If only players[1] exceeds 45, the blue line plays. After any of
        // these lines the shared timer restarts from zero.
        if (idleVOTimer > minIdleTime)
        {
            if (currentRoom.players[0].idleTimer > minIdleTime && 
                currentRoom.players[1].idleTimer > minIdleTime)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_inactivity_redandblue);
                idleVOTimer = 0f;
                playedInitialIdleVO = true;
            }
            else if (currentRoom.players[0].idleTimer > minIdleTime)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_inactivity_red);
                idleVOTimer = 0f;
                playedInitialIdleVO = true;
            }
            else if (currentRoom.players[1].idleTimer > minIdleTime)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_inactivity_blue);
                idleVOTimer = 0f;
                playedInitialIdleVO = true;
            }
        }
    }

    /// <summary>
    /// Plays the mid-level line at most once per room, on the two-player list, for playlist indices
    /// up to 64.
    /// </summary>
    public void TryPlayMidLevelVO()
    {
        if (_currentLevelList != "twoP") return;

        int playlistIndex = currentRoom.level.GetPlaylistIndex();
        if (playlistIndex > 64) return;

        if (playedMidLevelVO) return;

        if (MGSoundManager.instance.voicePlaying) return;

        // Past 178 seconds, each attempt is a 50% roll and attempts are at least 30 seconds of
        // Time.time apart. For example, a failed roll at 178 s leads to the next roll near 208 s.
        if (roomTime > 180f - repeatTime)
        {
            //for rate limiting 
            float timeSinceLast = Time.time - lastTryTime;

            if (timeSinceLast < 30) return;

            lastTryTime = Time.time;

            if (UnityEngine.Random.value > 0.5f)
            {
                UnityEngine.Debug.Log("PLAYING MID LEVEL VO");
                playedMidLevelVO = true;
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_midLevel);
            }
        }
    }

    /// <summary>
    /// Chooses at most one death line per call, on the two-player list, for playlist indices up to
    /// 64, and never while another voice is playing.
    /// </summary>
    public void TryPlayDeathVO()
    {
        if (_currentLevelList != "twoP") return;

        int playlistIndex = currentRoom.level.GetPlaylistIndex();
        if (playlistIndex > 64) return;

        if (MGSoundManager.instance.voicePlaying) return;

        //CHANCE TO PLAY IF IT'S FIRST DEATH AND TIME IN LEVEL IS VERY EARLY:
        if (!playedEarlyDeathVO && roomTime < 30f)
        {
            // The first death within 30 seconds uses up the early-death chance even when its roll
            // fails. That death then returns without trying the general line.
            playedEarlyDeathVO = true;

            //20% chance to play, otherwise exit quietly
            if (UnityEngine.Random.value > 0.8f)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_diedAtStartOfLevel);
            }
            return;
        }
        
        //25% CHANCE TO PLAY GENERAL DEATH VO
        float chanceOfPlayingDeathSound = UnityEngine.Random.value;
        // Random.value lies in [0, 1], so values above 0.75 give about a one-in-four chance.
        if (chanceOfPlayingDeathSound > 0.75f)
        {
            MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_interrupt_death);
        }
    }
    /// <summary>
    /// Plays once per room after introWaitTime seconds of room time. The gate reads the level's own
    /// playlist field rather than _currentLevelList.
    /// </summary>
    public void TryPlayIntroVO()
    {
        if (currentRoom.level.playlist != "twoP") return;
        if (roomTime > introWaitTime && !playedIntroVO)
        {
            if(currentRoom.level != null &&
                (currentRoom.level.voType == DLevel.eVoType.START || 
                currentRoom.level.voType == DLevel.eVoType.FINALLEVEL || 
                currentRoom.level.voType == DLevel.eVoType.DECAL_SELECT)

                ){

                // START levels pass only the sound id. FINALLEVEL and DECAL_SELECT levels also
                // pass 0 as the second argument.
                if(currentRoom.level.voType == DLevel.eVoType.START){
                    MGSoundManager.instance.PlayVoice(currentRoom.level.voiceoverSoundId);
                }else{
                    MGSoundManager.instance.PlayVoice(currentRoom.level.voiceoverSoundId, 0);
                }
            }

            // Set by createRoom when a level has a voice-over type but neither a voiceover sound
            // nor a cutscene id. It plays in addition to any level line above.
            if (playRandomIntro)
            {
                MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_random_start);
            }

            playedIntroVO = true;
        }
    }
    /// <summary>
    /// Records one player's death by color and adds to the saved totals. It breaks perfect-level
    /// streaks and may trigger the too-many-deaths line or the 50-death achievement.
    /// </summary>
    public void addToDeathCount( INTERACTION_COLOR interactionColor, int userId ){        
        
        int requiredNumButtonPresses = 0;
        switch( interactionColor ){        
		case INTERACTION_COLOR.blue:            
            requiredNumButtonPresses = 1;
            break;
        case INTERACTION_COLOR.yellow:            
            requiredNumButtonPresses = 2;
            break;
		case INTERACTION_COLOR.green:            
            requiredNumButtonPresses = 3;
            break;
        }

		// INTERACTION_COLOR.any still reaches the saved totals below, but it adds to no per-level
		// counter.
		switch( interactionColor ){
		case INTERACTION_COLOR.any:
			break;
		case INTERACTION_COLOR.red:
			redDeathsInLevel ++;
			break;
		case INTERACTION_COLOR.blue:
			blueDeathsInLevel ++;
			break;
		case INTERACTION_COLOR.yellow:
			yellowDeathsInLevel ++;
			break;
		case INTERACTION_COLOR.green:
			greenDeathsInLevel ++;
			break;
		}

        GE_Settings.addDeathsTotal(currentGameType, userId);
        
        GE_Settings.ResetPerfectLevelStreaks();

        if (_currentLevelList == "twoP")
        {
            // The line becomes eligible at 10 or more deaths, or at more than 4 deaths once the
            // room has run past 300 seconds.
            if (totalDeathsInLevel >= 10 || (roomTime > 300f && totalDeathsInLevel > 4))
            {
                if (currentRoom.level.GetPlaylistIndex() < 64)
                {
                    // Plays at 10 deaths and then at every sixth death after that: 16, 22, 28 and
                    // so on. It also plays the first time the threshold is met off that schedule,
                    // for example at 5 deaths after 300 seconds.
                    if (totalDeathsInLevel == 10 || (totalDeathsInLevel - 10) % 6 == 0 || firstTooManyDeathsVOPlayed == false)
                    {
                        firstTooManyDeathsVOPlayed = true;
                        MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_tooManyDeaths);
                    }
                }
            }
        }

        // Uses >= 50, so the unlock call repeats on every death from the fiftieth on.
        if( totalDeathsInLevel >= 50 )
            CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.deathlevel_50);
    }

	/// <summary>
	/// Returns one rating per player in the order red, blue, yellow, green. The array has two
	/// entries for twoP and four otherwise, and the last two are filled only for fourP.
	/// </summary>
	public int[] GetPlayerRatings()
	{
		int[] ratings;
		if( currentGameType == GAMETYPE.twoP )
		{
			ratings = new int[2];
		}
		else
		{
			ratings = new int[4];
		}

		DLevel level = currentRoom.level;

        // The ratings come from the level's own GetPlayerRating, not from the private method
        // below.
        ratings[0] = level.GetPlayerRating(redDeathsInLevel);
        ratings[1] = level.GetPlayerRating(blueDeathsInLevel);
        if (currentGameType == GAMETYPE.fourP)
        {
            ratings[2] = level.GetPlayerRating(yellowDeathsInLevel);
            ratings[3] = level.GetPlayerRating(greenDeathsInLevel);
        }

        return ratings;
	}

    private int GetPlayerRating(int deaths)
    {
        // Maps deaths to a 0–4 rating: 0 gives 4, 1–2 give 3, 3–5 give 2, 6–8 give 1, and 9 or
        // more give 0.
        if (deaths == 0)
        {
            return 4;
        }
        else if (deaths < 3)
        {
            return 3;
        }
        else if (deaths < 6)
        {
            return 2;
        }
        else if (deaths < 9)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public void resetRoom()
    {
        // Rebuilds the same room as a reset, keeping the death counts and room time. Leaving
        // failState this way swaps failLoop for gameplayLoop.
        createRoom(true);
        SetState(ENGINESTATE.gameplay);
    }

	//gameplay loop
	private void createRoom( bool isResetting = true ){

		//dev/test bit: if there are no room entries, stop the game
        if (_roomList.Count < 1)
        {
            // With an empty playlist, nothing is built and the current room and state are left
            // unchanged.
            Debug.LogError("### no death rooms exist > gametype: " + _currentGameType);
            return;
        }
        // The steps run in this order: clear effects, destroy the old room, create the new one,
        // assign its level, reset or keep counters, set up the room, schedule the story event, set
        // intro timing, record lastLevel, then aim the camera.
        roomCam.isActive = true;

		GE_FXManager.instance.clearFX();

        GE_DeathRoom goalRoomInst = _roomList[_roomNum].GetDeathRoom();

        // A missing template only logs an error here; the auto-start override below may still
        // replace it.
        if (goalRoomInst == null) Debug.LogError("COULD NOT FIND DEATH ROOM WITH NAME: " + _roomList[_roomNum].prefabName);

        if (AppMain.instance.autoStart && AppMain.instance.autoStartRoom != null)
        {
            goalRoomInst = AppMain.instance.autoStartRoom;
            Debug.Log(">>> AppMain.instance.autoStartRoom: " + AppMain.instance.autoStartRoom.gameObject.activeSelf);
        }

		// The previous room is destroyed before the next is created, so only one room instance is
		// kept at a time.
		if( _currentRoom != null ){
			_currentRoom.destruct();
		}

        _currentRoom = createObj<GE_DeathRoom>(goalRoomInst.transform);
        // Copies the template's name because the story-scripting lookup, the analytics labels and
        // the lastLevel record all match on it.
        _currentRoom.name = goalRoomInst.name;

        // analytics
		System.Collections.Generic.Dictionary<int, string> paramDict = 
			new System.Collections.Generic.Dictionary<int, string>();
		paramDict.Add((int)MGAnalytics.DIMENSIONS.GAMETYPE, instance.currentGameType.ToString());

		// The analytics label is built from the last two underscore-separated parts of the room
		// name. For example, "Room_A_3_2" gives "3 2".
		string[] brokenString = _currentRoom.name.Split(new char[] {'_'});

		MGAnalytics.trackEvent("Game", "Start Level", brokenString[brokenString.Length - 2] + " " + brokenString[brokenString.Length - 1], paramDict);

        if (AppMain.instance.autoStart)
        {
            UnityEngine.Debug.LogWarning("### room was not active for some reason");
            _currentRoom.gameObject.SetActive(true);
        }

		// Set before setupRoom and before the story lookup, which read the level data.
		_currentRoom.level = _roomList[_roomNum];
		
		// A fresh room clears the counters and flags. A reset keeps them, so deaths and room time
		// build up across retries of one room.
		if( !isResetting ){
			redDeathsInLevel = 0;
			blueDeathsInLevel = 0;
			yellowDeathsInLevel = 0;
			greenDeathsInLevel = 0;

			_roomTime = 0;
            numFailsPerRoom = 0;
            playedTriggerVO = false;
            triggeredLevelEvent = false;
            endedLevelEvent = false;
            firstTooManyDeathsVOPlayed = false;
            playedMidLevelVO = false;
            playedEarlyDeathVO = false;
            roomResetCount = 0;
            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.newLevel);
        }
        else
        {
            roomResetCount++;
        }
        Debug.Log("ROOM RESETS: " + roomResetCount);

        _currentRoom.setupRoom( isResetting, true );
        
		// Only the first story entry whose levelPrefabName equals the room name is used. If the
		// event has already ended, or a play-once event has triggered, nothing is scheduled.
		string levelEventID = string.Empty;
        //Check for trigger event story scripting
        foreach (DStoryScripting story in UnitySheetsData.StoryScripting.ToArray())
        {
            if (story.levelPrefabName == _currentRoom.name)
            {
                //found current room
                
                //if story event already played
                if (endedLevelEvent) break;

                //if it's a play once, and already played, exit
                if (story.playOnce && triggeredLevelEvent) break;

                
                if(story.eventID != string.Empty)
                {
                    UnityEngine.Debug.Log("STORY EVENT: RESTTING? " + isResetting + " INSTANT APPLY ON RESET? " + story.instantApplyOnReset + " TRIGGERED LEVEL EVENT? " +triggeredLevelEvent);
                    // On a reset, an instant-apply event that already triggered fires at once.
                    // "finalDoor" always waits its full delay. Any other event waits its delay
                    // minus roomTime, so it keeps its original timing across resets; for example,
                    // a delay of 20 with a reset at 12 seconds schedules it in 8.
                    if (isResetting && story.instantApplyOnReset && triggeredLevelEvent)
                    {
                        _currentRoom.prepStoryEvent(story.eventID, 0);
                    }
                    else if (story.eventID == "finalDoor")
                    {
                        _currentRoom.prepStoryEvent(story.eventID, story.eventDelay);
                    }
                    else
                    {
                        _currentRoom.prepStoryEvent(story.eventID, story.eventDelay - (roomTime));
                    }
                    
                }

                // Stays empty when no story entry matches or the loop breaks early. Any non-empty
                // value shortens the intro wait below.
                levelEventID = story.eventID;
                break;
            }
        }

        if (!isResetting)
        {
            playedIntroVO = false;
            // A random wait of 2.5–6 seconds. It becomes 5.5 for "megaSpawn", or 1.5 for playlist
            // index 0 or 3 or any other story event.
            introWaitTime = UnityEngine.Random.Range(2.5f, 6f);

            if (currentRoom.level.GetPlaylistIndex() == 0 || currentRoom.level.GetPlaylistIndex() == 3 ||!string.IsNullOrEmpty(levelEventID)){

                if (levelEventID == "megaSpawn")
                {
                    introWaitTime = 5.5f;
                }
                else
                {
                    introWaitTime = 1.5f;
                }
            }
			// A random intro is used only when the level has a voice-over type but neither a
			// voiceover sound id nor a cutscene id.
			if (currentRoom.level.voType == DLevel.eVoType.NONE)
            {
                playRandomIntro = false;
            }
            else if (string.IsNullOrEmpty(currentRoom.level.voiceoverSoundId) && string.IsNullOrEmpty(currentRoom.level.cutsceneId))
            {
                playRandomIntro = true;
            }
            else
            {
                playRandomIntro = false;
            }
        }
        

        // record current level
        UserDataManager.PrimaryUser.SetString("lastLevel", _currentRoom.name);
		
		// The camera is pointed at the new room using the room's own offsets and look biases.
		roomCam.parentRoom = _currentRoom;
		roomCam.setOffsets( new Vector3( _currentRoom.camX, _currentRoom.camY, _currentRoom.camZ ), new Vector3( _currentRoom.camLookX, _currentRoom.camLookY, _currentRoom.camLookZ ) );
		roomCam.setLookBias( _currentRoom.lookBias, _currentRoom.lookPositionBias );
	}

	public void SetState( ENGINESTATE inState ){

		// Re-entering the current state is ignored, so each state's entry steps (fail count,
		// sounds, saved stats, analytics) run once per transition.
		if( inState == _currentState ){
			return;
		}

        _stateLoop = null;
        
		switch( inState ){
		case ENGINESTATE.gameplay:

            _stateLoop = gameplayLoop;
			break;

		case ENGINESTATE.failState:
            _stateLoop = failLoop;
            // Gives failLoop 1.5 seconds before it resets the room.
            _subStateTimer = 1.5f;

            numFailsPerRoom++;

            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.death);

            System.Collections.Generic.Dictionary<int, string> paramDict = new System.Collections.Generic.Dictionary<int, string>();
            System.Collections.Generic.Dictionary<int, float> paramDict2 = new System.Collections.Generic.Dictionary<int, float>();

            paramDict2.Add((int)MGAnalytics.METRICS.DEATHS, numFailsPerRoom);
            paramDict2.Add((int)MGAnalytics.METRICS.TIME, _roomTime);

            paramDict.Add((int)MGAnalytics.DIMENSIONS.GAMETYPE, instance.currentGameType.ToString());

			string[] brokenString = _currentRoom.name.Split(new char[] {'_'});

            MGAnalytics.trackEvent("Game", "Fail Level", brokenString[brokenString.Length - 2] + " " + brokenString[brokenString.Length - 1], numFailsPerRoom, paramDict, paramDict2);

            roomCam.shakeCamera( 1f );
            break;

        case ENGINESTATE.winState:
            
            //special case for final room
			if( currentRoom.level.voType != DLevel.eVoType.FINALLEVEL ){
				MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.win);
            }

            // A room won with zero deaths across all four colors counts as perfect. Any death
            // breaks the streak.
            if (redDeathsInLevel + blueDeathsInLevel + yellowDeathsInLevel + greenDeathsInLevel == 0)
            {
                GE_Settings.IncrementPerfectLevels(_currentRoom.name);
            }
            else
            {
                GE_Settings.ResetPerfectLevelStreaks();
            }

            // The saved level time is truncated to whole seconds.
            GE_Settings.setLevelTime(_currentRoom.level, (int)roomTime, currentGameType);
            
            _stateLoop = winLoop;
            _subStateTimer = 1.5f;

            //record the death count for each interaction we saw
            GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.red, currentGameType, redDeathsInLevel);
            GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.blue, currentGameType, blueDeathsInLevel);
            GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.yellow, currentGameType, yellowDeathsInLevel);
            GE_Settings.setNumDeaths(_currentRoom.name, INTERACTION_COLOR.green, currentGameType, greenDeathsInLevel);

            // analytics
            paramDict = new System.Collections.Generic.Dictionary<int, string>();
            paramDict2 = new System.Collections.Generic.Dictionary<int, float>();

            paramDict2.Add((int)MGAnalytics.METRICS.DEATHS, numFailsPerRoom);
            paramDict2.Add((int)MGAnalytics.METRICS.TIME, _roomTime);

            paramDict.Add((int)MGAnalytics.DIMENSIONS.GAMETYPE, instance.currentGameType.ToString());

			brokenString = _currentRoom.name.Split(new char[] {'_'});

			MGAnalytics.trackEvent("Game", "Win Level", brokenString[brokenString.Length - 2] + " " + brokenString[brokenString.Length - 1], (int)_roomTime, paramDict, paramDict2);
	        break;

		case ENGINESTATE.wait:
            _stateLoop = idleLoop;
			break;
		}

        // Listeners are notified before _currentState is updated.
        EngineStateChanged(inState);
		      
		_currentState = inState;
	}

	/// <summary>
	/// Builds the room at the current _roomNum as a fresh room, which winLoop has already advanced.
	/// On the two-player list, an attached cutscene or email opens first and OnCutsceneFinished
	/// builds the room; unlike startGame, auto-start does not skip this.
	/// </summary>
	public void loadNextRoom(){

        //handle special case of first level > cutscene
        if (CurrentLevelList == "twoP")
        {
            UnityEngine.Debug.Log("Room num: " + _roomNum);
            DLevel level = _roomList[_roomNum];
            DCutscene firstCutscene = UnitySheetsData.Cutscene[level.cutsceneId];
            if (firstCutscene != null)
            {
                UI_MenuSystem.instance.openUIScreen<UI_Screen_CommandPrompt_Connected>(firstCutscene.id);
                return;
            }

            DEmail firstEmail = UnitySheetsData.Email[level.cutsceneId];
            if (firstEmail != null)
            {
                if (string.IsNullOrEmpty(firstEmail.specialBuildFlag))
                {
                    UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(firstEmail.id);
                    return;
                }
                else
                {
                    if (!string.IsNullOrEmpty(AppMain.instance.specialBuildFlag) && AppMain.instance.specialBuildFlag == firstEmail.specialBuildFlag)
                    {
                        UI_MenuSystem.instance.openUIScreen<UI_Screen_Email>(firstEmail.id);
                        return;
                    }
                }
            }
        }

		createRoom (false);
		SetState( ENGINESTATE.gameplay );
	}

    /// <summary>
    /// Makes every player invincible and places each one a unit above the goal circle of its own
    /// color. It does not change the engine state itself.
    /// </summary>
    public void levelWin()
    {
        //force win
        foreach( GE_PlayerBase p in currentRoom.players ){

            p.setInvincible();

			var allGoalCircles = currentRoom.gameObject.GetComponentsInChildren<GE_GoalCircle>();

			foreach( GE_GoalCircle goalCircle in allGoalCircles ){
				if( goalCircle.interactionColor == p.interactionColor ){
					p.x = goalCircle.x;
					p.z = goalCircle.z;
					p.y = goalCircle.y + 1;
				}
			}
        }
    }

	public void levelSkip(int d)
	{
		// Wraps around the playlist. With 5 rooms, index 4 plus 1 gives 0, and index 0 minus 1
		// gives 4; a larger step such as 4 plus 2 also lands on 0.
		_roomNum += d;
		
		if( _roomNum > _roomList.Count - 1 ){
            _roomNum = 0;
		}
		
		if( _roomNum < 0 ){
            _roomNum = _roomList.Count - 1;
		}

        createRoom(false);

		// Entering winState runs its entry steps against the newly created room, whose counters
		// were just cleared. Switching straight to gameplay then replaces winLoop before it can
		// run.
		SetState( ENGINESTATE.winState );
		SetState( ENGINESTATE.gameplay );

        UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>(string.Empty);
	}

    public override void Update(){
        // The timer is decremented before the state loop runs and keeps falling in every state.
        _subStateTimer -= MGTime.deltaTime;

        if (_stateLoop != null)
        {
            _stateLoop();
        }
        
        base.Update();
    }



    private void gameplayLoop()
    {
        // Session and room time advance only in gameplay, so they are paused during the fail, win
        // and wait states.
        _sessionTime += MGTime.deltaTime;
        _roomTime += MGTime.deltaTime;
        TryPlayIntroVO();
        TryPlayIdleVO();
        TryPlayMidLevelVO();
    }

    private void failLoop()
    {
        // After 1.5 seconds, players whose isDead flag is set are counted. If four are dead in a
        // four-player game, an achievement unlocks. The room is then reset, which replaces this
        // loop.
        if (_subStateTimer < 0f)
        {
			int dead = 0;
			foreach( GE_PlayerBase p in _currentRoom.players ){
				if( p.isDead ){
					dead ++;
				}
			}
			if( dead == 4 && currentGameType == GAMETYPE.fourP ){
				CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.alldead);
			}

            resetRoom();
        }
    }

    private void winLoop()
    {
        // When the timer expires, the index moves to the next room. If a next room exists and
        // auto-start is off, the lab report opens, users are saved and the engine waits.
        if (_subStateTimer < 0f)
        {
            _roomNum++;

            //if the number is greater than the list or less than 0, go back to title/cutscene
            if (AppMain.instance.autoStart == false &&
                _roomList.Count > _roomNum && _roomNum >= 0)
            {
                UI_MenuSystem.instance.openUIScreen<UI_Screen_LabReport>(string.Empty);

                UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(currentGameType).ToArray());

                SetState(ENGINESTATE.wait);
            }
            else
            {
                // At the end of the list, the index is held on the last room. Because winLoop
                // keeps running, the increment and this clamp repeat every frame.
                _roomNum = _roomList.Count - 1;

                if (_currentLevelList == "twoP")
                {
                    // The fade starts once the timer falls below finalFadeoutDelay. For example, a
                    // delay of -2 starts it about 3.5 seconds after the win; the isFadingOut check
                    // stops the save from repeating each frame.
                    if (_subStateTimer < finalFadeoutDelay)
                    {
                        if (!UI_Screen_Gameplay.instance.isFadingOut)
                        {
                            UI_Screen_Gameplay.instance.StartFadeOut();
                            UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(currentGameType).ToArray());
                        }
                    }
                }
                else
                {
                    // On other lists, the game-over screen is marked as a win and the app returns
                    // to the menu with that screen.
                    if (UI_Screen_GameOver.instance != null)
                    {
                        UI_Screen_GameOver.instance.gameoverType = GAMEOVER_TYPE.win;
                    }
                    UserDataManager.SaveUserData(GE_Settings.GetPlayingUsers(currentGameType).ToArray());
                    AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_GameOver));
                }
            }
        }
    }


    /// <summary>
    /// The wait state has no per-frame work.
    /// </summary>
    private void idleLoop(){
    }

    public void PauseCharacters()
    {
        // Removes control from every player in the current room; ResumeCharacters below restores
        // control and also calls dispenseFace.
        if (currentRoom != null)
        {
            foreach (GE_PlayerBase p in instance.currentRoom.players)
            {
                p.disengageControl();
            }
        }
    }

    public void ResumeCharacters()
    {
        if (instance.currentRoom != null)
        {
            foreach (GE_PlayerBase p in instance.currentRoom.players)
            {
                p.engageControl();
                p.dispenseFace();
            }
        }
    }

	public void OnUsersChanged(){
		Debug.Log( "GE_ENGINE ON USERS CHANGED" );
		// Acts only while the app is in the game state. With no primary user and no room, it
		// unpauses and returns to the landing screen. With no active users, it pauses and shows
		// the interrupt screen. Otherwise it sets up each player's controller again for the
		// current controller count.
		if( AppMain.instance.currentState == MAINSTATE.game ){
			if (UserDataManager.PrimaryUser == null && currentRoom == null)
			{
				MGTime.Unpause();
				AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_Landing));
			}
			else if( UserDataManager.GetActiveUserIds().Count == 0 ){
				Debug.Log( "ALL USERS SIGNED OUT" );
				GE_Engine.instance.PauseCharacters();
				MGTime.Pause();
				UI_Screen_GameInterrupt.controllerDisconnected = false;
				UI_MenuSystem.instance.openUIScreen<UI_Screen_GameInterrupt>();
			}else{
                if (instance.currentRoom != null)
                {
                    foreach (GE_PlayerBase p in instance.currentRoom.players)
                    {
                        p.setupController(UserDataManager.ControllerCount);
                    }
                }
            }
		}
	}

	public void OnControllerDisconnected(){
		if( AppMain.instance.currentState == MAINSTATE.game ){
			GE_Engine.instance.PauseCharacters();
			MGTime.Pause();
			// Set to true here and to false in the sign-out case, so the interrupt screen can tell
			// the two causes apart.
			UI_Screen_GameInterrupt.controllerDisconnected = true;
			UI_MenuSystem.instance.openUIScreen<UI_Screen_GameInterrupt>();
		}
	}

    public void SetActiveBotForPlayer(GE_PlayerBase activeBot)
    {
        // A bot that is already active returns at once, leaving the other players' flags as they
        // are. Otherwise it becomes the only active bot in the room.
        if (activeBot.isActiveBot) return;

        activeBot.isActiveBot = true;

        foreach(GE_PlayerBase bot in currentRoom.players)
        {
            if(bot != activeBot)
            {
                bot.isActiveBot = false;
            }
        }
    }
}
