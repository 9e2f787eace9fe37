/*
 * Shows the title screen (logo, sliding stripes, version label and a "PRESS [button] TO START"
 * prompt) and opens the mode select screen when the player confirms. createScreenArrangement
 * builds everything once. Update polls keyboard, mouse and the last active controller every frame.
 * The prompt is rebuilt whenever the active controller changes, so the face-button sprite follows
 * the device in use.
 */
using System;
using Rewired;
using UnityEngine;

public class UI_Screen_Landing : UI_Screen_DeathSquared_Base
{
	public override void init()
	{
		base.init();
		screenName = string.Empty;
		playForwardSound = false;
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		MGSoundManager.instance.setMusic("DS_HighIntensity_Menu", true);

		float cY = 0;
		_screenTitleBar.gameObject.SetActive(false);

		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

		UI_MenuSystem.instance.InitialiseRoster();
		UI_MenuSystem.instance.showVignette();

		dsLogo = createSprite("gMainLogo");
		dsLogo.setColor(Color.black);
		dsLogo.s = 0.95f;
		dsLogo.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + dsLogo.w2;
		dsLogo.y = dsLogo.h2 / 2f + cY;

		dsLogo.addPositionOffsetAnimation(new UnityEngine.Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);

		// Stripes
		MGUIObject stripesHolder = createObj<MGUIObject>("_stripeObj");
		stripesHolder.LPZ();
		// Twenty stripes are spaced s + 220 apart along x. They share one holder, so a single
		// offset animation slides them all together.
		for(int j = 0; j < 20; j++)
		{
			MGUIObject stripe = stripesHolder.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45Thick);
			MGMeshUtil.setMeshColor(stripe, DSColors.UIYellow);
			stripe.s = 17f;
			stripe.x = (MGUIScreenBase.leftBorder - MGUIScreenBase.leftPadding) + (s + 220) * j;
			stripe.z = 290f;
		}
		stripesHolder.ly = MGUIScreenBase.bottomBorder + 75;
		stripesHolder.addPositionOffsetAnimation(new UnityEngine.Vector3(-DSAssets.DSAnimationValues.LS_GreyStripeDistance, 0,0), DSAssets.DSAnimationValues.LS_StripeDuration, 0f, DSAssets.DSCurves.easeOutLong);

		// BUILD TEXT
		MGTextField versionText = createText("v"+AppMain.instance.displayInternalVersion, DSAssets.FS_B2, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
		versionText.x = MGUIScreenBase.leftBorder + MGUIScreenBase.GetScaled(10);
		versionText.y = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(10);

		// This must run after dsLogo is created, because the prompt's height is taken from the
		// logo's position.
		RebuildButtonPrompt();

		botStack = UnityEngine.Object.Instantiate(DSAssets.UIPrefabs.UIBotStack);
		botStack.SetParent(base.transform);

		UI_MenuSystem.instance.ToggleUIPlayersVisible(false);
	}

	/// <summary>
	/// Any player may confirm on this screen.
	/// </summary>
	protected override bool CanHandleX(Rewired.Player p)
	{
		return true;
	}

	public void LogoClicked(MGUIInteraction uii)
	{
		handleX(0);
	}

	protected override void handleX(int userId = -1)
	{
		if (!_menuEnabled)
		{
			return;
		}
		// The bot stack is detached from the screen before its delayed destroy, so it no longer
		// moves with the screen during the 0.2 seconds it still exists.
		botStack.SetParent (null);

		GameObject.Destroy (botStack.gameObject, 0.2f);
		UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
	}


	public void OnSignInComplete(int userId)
	{
	}

	public override void Update()
	{
		base.Update();

		// Enter, Space and left click start from keyboard or mouse; handleX then receives its
		// default user id of -1.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
		{
			handleX();
		}

		// The previous name is kept so that a device switch is noticed once, on the frame it
		// happens, instead of the prompt being rebuilt every frame.
		string lastC = lastControllerName;
		lastControllerName = ReInput.controllers.GetLastActiveController().name;

		if(lastControllerName != lastC && _menuEnabled)
		{
			RebuildButtonPrompt();
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
	}

	private string lastControllerName = string.Empty;
	private bool _menuEnabled = true;
	private Transform botStack;

	private MGUIObject dsLogo;
	private MGTextField textA;
	private MGTextField textB;
	private MGUIObject button;
	/// <summary>
	/// Destroys any earlier prompt pieces, then lays out "PRESS", the face-button sprite and "TO
	/// START" from left to right, 200 units below the logo's lower edge.
	/// </summary>
	private void RebuildButtonPrompt()
	{
		if (textA != null)
		{
			textA.destruct();
		}
		if (button != null)
		{
			button.destruct();
		}
		if (textB != null)
		{
			textB.destruct();
		}

		textA = createText("PRESS", DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderHeavy);
		textA.ly = dsLogo.ly - dsLogo.h2 - 200;
		textA.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;

		button = createSprite(UIO_ButtonPrompts.GetPlatformFaceButton(0, false));
		button.ly = textA.ly; 
		// The button is positioned by its centre, so half its width is added after the end of
		// "PRESS" plus a 10-unit gap.
		button.lx = textA.lx + textA.w + button.w2 + 10;
		button.s = 0.75f;

		textB = createText("TO START", DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderHeavy);
		textB.ly = textA.ly;
		textB.lx = button.lx + button.w2 + 20;
	}
}
