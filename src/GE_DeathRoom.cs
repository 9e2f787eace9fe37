/*
 * Builds and runs one puzzle room. setupRoom scans the room's child objects into a position lookup
 * and trigger lists, spawns one player per stored spawn position and, outside UI rooms, scatters
 * seeded scenery around the room's bounding box. Update then runs a two-state machine (intro
 * animation, then normal play), counts down the per-color trigger buffers, starts any queued story
 * event once its delay has passed, and declares the room solved once enough live players have
 * stood on goal circles for more than ten Update calls in a row. Level objects signal through
 * triggerByColor, triggerByTag and TriggerFinished, which pass the signal to each registered
 * triggerable. setupRoom must run before Update, because it fills _levelObjArray and the player
 * list that Update walks.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_DeathRoom : MGObjectContainer {

	[Header("Camera Settings")]
	public Camera idealCamera;
	public Transform idealCameraProxyTarget;
	/// <summary>
	/// Filled from idealCamera's world position during setupRoom when that camera is set.
	/// </summary>
	public float camX;
	public float camY;
	public float camZ;
	/// <summary>
	/// Offset added to idealCameraProxyTarget's position to form the look-at point that
	/// OnDrawGizmos draws and aims idealCamera at.
	/// </summary>
	public float camLookX;
	public float camLookY;
	public float camLookZ;
	public float lookBias;
	/// <summary>
	/// When false, setupRoom forces the intensity of the first child Light to 2.
	/// </summary>
	public bool allowCustomLightIntensity;

	[Header("Build Info")]
	public int difficuly;

// level info
	
	[HideInInspector]
	public List<GE_PlayerBase> players = new List<GE_PlayerBase>();

	/// <summary>
	/// Incremented once in setupRoom for each of the four spawn lists that is not empty.
	/// </summary>
	private int _numSpawnColors;
	/// <summary>
	/// Incremented once for each player that createPlayer makes; Update treats the room as solvable
	/// when circlesInContact reaches this value.
	/// </summary>
	private int _numCirclesNeeded;

	/// <summary>
	/// Seconds of intro animation. It is added to roomIntroTimeAdditional both for each object's
	/// intro timing and for the switch from intro to normal in Update.
	/// </summary>
	public float introDuration = 3.0f;
	public float roomIntroTimeAdditional;
	
	public bool limitCameraLookY;

	
	/// <summary>
	/// Set to intro after a fresh setup and to normal after a reset; Update only ever moves intro
	/// to normal.
	/// </summary>
	private ROOM_STATE _roomState;
	/// <summary>
	/// Seconds spent in the intro state, passed to each level object's evalIntroPosition.
	/// </summary>
	private float _roomStateTimer;
	private List<GE_FloorSquare> _floorTiles = new List<GE_FloorSquare>();

	/// <summary>
	/// Keys are world positions formatted to one decimal place, so a tile at (2, 0.04, -3) gets the
	/// key "2.0,0.0,-3.0". The first tile registered at a key wins, and any later tile there is
	/// only logged.
	/// </summary>
	private Dictionary<string, GE_FloorSquare> _solidBlockNeighorLookup = new Dictionary<string, GE_FloorSquare>();
	
	/// <summary>
	/// Scenery counts read by setupRoom: rear pieces per stack, pieces per side per stack, and the
	/// number of stacks, each stack raised 32 units.
	/// </summary>
	public int numRearWallPieces = 3;
	public int numSideWallPieces = 3;
	public int numWallStacks = 1;
	/// <summary>
	/// Replaced in setupRoom by the lowest y among the level objects.
	/// </summary>
	private float _bottomBounds = -5f;

	/// <summary>
	/// Number of consecutive Update calls with enough players on circles; it drops back to 0 on the
	/// first call where the count falls short.
	/// </summary>
	private int _winBuffer;
	private bool _roomSolved;

	private GE_BaseLevelObject[] _levelObjArray;
	
	/// <summary>
	/// Per-color countdown. triggerByColor sets it to 0.1 s, Update subtracts deltaTime during
	/// normal play, and IsColorTriggered treats a positive value as active.
	/// </summary>
	private Dictionary<INTERACTION_COLOR, float> _roomTriggerBuffers = new Dictionary<INTERACTION_COLOR, float>();
	/// <summary>
	/// The objects that triggerByColor and triggerByTag pass signals to. An object can be listed
	/// more than once, for example a spike tile that also has a trigger tag, and it then fires once
	/// per entry.
	/// </summary>
	private List<GE_BaseLevelObject> _triggerables = new List<GE_BaseLevelObject>();
	/// <summary>
	/// Maps a tag to a count. triggerByTag sets the count to 5, and tagIsTriggered reads any
	/// positive count as triggered.
	/// </summary>
	private Dictionary<string,int> _taggedTriggers = new Dictionary<string, int>();
	
	public int sequenceBuildSeed;

	/// <summary>
	/// False after a fresh spawn hides the players; the first normal-state Update shows them again
	/// and sets this to true.
	/// </summary>
	private bool _finalPlayerSpawn;
	[HideInInspector]
	public List<UnityEngine.Vector3> redSpawn = new List<UnityEngine.Vector3>();
	[HideInInspector]
	public List<UnityEngine.Vector3> blueSpawn = new List<UnityEngine.Vector3>();
	[HideInInspector]
	public List<UnityEngine.Vector3> yellowSpawn = new List<UnityEngine.Vector3>();
	[HideInInspector]
	public List<UnityEngine.Vector3> greenSpawn = new List<UnityEngine.Vector3>();
	/// <summary>
	/// The spawn height offset is 0.8 × this value plus a random amount up to 0.2 × the random
	/// multiplier, so the defaults give 0.8 to 1.0 above the spawn point.
	/// </summary>
	public float playerSpawnHeightMultiplier = 1f;
	public float playerSpawnHeightRandomMultiplier = 1f;
	public Vector3 lookPositionBias = Vector3.zero;

	[Header("Misc")]
	public float outerSceneryZ;

	public bool includeInBuild = true;
	public string roomTag = string.Empty;

	/// <summary>
	/// Editor toggle read by OnDrawGizmos: setting it retags every child mover as "debris" once,
	/// then clears itself.
	/// </summary>
	public bool customAction;

	public DLevel level;

	[HideInInspector]
	public int circlesInContact;

	private bool _didPlayAirVentPrompt;
	private bool _didPlayFinalGoodbye;

	/// <summary>
	/// Counts setupRoom calls; the 26th call unloads unused assets and restarts the count from
	/// zero.
	/// </summary>
	private int _unloadounter;

	private bool playRandomOutro;

	private static Vector3[] _snapshotPlayerPositionsAuto;
	private static Vector3[] _snapshotPlayerPositions = null;
	private static float _snapShotTimer = 0.0f;

	/// <summary>
	/// Limits the dance achievement to one unlock attempt per room instance.
	/// </summary>
	private bool hasDanced = false;

	[HideInInspector]
	public bool isUIRoom;

	public List<GE_FloorSquare> floorTiles {
		get {
			return _floorTiles;
		}
	}
	
	public float BottomBounds {
		get {
			return _bottomBounds;
		}
		
	}

	public ROOM_STATE roomState {
		get {
			return _roomState;
		}		
	}
	
	/// <summary>
	/// True while the color's buffer is above zero, which lasts about 0.1 s of normal-state time
	/// after the last triggerByColor; false for a color that has no buffer.
	/// </summary>
	public bool IsColorTriggered(INTERACTION_COLOR inColor) {
		if (_roomTriggerBuffers.ContainsKey(inColor)) {
			return _roomTriggerBuffers[inColor] > 0f;
		}
		return false;
	}
	
	/// <summary>
	/// Keeps the text after the last underscore of the GameObject name, so "Room_TwoDoors" becomes
	/// "TwoDoors", then spaces out the camel case. A name with no underscore is used whole.
	/// </summary>
	public string humanReadableRoomName {
		get {
			string raw = name;
			string[] parts = raw.Split(new char[]{'_'});
			if (parts.Length > 1) {
				raw = parts[parts.Length-1];
			}
			return MGTools.ToSpaceSeparatedStringFromCamelCase(raw);
		}
	}
	/// <summary>
	/// Same last-underscore split as humanReadableRoomName, without adding spaces.
	/// </summary>
	public string roomID {
		get {
			string raw = name;
			string[] parts = raw.Split(new char[]{'_'});
			if (parts.Length > 1) {
				raw = parts[parts.Length-1];
			}
			return raw;
		}
	}
	
	public bool APlayerHasDied {
		get {
			foreach (GE_PlayerBase player in players) {
				if (player != null && player.isDead) {
					return true;
				}
			}
			return false;
		}
	}
		
	
	/// <summary>
	/// The seed is sequenceBuildSeed plus the truncated x, y×100 and z×1000. For example, build
	/// seed 7 at (2.6, 0.5, 1) gives 7+2+50+1000 = 1059. The previous global seed value is set back
	/// afterwards, so a given position and build seed always yield the same value.
	/// </summary>
	public float getSeededValueForWorldPosition(Vector3 worldPosition) {
		int currentSeed = sequenceBuildSeed + (int)(worldPosition.x) + (int)(worldPosition.y * 100) + (int)(worldPosition.z * 1000);
		int bakedSeed = Random.seed;
		Random.seed = currentSeed;
		float result = Random.value;
		Random.seed = bakedSeed;
		
		return result;
	}

	/// <summary>
	/// Builds the same one-decimal key as setupRoom, so a query at (2.04, 0, -3) finds a tile at
	/// (2, 0, -3). Returns null when no tile was registered at that key.
	/// </summary>
	public GE_FloorSquare getWorldBlockAt(float inX, float inY, float inZ) {
		string key = inX.ToString("0.0")+","+inY.ToString("0.0")+","+inZ.ToString("0.0");

		return _solidBlockNeighorLookup.ContainsKey(key) ? _solidBlockNeighorLookup[key] : null;
	}

	public virtual void setupRoom(bool isResetting, bool playRespawnSound = true) {
		MGMeshUtil.cleanupUnusedMeshes(gameObject);

		// Unloading unused assets is costly, so it runs only on every 26th setup.
		_unloadounter++;
		if (_unloadounter > 25) {
			Resources.UnloadUnusedAssets();
			_unloadounter=0;
		}

		if (UI_Screen_Gameplay.instance != null) {
			UI_Screen_Gameplay.instance.clearOverlays();
		}

		// Buffers start at zero, so no color reads as triggered until triggerByColor runs.
		_roomTriggerBuffers.Add(INTERACTION_COLOR.red, 0f);
		_roomTriggerBuffers.Add(INTERACTION_COLOR.blue, 0f);
		_roomTriggerBuffers.Add(INTERACTION_COLOR.yellow, 0f);
		_roomTriggerBuffers.Add(INTERACTION_COLOR.green, 0f);
		
		
		// A reset skips the intro and plays at once; a fresh build starts in the intro state.
		if (isResetting) {
			_roomState = ROOM_STATE.normal;
		}else {
			_roomState = ROOM_STATE.intro;
		}
		
// error detection and clean up
		GE_GoalCircle[] testCircles = gameObject.GetComponentsInChildren<GE_GoalCircle>();
		foreach (GE_GoalCircle circle in testCircles) {
			if (!circle.prePlaced || circle.GetComponent<Renderer>() != null) {
				Debug.LogWarning("### level "+this.name+" has pre-placed goal circle that is not correctly set up");
			}
		}

// apply level light settings
		Light baseLight = gameObject.GetComponentInChildren<Light>();
		if (baseLight != null) {
			baseLight.renderMode = LightRenderMode.ForcePixel;
			if (!allowCustomLightIntensity) {  
				baseLight.intensity = 2f;
			}
			baseLight.shadowStrength = 0.8f;
           baseLight.cullingMask |= 1 << LayerMask.NameToLayer("junk_noclip");
		}		
		
// remove and extract potential strays
		if (idealCamera != null) {
			camX = idealCamera.transform.position.x;
			camY = idealCamera.transform.position.y;
			camZ = idealCamera.transform.position.z;
			DestroyImmediate(idealCamera.gameObject);
			idealCamera = null;
		}
		Camera[] standardCameras = gameObject.GetComponentsInChildren<Camera>();
		foreach (Camera camView in standardCameras) {
			Debug.LogError("### stray camera found in level: "+this.name+" ("+camView.name+")");
			Destroy(camView.gameObject);
		}

/// generic object link-up
		GE_DeathRay[] deathRays = gameObject.GetComponentsInChildren<GE_DeathRay>();
		foreach (GE_DeathRay deathRay in deathRays) {
			_triggerables.Add(deathRay);
		}
		GE_TriggeredMover[] movers = gameObject.GetComponentsInChildren<GE_TriggeredMover>();
		foreach (GE_TriggeredMover mover in movers) {
			_triggerables.Add(mover);
		}
		GE_TrapDoor[] doors = gameObject.GetComponentsInChildren<GE_TrapDoor>();
		foreach (GE_TrapDoor door in doors) {
			_triggerables.Add(door);
		}
		// Every floor square is linked back to the room and listed. Spike squares also become
		// triggerables, and each square's position is entered in the block lookup.
		GE_FloorSquare[] squares = gameObject.GetComponentsInChildren<GE_FloorSquare>();
		foreach (GE_FloorSquare square in squares) {
			square.parentRoom = this;
			_floorTiles.Add(square);
			if (square.floorType == ENUM_FLOORTYPE.spikes) {
				_triggerables.Add(square);
			}
			
			Vector3 squarePosition = square.transform.position;
			
			string key = squarePosition.x.ToString("0.0")+","+squarePosition.y.ToString("0.0")+","+squarePosition.z.ToString("0.0");
			if (!_solidBlockNeighorLookup.ContainsKey(key)) {
				_solidBlockNeighorLookup.Add(key, square);
			}else {
				Debug.LogWarning("### two floor tiles are occupying the space at: "+squarePosition.x+"/"+squarePosition.y+"/"+squarePosition.z+" fs.name: "+square.name+" matches "+_solidBlockNeighorLookup[key].name);
			}
		}
		
		
		
// take positional snapshots and link objects
		GridSnap[] gridSnappies = this.GetComponentsInChildren<GridSnap>();
		foreach (GridSnap gs in gridSnappies) {
			gs.snap = false;
			gs.enabled = false;
		}
		

		
		_levelObjArray = this.GetComponentsInChildren<GE_BaseLevelObject>();
		// Bounding box over every level object's position. With no level objects, the extremes
		// stay at these starting values.
		float minZ = 10000f;
		float maxZ = -100000f;
		float minX = 100000f;
		float maxX = -100000f;
		float maxY = -100000f;
		float minY = 100000f;
		foreach (GE_BaseLevelObject lob in _levelObjArray) {
			if (lob.x > maxX) {
				maxX = lob.x;
			}
			if (lob.x < minX) {
				minX = lob.x;
			}
			if (lob.y > maxY) {
				maxY = lob.y;
			}
			if (lob.y < minY) {
				minY = lob.y;
			}
			if (lob.z < minZ) {
				minZ = lob.z;
			}
			if (lob.z > maxZ) {
				maxZ = lob.z;
			}
		}
		
		_bottomBounds = minY ;
		
		
		// Midpoint and size of the box. For example, x from -4 to 6 gives a center of 1 and a size
		// of 10. The z expression works out to the same midpoint.
		Vector3 roomCenter = new Vector3(minX + (maxX - minX) * 0.5f, minY + (maxY - minY) * 0.5f, maxZ + (minZ - maxZ) * 0.5f);
		Vector3 roomScale = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
		
		// Objects with a non-empty trigger tag become triggerables. On a fresh build, each object
		// gets the full intro span and is placed at its time-zero intro position before the first
		// Update.
		foreach (GE_BaseLevelObject lob in _levelObjArray) {
			if (lob.triggerTag.Length > 0) {
				_triggerables.Add(lob);
			}
			
			lob.parentRoom = this;
			lob.roomLink();
			if (!isResetting) {
				lob.setIntroTiming(introDuration+roomIntroTimeAdditional, roomCenter, roomScale);
				lob.evalIntroPosition(0f);
			}
		}
		
		GE_GoalCircle[] circles = gameObject.GetComponentsInChildren<GE_GoalCircle>();
		foreach (GE_GoalCircle circle in circles) {
			_triggerables.Add(circle);
		}
		
		_numSpawnColors += redSpawn.Count > 0 ? 1 : 0;
		_numSpawnColors += blueSpawn.Count > 0 ? 1 : 0;
		_numSpawnColors += yellowSpawn.Count > 0 ? 1 : 0;
		_numSpawnColors += greenSpawn.Count > 0 ? 1 : 0;
		// linkPlayer runs only after spawnPlayers has rebuilt the player list.
		spawnPlayers(isResetting, playRespawnSound);
		foreach (GE_BaseLevelObject lob in _levelObjArray) {
			lob.linkPlayer();
		}
			
		if (!isUIRoom) {
			// generate random back wall and random 3d details in 'the abyss'

			MGBaseObject femit = createObj(DSAssets.instance.sceneryPrefabs.worldFloor);
			femit.transform.position = roomCenter;
			femit.y = minY - 15f;
			femit.s = 4f;
			
			List<Transform> wallPieces = new List<Transform>();
			wallPieces.Add(DSAssets.instance.sceneryPrefabs.outerWallA);
			wallPieces.Add(DSAssets.instance.sceneryPrefabs.outerWallB);
			wallPieces.Add(DSAssets.instance.sceneryPrefabs.outerWallC);
			wallPieces.Add(DSAssets.instance.sceneryPrefabs.outerWallD);
			wallPieces.Add(DSAssets.instance.sceneryPrefabs.outerWallE);
			wallPieces.Add(DSAssets.instance.sceneryPrefabs.outerWallF);
			
			List<Transform> bgGeo = new List<Transform>();
			bgGeo.Add(DSAssets.instance.sceneryPrefabs.cableRail_0);
			bgGeo.Add(DSAssets.instance.sceneryPrefabs.cableRail_1);
			bgGeo.Add(DSAssets.instance.sceneryPrefabs.cableRail_2);
			bgGeo.Add(DSAssets.instance.sceneryPrefabs.cableRail_3);
			bgGeo.Add(DSAssets.instance.sceneryPrefabs.cableRail_4);
            bgGeo.Add(DSAssets.instance.sceneryPrefabs.cableRail_5);
			
			// Seeding with the floor tile count gives a room the same scenery choices on every
			// build.
			Random.InitState(floorTiles.Count);
			
			float tileSize = 18f;
			// Rear pieces are spaced 18 units apart around the room center. With 3 pieces, x is
			// center-18, center and center+18. Each stack s moves z back by s and y up by 32·s.
			for (int s = 0; s < numWallStacks; s++) {
				for (int i = 0; i < numRearWallPieces; i++) {
					MGBaseObject obby = createObj(MGTools.getRandomElementFromList<Transform>(wallPieces));
					obby.ry = MathLib.R180;
					obby.s = 0.5f;
					obby.x = roomCenter.x + i*tileSize - ((tileSize/2f)*(numRearWallPieces-1));
					obby.z = maxZ + 10 + s;
					obby.y = -8+ s * 32;
				}
				// Each step places one piece beyond each side of the room, 4 units outside minX
				// and maxX, rotated opposite ways.
				for (int i = 0; i < numSideWallPieces; i++) {
					MGBaseObject obby = createObj(MGTools.getRandomElementFromList<Transform>(wallPieces));
					obby.ry = MathLib.R90;
					obby.s = 0.5f;
					obby.x = minX-4 + s ;
					obby.z = roomCenter.z + i*tileSize  - ((tileSize/2f)*(numSideWallPieces-1));
					obby.y = -8 + s * 32;

					MGBaseObject obby2 = createObj(MGTools.getRandomElementFromList<Transform>(wallPieces));
					obby2.ry = -MathLib.R90;
					obby2.s = 0.5f;
					obby2.x = maxX+4 + s;
					obby2.z = roomCenter.z + i*tileSize  - ((tileSize/2f)*(numSideWallPieces-1));
					obby2.y = -8 + s * 32;
				}
			}
			
			//furniture and shit
			int numFiller = Random.Range(2, 6);
			for (int i = 0; i < numFiller; i++) {
				MGBaseObject obby = createObj(MGTools.getRandomElementFromList<Transform>(bgGeo));
				obby.z = Random.Range(minZ, maxZ);
				obby.y = Random.Range(minY-5, minY-7);
				obby.sz = Random.Range(0.1f, 0.5f);
			}

		}
	}

	/// <summary>
	/// Creates one player of each color in a row at x = -3, -1, 1, 3 and height 1, flagged as UI
	/// players. createPlayer also adds each to players and raises _numCirclesNeeded.
	/// </summary>
	public void setMenuMode() {
		GE_PlayerBase redPlum = this.createPlayer<GE_RedPlayer>(DSAssets.PlayerPrefabs.playerRed, new Vector3(-3,1,0), INTERACTION_COLOR.red);
		redPlum.isInUI = true;
		GE_PlayerBase bluePlum = this.createPlayer<GE_BluePlayer>(DSAssets.PlayerPrefabs.playerBlue, new Vector3(-1,1,0), INTERACTION_COLOR.blue);
		bluePlum.isInUI = true;
		GE_PlayerBase yellowPlum = this.createPlayer<GE_YellowPlayer>(DSAssets.PlayerPrefabs.playerYellow, new Vector3(1,1,0), INTERACTION_COLOR.yellow);
		yellowPlum.isInUI = true;
		GE_PlayerBase greenPlum = this.createPlayer<GE_GreenPlayer>(DSAssets.PlayerPrefabs.playerGreen, new Vector3(3,1,0), INTERACTION_COLOR.green);
		greenPlum.isInUI = true;
	}
	
	/// <summary>
	/// Shows or hides every player in the list.
	/// </summary>
	public void TogglePlayers(bool visible) {
		foreach (GE_PlayerBase player in players) {
			player.gameObject.SetActive(visible);
		}
	}

	public bool playedStoryEvent;
	/// <summary>
	/// _eventDelay and _eventTimer time the pending event; _eventExpirationTimer runs from entry;
	/// _baseStoryTimer adds up across every storyEventUpdate call on this room.
	/// </summary>
	float _eventDelay;
	float _eventTimer;
	float _eventDuration;
	float _eventExpirationTimer;
	float _baseStoryTimer;
	int _baseStorySubStage;
	int _megaSpawnNum;
	float megaSpawnWaitTime;
	bool playedMegaspawnVO;
	string _pendingEventID = string.Empty;
	public string currentlyActiveStoryEvent = string.Empty;

	private Dictionary<string, MGBaseObject> _storyObjects = new Dictionary<string, MGBaseObject>();

	/// <summary>
	/// Queues an event to start after inEventDelay seconds of normal play. Clearing the active ID
	/// also stops updates for any event already running.
	/// </summary>
	public void prepStoryEvent(string inEventID, float inEventDelay) {
		currentlyActiveStoryEvent = string.Empty;
		_pendingEventID = inEventID;
		_eventDelay = inEventDelay;
		_eventTimer = 0;
	}

	public void clearStoryEventData() {
		currentlyActiveStoryEvent = string.Empty;
		_pendingEventID = string.Empty;
		_eventDelay = 0;
		_eventTimer = 0;
	}

	/// <summary>
	/// Called only from the normal state, so intro time does not count toward the delay; an empty
	/// ID means nothing is pending.
	/// </summary>
	void TryEnterStoryEvent() {
		if (_pendingEventID.Length > 0) {
			_eventTimer+=MGTime.deltaTime;
			if (_eventTimer > _eventDelay) {
				enterStoryEvent(_pendingEventID);
				_pendingEventID = string.Empty;
			}
		}
	}

	/// <summary>
	/// Sets up the chosen event's state. An unrecognised ID is logged and returns before anything
	/// is marked active or signalled to the engine.
	/// </summary>
	private void enterStoryEvent(string eventID) {
		_eventExpirationTimer = 0f;
		switch (_pendingEventID) {
		// Runs for 30 s. Sub-stage 1 arms the one-time countdown voice, and a banner is created
		// only if none is showing.
		case "reverseControls":		
			foreach (GE_PlayerBase player in players) {
				player.reverseControls();
			}
			if (UIO_NotificationBanner.Instance == null) {
				UIO_NotificationBanner notification = UI_MenuSystem.instance.getCurrentScreen().createObj<UIO_NotificationBanner>("Banner");
				notification.SetUp (UIO_NotificationBanner.NotificationBannerType.STORYEVENT, "Navigational Adversity Test Initiated");
			}
			_eventDuration = 30f;
			_baseStorySubStage = 1;
			break;
		case "finalDoor":	
			break;
		case "megaSpawn":
			megaSpawnWaitTime = 0f;
			_megaSpawnNum = 0;
			break;
		default:				
			Debug.LogError("### stroy event not recognised: "+_pendingEventID);
			return;
		}
		currentlyActiveStoryEvent = eventID;
		GE_Engine.instance.triggeredLevelEvent = true;
	}

	/// <summary>
	/// Runs every Update while an event is active, in any room state, and acts on
	/// currentlyActiveStoryEvent.
	/// </summary>
	private void storyEventUpdate(string eventID) {
		_baseStoryTimer+=MGTime.deltaTime;
		_eventExpirationTimer+=MGTime.deltaTime;
		switch (currentlyActiveStoryEvent) {
		case "reverseControls":
			// play the countdown announcement at the right time
			if (_eventExpirationTimer > _eventDuration-6f && _baseStorySubStage == 1) {
				MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_messing_reverse_off);
				_baseStorySubStage++;
			}
			
			// handle end of challenge
			if (_eventDuration > 0f && _eventExpirationTimer > _eventDuration) {
				foreach (GE_PlayerBase player in players) {
					player.unReverseControls();
				}
				UIO_NotificationBanner.Instance.SetReturning();
				UI_Screen_Gameplay.instance.clearOverlays();
				GE_Engine.instance.endedLevelEvent = true;
				currentlyActiveStoryEvent = string.Empty;
			}
				
			break;
		case "megaSpawn":
			// play warning vo
			if (GE_Engine.instance.CurrentState != ENGINESTATE.failState && _baseStoryTimer > 4.5f && !playedMegaspawnVO) {
				MGSoundManager.instance.PlayVoice("DS_messing_multispawn");
				playedMegaspawnVO = true;
			}
			// From 6.5 s on, every player becomes a dupe bot without control. Each Update then
			// clones every listed player until 25 clones are counted; a pass always finishes the
			// whole list, so the total can pass 25.
			if (_baseStoryTimer > 6.5f) {
				GE_Engine.instance.endedLevelEvent = true;
				foreach (GE_PlayerBase p in players) {
					p.isDupeBot = true;
					p.disengageControl();
				}
				if (_megaSpawnNum < 25) {
					
					GE_Engine.instance.roomCam.isActive = false;
					// generate new players
					foreach (GE_PlayerBase player in players) {
						Transform newPlayer = Object.Instantiate(player.transform);
						newPlayer.position = player.transform.position + new Vector3(MathLib.rsplit,MathLib.rsplit,Random.value*0.5f);
						newPlayer.rotation = player.transform.rotation;
						newPlayer.transform.parent = player.transform.parent;
						GE_PlayerBase p = newPlayer.GetComponent<GE_PlayerBase>();
						p.isDupeBot = true;
						_megaSpawnNum++;
					}
				}
				
				
			}
			
			
			// Once the clone count is reached, waits 12 s and then resets the room.
			if (_megaSpawnNum >= 25) {
				// make them warp out
				megaSpawnWaitTime+=MGTime.deltaTime;
				if (megaSpawnWaitTime >= 12f) {
					GE_Engine.instance.resetRoom();
				}
			}
			break;
		case "finalDoor":
			// Timeline: erase bots from 4.5 s, open the door and shake the camera from 33 s to 36
			// s, final voice at 33.5 s. The tag triggers repeat on every Update past their times.
			float ocpenTime = 4.5f;
			float showTime = 33f;
			float endShakeTime = showTime+3;
			float vostart = 33.5f;
			
			// open the door early so people know theyre free to go
			if (_baseStoryTimer > ocpenTime) {
				triggerByTag("eraseBots", true);
			}
			if (_baseStoryTimer > showTime) {
				triggerByTag("door", true);
				if (_baseStoryTimer < endShakeTime) {
					GE_Engine.instance.roomCam.shakeCamera(0.08f);
				}
			}
			
			if (_baseStoryTimer > vostart && !_didPlayAirVentPrompt) {
				_didPlayAirVentPrompt = true;
				MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.finalStoryVO,1);
			}
			
			// disconnect from controls when trigger is hit
			if (tagIsTriggered("endOfGame")) {
				if (!_didPlayFinalGoodbye) {
					_didPlayFinalGoodbye = true;
					MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.finalStoryVO,2);
				}
				foreach (GE_PlayerBase player in players) {
					player.disengageControl();
				}
				
				GE_Engine.instance.finalFadeoutDelay = -17f;
				GE_Engine.instance.SetState(ENGINESTATE.winState);
			}
			break;
		default:
			Debug.LogError("### stroy event not recognised: "+currentlyActiveStoryEvent);
			break;
		}
	}

	/// <summary>
	/// The engine-wide flag is set before playing, so later calls return at once while it stays
	/// set.
	/// </summary>
	public void TryPlayTriggerVO() {
		Debug.Log("played triggerVo? "+GE_Engine.instance.playedTriggerVO);
		if (GE_Engine.instance.playedTriggerVO) {
			return;
		}
		GE_Engine.instance.playedTriggerVO = true;
		Debug.Log(level.displayName+" "+level.voiceoverSoundId);
		MGSoundManager.instance.PlayVoice(level.voiceoverSoundId);
		Debug.Log("played triggerVo? "+GE_Engine.instance.playedTriggerVO);
	}
	
	/// <summary>
	/// UI rooms run only the base update.
	/// </summary>
	public override void Update() {
		base.Update();
		if (isUIRoom) {
			return;
		}
		
		switch (_roomState) {
			// Moves every level object along its intro path, then switches to normal play and
			// plays the start sound once introDuration plus roomIntroTimeAdditional has passed.
			case ROOM_STATE.intro:
				_roomStateTimer += MGTime.deltaTime;
				foreach (GE_BaseLevelObject lob in _levelObjArray) {
					lob.evalIntroPosition(_roomStateTimer);
				}
				if (_roomStateTimer > introDuration+roomIntroTimeAdditional) {
					_roomState = ROOM_STATE.normal;
					MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.start);
				}
				break;
			case ROOM_STATE.normal:
				// Buffers keep falling below zero, which IsColorTriggered still reads as inactive.
				if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.red)) {
					_roomTriggerBuffers[INTERACTION_COLOR.red] -= MGTime.deltaTime;
				}
				if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.blue)) {
					_roomTriggerBuffers[INTERACTION_COLOR.blue] -= MGTime.deltaTime;
				}
				if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.yellow)) {
					_roomTriggerBuffers[INTERACTION_COLOR.yellow] -= MGTime.deltaTime;
				}
				if (_roomTriggerBuffers.ContainsKey(INTERACTION_COLOR.green)) {
					_roomTriggerBuffers[INTERACTION_COLOR.green] -= MGTime.deltaTime;
				}
				
				// Shows the players that spawnPlayers hid on a fresh build, once.
				if (!_finalPlayerSpawn) {
					_finalPlayerSpawn = true;
					foreach (GE_PlayerBase player in players) {
						player.gameObject.SetActive(true);
					}
				}
				TryEnterStoryEvent();

				// In four-player games, the achievement unlocks once all four listed players are
				// dancing in the same Update.
				if (GE_Engine.instance.currentGameType == GAMETYPE.fourP && !hasDanced) {
					int numDancingPlayers = 0;
					foreach(GE_PlayerBase player in players) {
						if (player.isDancing) {
							numDancingPlayers++;
						}
					}

					if (numDancingPlayers == 4) {
						CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.danceparty);
						hasDanced = true;
					}
				}

				break;
		}
		if (currentlyActiveStoryEvent.Length > 0) {
			storyEventUpdate(currentlyActiveStoryEvent);
		}
		
		// The room is solved when live players on circles reach _numCirclesNeeded for more than
		// ten Update calls in a row, so the 11th such call solves it.
		if (!_roomSolved) {
			circlesInContact = 0;
			foreach (GE_PlayerBase player in players) {
				if (player.isStandingOnCircle && !player.isDead) {
					circlesInContact++;
				}
			}
			if (circlesInContact >= _numCirclesNeeded) {
				_winBuffer++;
				if (_winBuffer > 10) {
					// Solving clears story event data and makes every player invincible without
					// control; the win beam is skipped on the final level.
					_roomSolved = true;
					clearStoryEventData();
					foreach (GE_PlayerBase player in players) {
						if (level.voType != DLevel.eVoType.FINALLEVEL)
						{
							player.addWinBeam();
						}
						player.setInvincible();
						player.disengageControl();
					}

					// In the twoP playlist, a voice already playing is cut off by the success
					// line. Then the END level voice or the decal line plays, or, for playlist
					// indices 5 to 63, a good reaction under 3 deaths, a bad one above par, and
					// none otherwise.
					if (level.playlist == "twoP") {
						if (MGSoundManager.instance.voicePlaying) {
							Debug.Log("INTERRUPT SUCCESS");
							MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_interrupt_success);
						}

						if (level != null && level.voType == DLevel.eVoType.END) {
							MGSoundManager.instance.PlayVoice(level.voiceoverSoundId);
						} else if (level.voType == DLevel.eVoType.DECAL_SELECT) {
							if (players[0].currentDecalName == "decal_30") {
								MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_discover_decals, 2);
							} else {
								MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_discover_decals, 1);
							}
						} else {
							int index = level.GetPlaylistIndex();
							if (index > 4 && index < 64) {
								Debug.Log("TOTAL DEATHS IN LEVEL: " + GE_Engine.instance.totalDeathsInLevel);
								if (GE_Engine.instance.totalDeathsInLevel < 3) {
									Debug.Log("PLAYING GOOD REACTION");
									MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_reactions_good);
								} else if (GE_Engine.instance.totalDeathsInLevel > level.parTotalDeaths) {
									Debug.Log("PLAYING BAD REACTION");
									MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DS_reactions_bad);
								}
							}
						}
					}
					// The win state is set whatever the playlist.
					GE_Engine.instance.SetState(ENGINESTATE.winState);
				}
			}else {
				_winBuffer = 0;
			}
		}
	}
	
	/// <summary>
	/// While editing, draws the ideal camera's sight line and aims that camera at the proxy target
	/// plus the look offset, or at the room's origin when no proxy target is set.
	/// </summary>
	private void OnDrawGizmos() {
		if (idealCamera != null) {
			if (idealCameraProxyTarget != null) {
				Gizmos.DrawWireCube(idealCameraProxyTarget.transform.position, Vector3.one * 0.5f);
				Gizmos.DrawWireCube(idealCameraProxyTarget.transform.position + new Vector3(camLookX,camLookY,camLookZ), Vector3.one * 0.4f);
				Gizmos.DrawLine(idealCamera.transform.position, idealCameraProxyTarget.transform.position + new Vector3(camLookX,camLookY,camLookZ));
				Gizmos.DrawLine(idealCameraProxyTarget.transform.position + new Vector3(camLookX,camLookY,camLookZ),idealCameraProxyTarget.transform.position);
				idealCamera.transform.LookAt(idealCameraProxyTarget.transform.position + new Vector3(camLookX,camLookY,camLookZ),idealCamera.transform.up);
			}else {
				idealCamera.transform.LookAt(transform,idealCamera.transform.up);
			}
		}


		// Retags every child mover as "debris" once, then clears the toggle.
		if (customAction) {
			customAction = false;
			GE_TriggeredMover[] movers = this.GetComponentsInChildren<GE_TriggeredMover>();
			foreach (GE_BaseLevelObject mover in movers) {
				mover.triggerTag = "debris";
			}
		}
	}
	
	
#region setup methods
	/// <summary>
	/// Raises the spawn point by the height offset and skips controller setup in UI rooms. Each
	/// call adds one player and one more circle needed.
	/// </summary>
	private GE_PlayerBase createPlayer<T>(Transform playerTransform, Vector3 spawnPoint, INTERACTION_COLOR icolor) where T : GE_PlayerBase {
		T playurr = createObj<T>(playerTransform, spawnPoint + new Vector3(0f, 0.8f*playerSpawnHeightMultiplier + Random.value*0.2f*playerSpawnHeightRandomMultiplier, 0f));
		if (!isUIRoom) {
			playurr.setupController(Rewired.ReInput.controllers.joystickCount);
		}
		playurr.interactionColor = icolor;
		playurr.parentRoom = this;
		players.Add(playurr);
		_numCirclesNeeded++;
		return playurr;
	}
	
	/// <summary>
	/// Destroys and clears the current players, then creates new ones in red, blue, yellow, green
	/// order, so players[0] is the first red player when any exists. On a fresh build the players
	/// stay hidden until normal play; on a reset the start sound plays if requested.
	/// </summary>
	private void spawnPlayers(bool isResetting, bool playRespawnSound = true) {	
		foreach (GE_PlayerBase player in players) {
			player.destruct();
		}
		players.Clear();
		foreach (Vector3 pos in redSpawn) {
			createPlayer<GE_RedPlayer>(DSAssets.PlayerPrefabs.playerRed, pos, INTERACTION_COLOR.red);
		}
		foreach (Vector3 pos in blueSpawn) {
			createPlayer<GE_BluePlayer>(DSAssets.PlayerPrefabs.playerBlue, pos, INTERACTION_COLOR.blue);		
		}
		foreach (Vector3 pos in yellowSpawn) {
			createPlayer<GE_YellowPlayer>(DSAssets.PlayerPrefabs.playerYellow, pos, INTERACTION_COLOR.yellow);
		}
		foreach (Vector3 pos in greenSpawn) {
			createPlayer<GE_GreenPlayer>(DSAssets.PlayerPrefabs.playerGreen, pos, INTERACTION_COLOR.green);
		}
		if (isResetting && playRespawnSound) {
			MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.start, -1, 1f);
		}
		
		if (!isResetting) {
			_finalPlayerSpawn = false;
			foreach (GE_PlayerBase player in players) {
				player.gameObject.SetActive(false);
			}
			
		}	
	}
#endregion

	/// <summary>
	/// Returns the first player of that color, or null.
	/// </summary>
	public GE_PlayerBase getPlayerByColor(INTERACTION_COLOR c) {
		foreach (GE_PlayerBase player in players) {
			if (player.interactionColor == c) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first player whose color differs, or null.
	/// </summary>
	public GE_PlayerBase getPlayerNotMatchingColor(INTERACTION_COLOR c) {
		foreach (GE_PlayerBase player in players) {
			if (player.interactionColor != c) {
				return player;
			}
		}
		return null;
	}
	

	/// <summary>
	/// Marks the color active for 0.1 s, then fires each triggerable of that color.
	/// </summary>
	public void triggerByColor(INTERACTION_COLOR inColor) {
		if (_roomTriggerBuffers.ContainsKey(inColor)) {
			_roomTriggerBuffers[inColor] = 0.1f;
		}
		foreach (GE_BaseLevelObject lob in _triggerables) {
			if (lob.interactionColor == inColor) {
				lob.triggerObj();
			}
		}
	}
	
	/// <summary>
	/// Records the tag with a count of 5, then fires each triggerable with a matching tag,
	/// permanently when asked.
	/// </summary>
	public void triggerByTag(string objTag, bool permanent = false) {
		if (!_taggedTriggers.ContainsKey(objTag)) {
			_taggedTriggers.Add(objTag, 5);
		}
		_taggedTriggers[objTag] = 5;
		foreach (GE_BaseLevelObject lob in _triggerables) {
			if (lob.triggerTag == objTag) {
				if (permanent) {
					lob.triggerPermanent();
				}else {
					lob.triggerObj();
				}
			}
		}
	}
	
	/// <summary>
	/// False for a tag that has never been triggered.
	/// </summary>
	public bool tagIsTriggered(string inTag) {
		return ((_taggedTriggers.ContainsKey(inTag)) && (_taggedTriggers[inTag] > 0));
	}

	/// <summary>
	/// Only "bigDay_DoorOpened" has an effect, playing variant 1 of the level voiceover; any other
	/// message is just logged.
	/// </summary>
	public void TriggerFinished(string message) {
		Debug.Log("ROOM RECIEVED TRIGGER FINISH "+message);
		switch(message) {
			case "bigDay_DoorOpened": 
				MGSoundManager.instance.PlayVoice(level.voiceoverSoundId, 1);
				break;
			default:
				break;
		}
	}
}
