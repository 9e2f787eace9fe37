/*
 * Shows a blocking error overlay when input is lost, either through a disconnected controller or
 * through every user signing out, as set by the static controllerDisconnected flag before the
 * screen opens. createScreenArrangement records the primary user from before the interruption and
 * builds messages to match the flag. handleX re-checks the matching condition and, once it holds,
 * unpauses and sends play back to gameplay, the landing screen or mode select.
 */
using System;
using System.Linq;
using UnityEngine;

using Rewired;

public class UI_Screen_GameInterrupt : UI_Screen_DeathSquared_Base 
{
	/// <summary>
	/// Read both when building the text and when choosing how to recover, so it must be set before
	/// the screen arranges itself.
	/// </summary>
	public static bool controllerDisconnected = false;

	/// <summary>
	/// Primary user captured at arrangement time, so a sign-out recovery can restore it.
	/// </summary>
	private int oldPrimaryUser;

	public UI_Screen_GameInterrupt() : base()
	{
	}
	
	// ----------------------------------------------
	
	public override void init()
	{
		base.init();
	}
	
	protected override void createScreenArrangement()
	{
		useLivingHold = false;
		oldPrimaryUser = UserDataManager.previousActivePrimaryUser;

		UIO_PlayerRoster.Instance.ToggleRosterVisible(false);
		
		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

		_useScreenOutro = false;
		
		base.createScreenArrangement();

		// Replaces the base title and bar with dark grey versions at z -280, in front of the white
		// cover and the stripes.
		_screenTitle.destruct();
		_screenTitleBar.destruct();

		screenName = "ERROR";

		_screenTitle = createText(screenName, DSAssets.FS_H4,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 0);
		_screenTitle.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		_screenTitle.y = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(200);
		_screenTitle.z = -280;
		
		_screenTitleBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_screenTitleBar.setColor(DSColors.UIMediumGrey);
		_screenTitleBar.sx = MGUIScreenBase.GetScaled(180);
		_screenTitleBar.sy = 7;
		_screenTitleBar.sz = 1;
		_screenTitleBar.x = _screenTitle.x + _screenTitleBar.w2;
		_screenTitleBar.y = _screenTitle.y - (_screenTitle.h2 + _screenTitleBar.h2) - MGUIScreenBase.GetScaled(10);
		_screenTitleBar.z = -280;
		
		//WHITE COVER 
		MGUIObject covr = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		// Layer order by z: white cover at 100, stripes at 50, card and text in front.
		covr.s = 10000;
		covr.z = 100;
		
		covr.setColor(Color.white);
		
		for(int i = 0; i < 24; i++)
		{
			MGUIObject stripe = createObj<MGUIObject>(DSAssets.UIPrefabs.Line45);
			MGMeshUtil.setMeshColor(stripe, DSColors.UIYellow, false, false);
			// Scale is the full screen height divided by the stripe's height as read before
			// scaling, so each stripe spans top to bottom.
			stripe.s = MGUIScreenBase.topBorder * 2 / stripe.h;
			stripe.x = MGUIScreenBase.leftBorder - stripe.w + (s + 228) * i + 740;
			stripe.z = 50;
			
		}
		
		MGUIObject rect = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		
		rect.sx = (MGUIScreenBase.rightBorder * 2) - (MGUIScreenBase.gridLineLeft * 2);
		MGMeshUtil.setMeshColor(rect, Color.white, false, false);
		// Card height is the screen height less two scaled margins; its y puts the top edge 100
		// scaled units under the top border.
		float sy = MGUIScreenBase.topBorder * 2 - MGUIScreenBase.GetScaled(230) - MGUIScreenBase.GetScaled(100);
		rect.sy = sy;
		rect.y = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(100) - sy / 2;
		
		MGTextField textA = createText("textA", DSAssets.FS_H3,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIRed, DSAssets.FontLink.BlenderMedium, 0);
		if (controllerDisconnected == true)
		{
			textA.setString ("CONTROLLER HAS BEEN DISCONNECTED");
		}
		else
		{
			textA.setString ("ALL USERS SIGNED OUT");
		}

		textA.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		// The two messages sit on either side of the card centre, each one text height away.
		textA.y = rect.y + textA.h;
		
		MGTextField textB = createText("textB", DSAssets.FS_H3,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 0);
		if (controllerDisconnected == true)
		{
			textB.setString ("RECONNECT YOUR INPUT DEVICE TO CONTINUE");
		}
		else
		{
			textB.setString ("SIGN IN A USER TO CONTINUE");
		}

		textB.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		textB.y = rect.y - textB.h;
		
		MGUIObject icon = createSprite(UIO_ButtonPrompts.GetPlatformFaceButton(0));
		icon.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + icon.w2;
		icon.y = rect.borderBottom + MGUIScreenBase.GetScaled(100);
		icon.s = 0.75f;

		MGTextField textC = createText("RESUME", DSAssets.FS_H5,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, 0);
		textC.y = icon.y;
		textC.lx = icon.x + icon.w2 + MGUIScreenBase.GetScaled(20);

		if (controllerDisconnected == true)
		{
			textC.setString ("RESUME");
		}
		else
		{
			textC.setString ("SIGN IN");
		}
	}
	
	//---------------------------------------------
	
	protected override void handleX(int userId = -1)
	{
		base.handleX(userId);

		bool success = false;

		if (controllerDisconnected == true)
		{

			// Disconnect recovery needs at least one joystick and sign-out recovery needs at least
			// one active user; otherwise the press does nothing further.
			int controllerCount = ReInput.controllers.GetControllerCount(Rewired.ControllerType.Joystick);
			success = controllerCount > 0;
		}
		else success = UserDataManager.GetActiveUserIds().Count > 0;

		if (success == true)
		{
			GE_Engine.instance.ResumeCharacters();
			MGTime.Unpause();

			if( controllerDisconnected == true )
			{
				// No current room means play was on the landing screen; otherwise it returns to
				// gameplay.
				UI_MenuSystem.instance.closeAllUIScreens();

				if(GE_Engine.instance.currentRoom == null)
				{
					// On the landing screen
					AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_Landing));
				}
				else
				{
					// Room has been joined
					UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>();
				}
			}
			else
			{
				// Has a user switch happened ?
				if(UserDataManager.GetActiveUserIds().Contains(oldPrimaryUser) == true )
				{
					// Restores the old primary user if still signed in. If a different user is
					// primary afterwards, play restarts from mode select.
					UserDataManager.SetPrimaryUserId(oldPrimaryUser);
				}

				if( UserDataManager.primaryUserId == UserDataManager.previousActivePrimaryUser )
				{
					// User is the same as before the pause screen has been called
					UI_MenuSystem.instance.openUIScreen<UI_Screen_Gameplay>();
				}
				else
				{
					AppMain.instance.setState(MAINSTATE.menu, typeof(UI_Screen_ModeSelect));
				}
			}
		}
	}
};
