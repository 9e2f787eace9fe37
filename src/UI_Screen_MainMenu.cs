/*
 * Builds the main menu: a version label, the logo and a START / SETTINGS / QUIT stack, with a
 * static instance pointing at the last screen initialised. If today is past a fixed cutoff date,
 * an expiry notice is shown instead and _alphaValid stays false, which makes every button handler
 * do nothing. Back returns to the landing screen, and Update times how long the left shoulder is
 * held.
 */
using System;
using Rewired;
using UnityEngine;

public class UI_Screen_MainMenu : UI_Screen_DeathSquared_Base
{
	private static UI_Screen_MainMenu _instance;

	public override void init()
	{
		base.init();

		// Each init overwrites this, so instance refers to the most recently initialised main
		// menu.
		_instance = this;

		screenName = "//HIDE";
	}

	public static UI_Screen_MainMenu instance
	{
		get { return _instance; }
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		Cursor.visible = true;

		UI_MenuSystem.instance.showVignette();

		createSelectionBar();
		createNumControllersDisplay();

		MGSoundManager.instance.setMusic("ds_1600712_MixOfBoth", true);

		string expired_addition = string.Empty;

		var version = createText(expired_addition + AppMain.instance.displayInternalVersion, DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkerGrey);
		version.x = MGUIScreenBase.rightBorder - version.w2 - 10;
		version.y = MGUIScreenBase.topBorder - version.h2 - 10;

		// TotalSeconds at or below zero means today has reached the cutoff. Only the other branch
		// builds the menu and sets _alphaValid.
		if((new DateTime(2017, 02, 01) - DateTime.Today).TotalSeconds <= 0)
		{
			MGTextField expiredText = createText("BETA EXPIRED", DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkerGrey);
			expiredText.y = -300;

			MGTextField newVersionText = createText("CONTACT CALVAVEX FOR UPDATES", DSAssets.FS_B2, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkerGrey + (UnityEngine.Color.white * 0.33f));
			// The second line is placed one full text height plus 30 below the notice.
			newVersionText.y = expiredText.y - expiredText.h2 - expiredText.h2 - 30;
		}
		else
		{
			_alphaValid = true;

			MGUIObject dsLogo = createSprite("gMainLogo");
			dsLogo.s = 0.8f;
			dsLogo.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + dsLogo.w2;
			// Hangs the logo 50 scaled units below the title bar; subtracting h2 measures from the
			// logo's top edge.
			dsLogo.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(50) - dsLogo.h2;

			dsLogo.addPositionOffsetAnimation(new UnityEngine.Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);

			float lineHeight = MGUIScreenBase.GetScaled(45);
			float lineGap = MGUIScreenBase.GetScaled(35);
			float lineHeightR = MGUIScreenBase.GetScaled(100);
			float lineHeightR2 = MGUIScreenBase.GetScaled(65);

			float textSize = DSAssets.FS_H0;
			float textSizeR = DSAssets.FS_H3;

			UIO_SelectorStack stack = createObj<UIO_SelectorStack>("MODE SELECT STACK");

			stack.lineHeight = lineHeight;
			stack.gap = lineGap;

			stack.yAnchor = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(520);
			// The font is switched between the calls, so START gets the heavy font and larger
			// sizes while the following items use the medium font.
			stack.fontOverride = DSAssets.FontLink.BlenderHeavy;
			stack.addToSelectionList("START", "story", new string[1]{string.Empty},
				UIO_SelectorStackItem.StackItemType.Button,
				new Action<MGUIInteraction>(handleStart),
				textSize, lineHeightR, lineHeight, 0, false
			);

			stack.fontOverride = DSAssets.FontLink.BlenderMedium;

			stack.addToSelectionList("SETTINGS", "settings", new string[1]{string.Empty},
				UIO_SelectorStackItem.StackItemType.Button,
				new Action<MGUIInteraction>(handleOptions),
				textSizeR, lineHeightR2, lineGap, 0, false
			);

			stack.addToSelectionList("QUIT", "quit", new string[1]{string.Empty},
				UIO_SelectorStackItem.StackItemType.Button,
				new Action<MGUIInteraction>(handleQuit),
				textSizeR, lineHeightR2, lineGap, 0, false
			);

			stack.addPositionOffsetAnimation(new UnityEngine.Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
		}

		UI_MenuSystem.instance.ToggleUIPlayersVisible(true);
	}

	private void handleStart(MGUIInteraction uii)
	{
		// Each handler checks _alphaValid, which only becomes true when the menu was built.
		if (_alphaValid)
		{
			UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
		}
	}

	private void handleOptions(MGUIInteraction uii)
	{
		UnityEngine.Debug.Log("handle options");

		if (_alphaValid)
		{
			// This tells the settings screen which screen to return to.
			UI_Screen_Settings.previousScreen = this;
			UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
		}
	}

	private void handleAchievements(MGUIInteraction uii)
	{
		CALVAVEX_ScoresAndAchievements.ShowAchievements();
	}

	private void handleCredits(MGUIInteraction uii)
	{
		UnityEngine.Debug.Log("handle credits");

		if (_alphaValid)
		{
			UI_MenuSystem.instance.openUIScreen<UI_Screen_Credits>();
		}
	}

	private void handleQuit(MGUIInteraction uii)
	{
		if (_alphaValid)
		{
			Application.Quit();
		}
	}

	protected override void handleCircle()
	{
		base.handleCircle();
		UI_MenuSystem.instance.openUIScreen<UI_Screen_Landing>();
	}

	public override void Update()
	{
		base.Update();

		// _lsTimer measures how long the left shoulder has been held and drops to zero on release.
		if(_leftShoulderDown)
		{
			_lsTimer += MGTime.deltaTime;
		}
        else
		{
			_lsTimer = 0;
		}
	}

	private float _lsTimer;
	private bool _alphaValid;
	private MGTextField quoteTextField;
}
