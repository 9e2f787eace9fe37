/*
 * Runs the in-game HUD: setup hides the cursor, the button prompts and the vignette, then builds a
 * hidden death counter and a full-screen fade quad. The counter is a skull and a two-digit number
 * grouped under a parent scaled to zero. Each Update fades the quad toward dark grey and, once it
 * is almost opaque, switches to the end-credits menu with "good" or "bad". Update also blinks the
 * system overlay, pops the death counter when the session death count changes and fades it after a
 * wait, counts FPS, jitters the big text and sends Escape to pause. init stores the screen in a
 * static instance so other code can reach it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Screen_Gameplay : UI_Screen_DeathSquared_Base
{
	/// <summary>
	/// Assigned in init, so it holds the most recently initialised gameplay screen and is null
	/// before that.
	/// </summary>
	static private UI_Screen_Gameplay _instance;
	/// <summary>
	/// Base scale worked out in setBigText; Update adds a random jitter of up to 0.5 on top of it
	/// every frame.
	/// </summary>
	private float _superBigTextScale = 1.0f;
	private List<MGBaseObject> _pauseStateItems;
	private MGTextField _superBigText;
	/// <summary>
	/// Room index last written to the progress text; createScreenArrangement sets -1 so it differs
	/// from any non-negative room number and forces a refresh.
	/// </summary>
	private int _trackedProgress = 0;
	private MGTextField _progressDisplay;
	private bool _endTitleSequence = false;
	private float _endTimer = 0;
	
	private MGBaseObject _splitScreenDivide = null;
	
	private bool _showFPS;
	private MGTextField _fpsDisplay = null;
	private float _fpsTimer = 0;
	private int _fpsCount = 0;
	
	private float _rightShoulderTimer = 0;
	
	private MGTextField _gameplaySystemOverlay;
	private float _gameplaySystemOverlayTimer = 0;
	
	/// <summary>
	/// The two alpha levels the system overlay alternates between in Update.
	/// </summary>
	private Color _white50 = new Color(1, 1, 1, 0.5f);
	private Color _white25 = new Color(1, 1, 1, 0.33f);
	
	private MGUIObject _sessionDeathSkull;
	private MGTextField _sessionDeathCounter;
	
	/// <summary>
	/// Session death count already animated, compared each frame with GE_Settings.deathsInSession
	/// to detect a new death.
	/// </summary>
	private int _displayedDeathsNum = 0;
	
	private MGTextField _deathParent;
	
	private MGTextField _debugLevelTitle;
	
	/// <summary>
	/// UI-time countdown: positive keeps the counter shown, negative asks Update to fade it once,
	/// and 0 is idle; starting at -1 makes the first counted frame fade the group out.
	/// </summary>
	private float _deathNumDisplayBuffer = -1;
	
	public MGUIObject fadeOutBG;
	private bool fadingOut = false;
	public bool isFadingOut { get { return fadingOut; } }
	
	public override void init()
	{
		base.init();
		_instance = this;
		useLivingHold = false;
		_pauseStateItems = new List<MGBaseObject>();
		_useScreenOutro = false;
	}
	
	public static UI_Screen_Gameplay instance
	{
		get { return _instance; }
	}
	
	protected override void createScreenArrangement()
	{
		screenName = "//HIDE";
		Cursor.visible = false;


		base.createScreenArrangement();
		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
		UI_MenuSystem.instance.hideVignette();

		_trackedProgress = -1;
		_endTimer = 0;
		_endTitleSequence = false;

		_sessionDeathSkull = createSprite("gSkullLarge");
		_sessionDeathSkull.x = MGUIScreenBase.rightBorder - MGUIScreenBase.GetScaled(250);
		_sessionDeathSkull.y = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(75);
		_sessionDeathSkull.s = 0.72f;
		// Multiplying by 0 zeroes every channel, alpha included, so the skull is invisible until a
		// death animates it to light grey.
		_sessionDeathSkull.setColor(Color.white * 0f);
		
		_sessionDeathCounter = createText("00", DSAssets.FS_H05, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white * 0f);
		// Puts the counter right of the skull: skull x, plus half the skull width, plus 35% of the
		// counter's half width.
		_sessionDeathCounter.x = _sessionDeathSkull.x + _sessionDeathSkull.w2 + _sessionDeathCounter.w2 * 0.35f;
		_sessionDeathCounter.y = _sessionDeathSkull.y;
		
		_deathParent = createText(string.Empty, DSAssets.FS_H05, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white * 0f);
		// The parent sits midway between skull and counter, so scaling it grows the pair around
		// their shared centre.
		_deathParent.x = (_sessionDeathSkull.x + _sessionDeathCounter.x) / 2f;
		_deathParent.y = (_sessionDeathSkull.y + _sessionDeathCounter.y) / 2f;
		_sessionDeathSkull.transform.SetParent(_deathParent.transform);
		_sessionDeathCounter.transform.SetParent(_deathParent.transform);
		// Zero scale hides the group; the death animation in Update scales the parent from zero to
		// one.
		_deathParent.s = 0;
		
		fadeOutBG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		fadeOutBG.LPZ();
		fadeOutBG.z = -10f;
		// Scaled to 5000 at z -10 so the quad covers the view; it starts clear and only shows once
		// StartFadeOut runs.
		fadeOutBG.s = 5000;
		fadeOutBG.setColor(Color.clear);
		fadingOut = false;
	}
		
	public override void engineStateChanged(ENGINESTATE newState)
	{
		// Any engine state change removes the big text; the cases below add nothing further.
		clearAllBigText();
		
		switch(newState)
		{
			case ENGINESTATE.gameplay:
			break;
			
			case ENGINESTATE.failState:
			break;
			
			case ENGINESTATE.winState:
			break;
		}
	}

	public void setDeath()
	{
	}
	

	public void clearAllBigText()
	{
		if(_superBigText != null)
		{
			_superBigText.destruct();
		}
	}

	public void clearOverlays()
	{
		if(_gameplaySystemOverlay != null)
		{
			_gameplaySystemOverlay.destruct();
		}
	}
	
	public void setGameplaySystemOverlay(string inString)
	{
		// Half-alpha centred text placed 100 units below the top border, measured from its own
		// half height; Update makes it blink.
		_gameplaySystemOverlay = createText(inString, DSAssets.FS_H3, MGTextField.hAlign.center, MGTextField.vAlign.center, new Color(1, 1, 1, 0.5f));
		_gameplaySystemOverlay.x = 0;
		_gameplaySystemOverlay.y = MGUIScreenBase.topBorder - _gameplaySystemOverlay.h2 - 100;
	}
	
	private void setBigText(string msg)
	{
		if(_superBigText != null)
		{
			_superBigText.destruct();
		}
		
		_superBigText = createText(msg, DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, Color.white);
		// Scales the text to span 75% of the right-border distance; for example rightBorder 960
		// and baseW 640 give 1.125.
		_superBigTextScale = MGUIScreenBase.rightBorder / _superBigText.baseW * 0.75f;
		_superBigText.x = 0;
		_superBigText.y = MGUIScreenBase.topBorder - _superBigText.h2 - 200;
	}
	
	public override void destructObjects()
	{
		base.destructObjects();
		
		if(_pauseStateItems != null)
		{
			_pauseStateItems.Clear();
		}
	}

	public override bool handleDown(int tID, Vector3 tPosition)
	{
		base.handleDown(tID, tPosition);
		// Returns false whatever the base handler returns; handleMoved and handleUp do the same.
		return false;
	}
	
	public override bool handleMoved(Vector3 tVec, int tID, Vector3 tPosition)
	{
		base.handleMoved(tVec, tID, tPosition);
		return false;
	}
	
	public override bool handleUp(int tID, Vector3 tPosition)
	{
		base.handleUp(tID, tPosition);
		return false;
	}
	
	protected override void handleStartBtn()
	{
		Debug.Log("HERE");
		// Characters and game time are paused before the pause screen opens, so play is frozen
		// when it appears.
		GE_Engine.instance.PauseCharacters();
		
		MGTime.Pause();
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Pause>();
	}
	
	protected override void handleSelectButton()
	{
		// Select opens pause exactly as Start does.
		handleStartBtn();
	}	
	
	public void showSplitScreenDivide()
	{
		// Removes any existing divider first so at most one is shown.
		removeSplitScreenDivide();
		_splitScreenDivide = createSprite("gSplitScreenDivide");
		// Stretches the divider to twice its height.
		_splitScreenDivide.sy = 2;
	}
	
	public void removeSplitScreenDivide()
	{
		if(_splitScreenDivide != null)
		{
			_splitScreenDivide.destruct();
		}
	}

	public void StartFadeOut()
	{
		// Sets the target grey at alpha 0, so the Lerp in Update only has to raise alpha.
		fadeOutBG.setColor(new Color(DSColors.UIDarkestGrey.r, DSColors.UIDarkestGrey.g, DSColors.UIDarkestGrey.b, 0f));
		fadingOut = true;
	}

	public override void Update()
	{
		base.Update();

		if (fadingOut)
		{
			// Lerp factor deltaTime*0.5 closes a fixed share of the gap each frame: at 60 fps
			// about 0.83%, so alpha gets within 0.01 of 1 after roughly 550 frames, about 9
			// seconds.
			fadeOutBG.setColor(Color.Lerp(fadeOutBG.currentColor, DSColors.UIDarkestGrey, MGTime.deltaTime * 0.5f));
			if (1f - fadeOutBG.currentColor.a < 0.01f)
			{
				if (GE_Engine.instance.finalGoodEnding)
				{
					AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_EndCredits), "good");
				}
				else
				{
					AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_EndCredits), "bad");
				}
			}
		}

		if(_gameplaySystemOverlay != null)
		{
			
			_gameplaySystemOverlayTimer += MGTime.deltaTime;
			// Time*25 floored, mod 6, gives a 0.24 s cycle: values 3 to 5 show 50% white and 0 to
			// 2 show 33%; for example 0.15 s gives 3, which is 50%.
			if((int)(_gameplaySystemOverlayTimer * 25f) % 6 >= 3)
			{
				_gameplaySystemOverlay.setColor(_white50);
			}
			else 
			{
				_gameplaySystemOverlay.setColor(_white25);
			}
		}

		if(AppMain.instance.displayDeathCounter)
		{
			// A new nonzero session count bounces the skull and number to light grey and scales
			// the parent up from zero. It restarts the wait and shows the all-time total, not the
			// session count, as two digits: 7 becomes "07", 123 stays "123".
			if(_displayedDeathsNum != GE_Settings.deathsInSession && GE_Settings.deathsInSession != 0)
			{
				_sessionDeathSkull.addAnimationStep(null, null, null, null, null, null,
				                                    null, DSColors.UILightGrey * 1, DSAssets.DSAnimationValues.GP_SkullAnimationDuration, 
				                                    null, DSAssets.DSCurves.bounceUp
				);
				
				_sessionDeathCounter.addAnimationStep(null, null, null, null, null, null,
				                                      null, DSColors.UILightGrey * 1, DSAssets.DSAnimationValues.GP_SkullAnimationDuration, 
				                                      null, DSAssets.DSCurves.bounceUp
				);
				
				_deathParent.addAnimationStep(null, null, null, null, Vector3.zero, Vector3.one, null, null, DSAssets.DSAnimationValues.GP_SkullAnimationDuration, null, DSAssets.DSCurves.bounceUp);
				
				_deathNumDisplayBuffer = DSAssets.DSAnimationValues.GP_SkullWaitDuration;
				_displayedDeathsNum = GE_Settings.deathsInSession;
				_sessionDeathCounter.setString(GE_Settings.totalDeaths.ToString("00"));
			}
			if(_sessionDeathCounter.currentString == string.Empty)
			{
				_sessionDeathCounter.setString("00");
			}
			
			if(_deathNumDisplayBuffer > 0)
			{
				// Counts down in UI time; once it drops below zero, the next frame fades both
				// sprites to transparent over 1 s and parks the buffer at 0, so the fade runs
				// once.
				_deathNumDisplayBuffer -= MGTime.deltaTimeUI;
			}
			else if (_deathNumDisplayBuffer < 0)
			{
				_sessionDeathSkull.addAnimationStep(DSColors.UILightGrey * 0, 1f, null, null);
				_sessionDeathCounter.addAnimationStep(DSColors.UILightGrey * 0, 1f, null, null);
				_deathNumDisplayBuffer = 0;
			}
		}
		
		if(_showFPS)
		{
			// The first frame only creates the display; later frames count frames and publish the
			// count after each full second of UI time.
			if(_fpsDisplay == null)
			{
				_fpsDisplay = createText("FPS:0", DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, new Color(1, 1, 1, 0.5f));
				_fpsDisplay.x = MGUIScreenBase.rightBorder - _fpsDisplay.w2 - 5;
				_fpsDisplay.y = MGUIScreenBase.topBorder - _fpsDisplay.h2 - 5;
			}
			else
			{
				_fpsTimer += MGTime.deltaTimeUI;
				_fpsCount ++;
				
				if(_fpsTimer > 1f)
				{
					_fpsDisplay.setString("FPS: " + _fpsCount);
					// Realigned after every update because the text width changes with the digit
					// count.
					_fpsDisplay.x = MGUIScreenBase.rightBorder - _fpsDisplay.w2 - 5;
					_fpsTimer = 0;
					_fpsCount = 0;
				}
			}
		}
		
		
		if(_rightShoulderDown)
		{
			// Measures how long the right shoulder has been held and resets to 0 on release.
			_rightShoulderTimer += MGTime.deltaTime;
		}
		else
		{
			_rightShoulderTimer = 0;
		}
		
		if(_progressDisplay != null && _trackedProgress != GE_Engine.instance.roomNum)
		{
			_trackedProgress = GE_Engine.instance.roomNum;
			// Room numbers are shown 1-based: roomNum 4 gives "ROOM  5" and the title "TEST 05".
			_progressDisplay.setString("ROOM  " + (_trackedProgress+1));
			_screenTitle.setString("TEST " + (_trackedProgress+1).ToString("00"));
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			handleStartBtn();
		}
		
		if(_superBigText != null)
		{
			_superBigText.s = _superBigTextScale + (UnityEngine.Random.value * 0.5f);
			// Each frame there is a 25% chance the mesh turns red, otherwise it is white.
			MGMeshUtil.setMeshColor(_superBigText.gameObject, UnityEngine.Random.value > 0.75f ? Color.red : Color.white, false, false);
		}
		
		if(_endTitleSequence)
		{
			_endTimer += MGTime.deltaTime;
			// After more than 2 seconds of game time in the end sequence, returns to the main
			// menu.
			if(_endTimer > 2)
			{
				AppMain.instance.setState(MAINSTATE.menu);
			}
		}
	}
}
