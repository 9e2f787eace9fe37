/*
 * Lists the levels of one playlist, chosen by customInputVal, as scrollable buttons and starts the
 * game on the level picked. createScreenArrangement builds the headers, masks and a loading
 * indicator, then starts a coroutine that creates one button per frame while Update types out a
 * "LOADING" label. Back, settings and select input is ignored until that coroutine clears
 * constructingList. Picking a level records its index and closes the screen; the game is launched
 * from setState when the closed state arrives. Update also watches the d-pad for a nine-step
 * sequence that sets the UnlockAllLevels flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using System.Collections;

public class UI_Screen_LevelSelect : UI_Screen_DeathSquared_Base
{
	private List<DLevel> levels = new List<DLevel>();
    private List<MGUIObject> _levelObjects = new List<MGUIObject>();

    public override void init()
	{
		base.init();
		screenName = "SELECT LEVEL";
		playForwardSound = false;
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();
        Cursor.visible = true;
		loadingTextLength = 0;
		blinkTimer = 0;
		loadingStateTimer = 0;
		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
		createNumControllersDisplay();

		// -1 means no level has been chosen; setState only launches a game for values above it.
		_pendingLevelSelected = -1;

		createSelectionBar();
		_selectionBar.gameObject.SetActive(false);

		// An empty customInputVal leaves listTag at whatever it already held, which starts as
		// empty.
		if (!string.IsNullOrEmpty(customInputVal))
		{
			listTag = customInputVal;
		}

		_logController = true;

		contentContainer = createObj<MGUIObject>("Content");
		loadingContainer = createObj<MGUIObject>("Loading");

		// Without this, reopening the screen (as the unlock sequence does) would leave the
		// previous list's buttons in place.
		if(_btnContainer != null)
		{
			_btnContainer.destruct();
		}

		_btnContainer = createObj("btnContainer");
		_btnContainer.transform.SetParent(contentContainer.transform);

		_currentControllerObj = null;

		levels.Clear();
		_levelObjects.Clear();

		// Any playlist key containing "4" or "four", such as "fourP", selects four-player mode;
		// every other key, including "twoP", is two-player.
		if(customInputVal.Contains("4") || customInputVal.Contains("four"))
		{
			_gameType = GAMETYPE.fourP;
		}
		else
		{
			_gameType = GAMETYPE.twoP;
		}
		levels = DLevel.GetLevelPlaylist(customInputVal);

		// Make headers

		MGUIObject txtIconR = createSprite("gTimeIcon");
		txtIconR.setColor(Color.white);
		txtIconR.s = 1f;
		// In four-player lists the header icons sit further left, at 700 and 900 scaled units
		// instead of 875 and 1100.
		if(_gameType == GAMETYPE.fourP)
		{
			txtIconR.x = (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(700)) + txtIconR.w;
		}
		else
		{
			txtIconR.x = (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(875)) + txtIconR.w;
		}
		txtIconR.y = 520;
		txtIconR.z = -270;
		txtIconR.addPositionOffsetAnimation(new UnityEngine.Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
		txtIconR.transform.SetParent(contentContainer.transform);

		MGUIObject txtIconR2 = createSprite("gSkullIcon");
		txtIconR2.setColor(Color.white);
		txtIconR2.s = 1f;
		if(_gameType == GAMETYPE.fourP)
		{
			txtIconR2.x = (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(900)) + txtIconR.w2;
		}
		else
		{
			txtIconR2.x = (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(1100)) + txtIconR.w2;
		}
		txtIconR2.y = 520;
		txtIconR2.z = -270;
		txtIconR2.addPositionOffsetAnimation(new UnityEngine.Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
		txtIconR2.transform.SetParent(contentContainer.transform);

		// Two masking planes sit above and below the list region. The list starts just under the
		// top one, and scrolling limits are measured against the bottom one.
		_maskFrame = createObj<MGUIObject>(DSAssets.UIPrefabs.MaskingPlane);

		_maskFrame.s = 2100;
		_maskFrame.sx = 5000;
		_maskFrame.sy = 308f + 42f;

		_maskFrame.z = -200f;
		_maskFrame.y = 635f;

		_maskFrameBottom = createObj<MGUIObject>(DSAssets.UIPrefabs.MaskingPlane);

		_maskFrameBottom.s = 2100;
		_maskFrameBottom.sx = 5000;
		_maskFrameBottom.sy = 308f + 327f;
		
		_maskFrameBottom.z = -200f;
		_maskFrameBottom.y = -719f;

		MGUIObject loader = createSprite("Loader");
		loader.GetComponent<MGSpriteComponent>().framerate = 0.5f;
		loader.GetComponent<MGSpriteComponent>().loopAnimation = true;
		loader.transform.SetParent(loadingContainer.transform);
		loader.ly = loader.ly + loader.h2;

		loadingTextState = 0;
		loadingStateTimer = 0;

		loadingText = createText ("LOADING", DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
		loadingText.transform.SetParent (loadingContainer.transform);
		// The label is centred using the full word's width before the string is cleared, so it
		// grows from a fixed left edge as letters appear.
		loadingText.lx = 0 - loadingText.w2;
		loadingText.ly = loader.ly - loader.h2 - loadingText.h;

		loadingText.setString(string.Empty);

		loadingTextCaret = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		loadingTextCaret.transform.SetParent(loadingContainer.transform);
		loadingTextCaret.setColor(DSColors.UIYellow);

		loadingTextCaret.sx = 15;
		loadingTextCaret.sy = 65;
		loadingTextCaret.sz = 1;
		loadingTextCaret.ly = loadingText.ly;
		loadingTextCaret.z = -1;

		listConstructRoutine = StartCoroutine(PopulateLevelListRoutine());
	}

	private Coroutine listConstructRoutine;
	/// <summary>
	/// Builds one button per level and yields a frame after each one so long lists don't stall. The
	/// content stays hidden until every button exists, and the loading indicator is only shown for
	/// 30 or more levels.
	/// </summary>
	private IEnumerator PopulateLevelListRoutine()
	{
		constructingList = true;
		float yStack = _maskFrame.y - _maskFrame.h2 - MGUIScreenBase.lineHeight / 2f;
		UIO_LevelSelectButton firstLevel = null;

		bool prevLevelPassed = false;
		if(levels.Count < 30)
		{
			loadingContainer.gameObject.SetActive(false);
		}
		contentContainer.gameObject.SetActive(false);

		bool reachedLastUnlockedLevel = false;
		int highestLevelCompleted = UserDataManager.PrimaryUser.GetInt("playListHighestLevelCompleted_"+listTag, 0) + 1;

		for(int i = 0; i < levels.Count; i++)
		{
			DLevel level = levels[i];

			int baseOneNum = i + 1;
			string levelNumber = baseOneNum > 9 ? baseOneNum.ToString() : "0" + baseOneNum.ToString();
			string lnumAndName = level.displayName;
                
			UIO_LevelSelectButton lvlBtn = createObj<UIO_LevelSelectButton>(level.prefabName);

			// Is this level unlocked for this player
			bool unlocked = prevLevelPassed || i == 0;
			if(reachedLastUnlockedLevel)
			{
				unlocked = false;
			}

			if(!reachedLastUnlockedLevel)
			{
				
				bool levelPassed = GE_Settings.getLevelTime(level.prefabName, UserDataManager.primaryUserId) > 0;

				if(!levelPassed)
				{
					reachedLastUnlockedLevel = true;
				}
			}

			//if levels are inside vaults, all levels in vault are unlocked
			if(listTag != "twoP" && listTag != "fourP")
			{
				unlocked = true;
			}

			// Debug
			if(UserDataManager.PrimaryUser.GetInt("UnlockAllLevels", 0) == 1)
			{
				unlocked = true;
			}

			lvlBtn.setLevelData(baseOneNum, levelNumber, lnumAndName, level, _gameType, unlocked);
			lvlBtn.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
			lvlBtn.y = yStack;

			lvlBtn.levelIndex = i;

			yStack -= MGUIScreenBase.lineHeight + MGUIScreenBase.lineGap;

			lvlBtn.transform.parent = _btnContainer.transform;

			// Every button is added here, locked or not. Only unlocked ones get the selectLevel
			// interaction below, with i as its int value.
			addToControllerObjects(lvlBtn); // Add here to ensure created, configured, and positioned

			if(i == 0)
			{
				_topObjectAnchorY = lvlBtn.y;
			}

			if(unlocked)
			{
				setObjectInteraction(lvlBtn, selectLevel, MGUIInteraction.interactionPhase.up, 1.1f, string.Empty, i);
			}

			if(_currentControllerObj == null)
			{
				_currentControllerObj = lvlBtn;
			}

			// The level stored as "lastLevel" becomes the initial selection; otherwise the
			// selection stays on the first button.
			if(UserDataManager.PrimaryUser.GetString("lastLevel", string.Empty) == level.prefabName)
			{
				_currentControllerObj = lvlBtn;
			}

			_levelObjects.Add(lvlBtn);

			prevLevelPassed = GE_Settings.getLevelTime(level.prefabName, UserDataManager.primaryUserId) > 0;
			if (i == 0)
			{
				firstLevel = lvlBtn;
			}
			yield return 0;
		}

		contentContainer.gameObject.SetActive(true);
		_selectionBar.gameObject.SetActive(true);
		loadingContainer.gameObject.SetActive(false);

		UI_MenuSystem.ButtonPrompts.CreateButtonPrompts (new int[3]
			{
				0,
				1,
				4
			}, new string[3]
			{
				"SELECT",
				"BACK",
				"SETTINGS"
			});

		UI_MenuSystem.ButtonPrompts.RegisterAction(1, new Action(base.BackClicked));
		UI_MenuSystem.ButtonPrompts.RegisterAction(2, new Action(this.SettingsClicked));

		constructingList = false;

		if (_currentControllerObj == null)
		{
			_currentControllerObj = firstLevel;
		}
		// A speed of 1 moves the list all the way to the selected button in one step, unlike the
		// gradual per-frame scroll in Update.
		ScrollToSelected(1f);
    }

	private int _pendingLevelSelected = -1;
	private void selectLevel(MGUIInteraction uii)
	{
		// The count check rejects an index beyond the current list.
		if(levels != null && levels.Count > uii.intVal)
		{
			_pendingLevelSelected = uii.intVal;
			closeScreen();
		}
	}

	protected override void setState(SCREEN_STATE inNewState)
	{
		// This fires only on the transition into closed, so setting closed again does not launch a
		// second game.
		if(inNewState == SCREEN_STATE.closed && inNewState != _screenState)
		{
			if(_pendingLevelSelected > -1)
			{
				AppMain.instance.setState (MAINSTATE.game, null, string.Empty);
				GE_Engine.instance.startGame(_gameType, _pendingLevelSelected, listTag);
			}
		}

		base.setState(inNewState);
	}

	protected override void handleCircle()
	{
		if(constructingList)
		{
			return;
		}
		base.handleCircle();

		// The two main playlists return to mode select; any other list returns to vault select.
		if (listTag == "fourP" || listTag == "twoP")
		{
			UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
		}
		else
		{
			UI_MenuSystem.instance.openUIScreen<UI_Screen_VaultSelect>();
		}
	}

	protected override void handleSelectButton()
	{
		if(constructingList)
		{
			return;
		}
		UI_Screen_Settings.previousScreen = this;
		UI_Screen_Settings.prevScreenCustomInputVal = customInputVal;
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
	}

	protected override void handleX(int userId = -1)
	{
		if (constructingList)
		{
			return;
		}

		base.handleX(userId);
	}

	private int _unlockSequence;
	private float _unlockSequencetimer;

	/// <summary>
	/// Advances a nine-step directional code: up, up, down, down, right, left, right, left, down.
	/// Each correct step returns early and refreshes the 2.5-second window, while any wrong
	/// direction falls through to the reset at the end. Completing the code stores UnlockAllLevels,
	/// then closes and reopens the screen so the list is rebuilt with every level unlocked.
	/// </summary>
	private void progressUnlockSequence(Vector2 dir)
	{
		_unlockSequencetimer = 2.5f;

		switch(_unlockSequence)
		{
		case 0:
			if(dir.y > 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 1:
			if(dir.y > 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 2:
			if(dir.y < 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 3:
			if(dir.y < 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 4:
			if(dir.x > 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 5:
			if(dir.x < 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 6:
			if(dir.x > 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 7:
			if(dir.x < 0)
			{
				_unlockSequence++;
				return;
			}
			break;
		case 8:
			if(dir.y < 0)
			{
				Debug.Log("UNLOCKED LEVELS");
				MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.death, -1);
				UserDataManager.PrimaryUser.SetInt("UnlockAllLevels", 1);
				closeScreen();
				openScreen();
			}
			break;
		}

		_unlockSequence = 0;
	}

	public override void Update()
	{
		base.Update();

		// If no direction arrives within 2.5 seconds of the last one, the sequence restarts.
		_unlockSequencetimer -= MGTime.deltaTime;

		if(_unlockSequencetimer < 0)
		{
			_unlockSequence = 0;
		}	

		foreach (Player p in ReInput.players.AllPlayers)
		{
			// Arrow keys count only for player 0, so one key press is not counted once per player.
			if(p.GetButtonDown("dpadLeft") || (p.id == 0 && Input.GetKeyDown(KeyCode.LeftArrow)))
			{
				progressUnlockSequence(new Vector2(-1,0));
			}

			if(p.GetButtonDown("dpadRight") || (p.id == 0 && Input.GetKeyDown(KeyCode.RightArrow)))
			{
				progressUnlockSequence(new Vector2(1,0));
			}

			if(p.GetButtonDown("dpadUp") || (p.id == 0 && Input.GetKeyDown(KeyCode.UpArrow)))
			{
				progressUnlockSequence(new Vector2(0,1));
			}

			if(p.GetButtonDown("dpadDown") || (p.id == 0 && Input.GetKeyDown(KeyCode.DownArrow)))
			{
				progressUnlockSequence(new Vector2(0,-1));
			}
			
		}

		// Once the list exists, scroll gradually; while it is still being built, animate the
		// loading label instead.
		if (!constructingList)
		{
			ScrollToSelected(_scrollSpeedLerp);
		}
		else
		{
			loadingStateTimer += MGTime.deltaTime;

			// Adds one letter each time 0.01 seconds pass, clamped to the length of "LOADING", so
			// the word types out and then holds.
			if (loadingStateTimer >= 0.01f)
			{
				loadingTextLength = Mathf.Clamp (loadingTextLength + 1, 0, "LOADING".Length);

				string newString = "LOADING".Substring (0, loadingTextLength);

				loadingText.setString (newString);
				loadingStateTimer = 0;
			}

			blinkTimer += MGTime.deltaTime;

			if (blinkTimer > _blinkLength)
			{
				blinkTimer = 0;
				loadingTextCaret.gameObject.SetActive(!loadingTextCaret.gameObject.activeSelf);
			}

			// This keeps the caret just after the visible text as the text grows.
			loadingTextCaret.lx = loadingText.lx + loadingText.rendererWidth + MGUIScreenBase.GetScaled(20);
		}
	}

	private float _topObjectAnchorY = 0;

	/// <summary>
	/// Keeps the selected button between y 300 and -300 by moving the whole button container by
	/// speed times the overshoot. Example: a selection at y 400 with speed 0.2 gives a diff of
	/// -100, so the container moves down 20 this frame. Downward moves stop once the first button
	/// is back at its starting height. Upward moves stop once the last button is no longer below
	/// the bottom mask plus one line.
	/// </summary>
	void ScrollToSelected(float speed)
	{
		if (!isOpen)
		{
			return;
		}

		if(_maskFrameBottom == null)
		{
			return;
		}

		float stackBottom = _maskFrameBottom.y + _maskFrameBottom.h2 + MGUIScreenBase.lineHeight;
		if(_currentControllerObj != null && _levelObjects.Count > 1)
		{
			// Scroll Up 
			if( _currentControllerObj.y > 300f &&
                _levelObjects[0].y > (_topObjectAnchorY))
			{
				float diff = 300f - _currentControllerObj.y;
				_btnContainer.y += diff * speed;
			}

			if( _currentControllerObj.y < -300f &&
                _levelObjects[_levelObjects.Count - 1].y < stackBottom)
			{
				float diff = -300f - _currentControllerObj.y;
				_btnContainer.y += diff * speed;
			}
		}
	}

	private MGUIObject contentContainer;
	private MGUIObject loadingContainer;

	private MGTextField loadingText;
	private MGUIObject loadingTextCaret;

	private int loadingTextState;
	private float loadingStateTimer;
	private int loadingTextLength;

	private float blinkTimer;

	private MGUIObject _maskFrame;
	private MGUIObject _maskFrameBottom;

	private GAMETYPE _gameType;
	private MGBaseObject _btnContainer;

	private bool constructingList;

	private bool is4p = false;

	private float _scrollSpeedLerp = 0.2f;
	private string listTag = string.Empty;

	private float _blinkLength = 0.4f;
}
