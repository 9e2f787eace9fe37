/*
 * Shows the end-of-run summary with a pass or fail title, the session time and the death count. On
 * the first visit for the primary user, a stored flag triggers a one-off swap of the title to an
 * unlock message after 3.5 seconds. The single countdown _vaultUnlockTime drives that swap in
 * Update and also gates handleX, which returns to the landing screen only once the timer is below
 * -1.25.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Screen_GameOver : UI_Screen_DeathSquared_Base
{
	public GAMEOVER_TYPE gameoverType = GAMEOVER_TYPE.UNDEFINED;
	/// <summary>
	/// Set in init, so instance returns the most recently initialised screen.
	/// </summary>
	private static UI_Screen_GameOver _instance;

	private MGTextField _mainTitle;

	private bool _didShowVaultUnlocked = false;
	private bool _vaultUnlockMessageInProgress = false;
	/// <summary>
	/// Counts down every frame and goes negative; only its position relative to 0 and -1.25
	/// matters.
	/// </summary>
	private float _vaultUnlockTime = 0.0f;

	public UI_Screen_GameOver() : base()
	{
		
	}
	
	public override void init()
	{
		base.init();
		
		screenName = "// SYSTEM REPORT";

		_instance = this;
	}

	public static UI_Screen_GameOver instance 
	{
		get { return _instance; }
	}
	
	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		Debug.Log(_customInputVal);

		// The flag is written at once, so the message shows only once per primary user, even if
		// the screen is left early.
		_didShowVaultUnlocked = UserDataManager.PrimaryUser.GetInt("DidShowVaultUnlock", 0) == 1;
		if(_didShowVaultUnlocked == false)
		{
			_vaultUnlockMessageInProgress = true;
			UserDataManager.PrimaryUser.SetInt("DidShowVaultUnlock", 1);
			_vaultUnlockTime = 3.5f;
		}
		
		UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[1]{ (int)eKeys.Confirm}, new string[1]{ "CONTINUE"}, false);

		// The value "fail" gives the terminated title; anything else, null included, counts as
		// complete.
		if(_customInputVal == "fail")
		{
			_mainTitle = createText("TEST TERMINATED", DSAssets.FS_H0,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey);
		}
		else
		{
			_mainTitle = createText("TEST COMPLETE", DSAssets.FS_H0,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey);
		}

		_mainTitle.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;

		float sTime = GE_Engine.instance.sessionTime;
		// Example: 125.7 seconds gives 2 minutes and 5 seconds, padded to "02:05"; 100 minutes or
		// more prints three digits.
		int minutes = (int)Mathf.Floor(sTime / 60);
		int seconds = (int)Mathf.Floor(sTime) % 60;
		
		string minString = minutes.ToString();
		if(minString.Length < 2)
			minString = "0" + minString;
		
		string secString = seconds.ToString();
		if(secString.Length < 2)
			secString = "0" + secString;
				
		MGUIObject skull = createSprite("gSkullIcon");
		skull.s = 2;
		skull.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + skull.w2;
		skull.y = _mainTitle.y + _mainTitle.h2 + MGUIScreenBase.GetScaled(120);

		MGUIObject tim = createSprite("gTimeIcon");
		tim.s = 2;
		tim.y = skull.y;
		tim.x = skull.x + MGUIScreenBase.GetScaled(300);

		MGTextField time = createText(minString + ":" + secString, DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
		time.y = tim.y;
		time.x = tim.x + MGUIScreenBase.GetScaled(75);

		int numDeaths = GE_Settings.deathsInSession;

		MGTextField deaths = createText(numDeaths.ToString(), DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
		deaths.y = skull.y;
		deaths.x = skull.x + MGUIScreenBase.GetScaled(75);

		MGUIObject titleLine = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		titleLine.setColor(DSColors.UIMediumDarkGrey);
		titleLine.sx = MGUIScreenBase.GetScaled(180);
		titleLine.sy = 7;
		titleLine.y = _mainTitle.y - (_mainTitle.h2) - MGUIScreenBase.GetScaled(75);
		titleLine.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + titleLine.w2;

		base.createScreenArrangement();
	}

	public void setPostCarnageReport( List<GE_PlayerBase> inPlayers )
	{
	}
	
	//---------------------------------------------
	
	protected override void handleX(int userId = -1)
	{
		// Continuing works only after the timer passes -1.25: 1.25 seconds after arrival normally,
		// or 4.75 seconds on the first visit.
		if(_vaultUnlockTime < -1.25f)
		{
			AppMain.instance.setState(MAINSTATE.menu);
			UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>();
		}
		
		// Pressing early during the unlock wait cuts the remaining wait to half a second, so the
		// unlock message still appears.
		if(_vaultUnlockTime > 0.5f)
		{
			_vaultUnlockTime = 0.5f;
		}
	}

	public override void Update()
	{
		base.Update();

		_vaultUnlockTime -= MGTime.deltaTime;

		// Runs once, since the flag is cleared; the title is rebuilt 50 units to the left and
		// slides right into the usual margin.
		if(_vaultUnlockMessageInProgress && _vaultUnlockTime < 0.0f)
		{
			_vaultUnlockMessageInProgress = false;
			_mainTitle.destruct();

			_mainTitle = createText("VAULT CONTENT UNLOCKED", DSAssets.FS_H0,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey);
			_mainTitle.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding - 50;
			_mainTitle.addAnimationStep(_mainTitle.transform.position + new Vector3(50,0,0), 0.5f, 0, DSAssets.DSCurves.easeOutShort); 
		}
	}
};
