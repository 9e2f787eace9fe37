/*
 * Builds and plays a scrolling credits screen in one of three modes, picked from the screen's
 * custom input value. createScreenArrangement stacks every credit entry downward inside one scroll
 * container using a running offset, and stores the total drop as height. Update waits, lowers a
 * stripe band in from above, then scrolls the container up toward height with eased speed. Once
 * scrolling settles, a timer leaves for the Settings screen or the mode select screen, the same
 * places the back button and the skip prompt reach through ReturnToMenu. The mode decides the
 * music, whether images show, and which entries are filtered out.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System;


public class UI_Screen_EndCredits : UI_Screen_DeathSquared_Base
{
	public enum CreditsMode
	{
		Settings = 0,
		GoodEnding = 1,
		BadEnding = 2,
	}
	
	/// <summary>
	/// Set in createScreenArrangement. Settings mode hides images, skips end-game-only entries and
	/// returns to the Settings screen; the other two modes return to mode select.
	/// </summary>
	CreditsMode creditsMode = CreditsMode.Settings;
	
	/// <summary>
	/// Parent of all scrolling credit content; Update moves its y toward height, which pulls
	/// everything up the screen.
	/// </summary>
	MGUIObject scrollContainer;
	
	/// <summary>
	/// Holds the yellow stripes and their backing band; it starts above the top border and is eased
	/// down once stripeWaitTime has passed.
	/// </summary>
	MGUIObject _stripeObj;
	
	float stillTime = 2.0f; //amount of seconds to stay at the top of the screen without scrolling
	float stripeWaitTime = 1.0f; //amount of seconds to wait until wait the yellow and tan stripes fly by
	float finishedWaitTime = 60.0f; //amount of seconds to wait until return to main menu
	
	/// <summary>
	/// Units per second squared while speeding up; braking uses twice this. From rest, speed
	/// reaches targetScrollSpeed after about 100 / 30 = 3.3 seconds and brakes from there to zero
	/// in about 1.7 seconds.
	/// </summary>
	float scrollAccel = 30;
	float targetScrollSpeed = 100;
	
	/// <summary>
	/// Seconds spent settled at the end of the scroll, compared against finishedWaitTime.
	/// </summary>
	float timeFinished = 0;

	float timeOnScreen = 0;
	float scrollSpeed = 0;
	/// <summary>
	/// Total downward extent of the laid-out content, taken as the negated final offset; the scroll
	/// container stops at this y.
	/// </summary>
	float height;

	bool showImages;

	public UI_Screen_EndCredits() : base()
	{
		
	}
	
	public override void init()
	{
		base.init();

		screenName = "// END TEST SIMULATION";
		
		_useScreenOutro = false;	
	}
	
	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();
		
		_screenTitleBar.gameObject.SetActive(false);
		_screenTitle.gameObject.SetActive(false);
		
		// Any value other than the two matched strings, null included, gives BadEnding.
		switch(_customInputVal)
		{
		case "settings":
			creditsMode = CreditsMode.Settings;
			break;
		case "good":
			creditsMode = CreditsMode.GoodEnding;
			break;
		default:
			creditsMode = CreditsMode.BadEnding;
			break;
		}
		
		showImages = creditsMode != CreditsMode.Settings;
		
		// Settings mode sets no music, so whatever is already playing carries on.
		if(creditsMode == CreditsMode.GoodEnding)
		{
			MGSoundManager.instance.setMusic("ds_CreditsGood", false);
		}
		else if(creditsMode == CreditsMode.BadEnding)
		{
			MGSoundManager.instance.setMusic("ds_CreditsBad", false);
		}

		// Resets the values Update reads, so the wait, stripe drop and scroll timeline start from
		// zero for this arrangement.
		timeOnScreen = 0;
		scrollSpeed = 0;
		stripeWaitTime = 1.0f;
		timeFinished = 0;
		
		UI_MenuSystem.instance.hideVignette();
		
		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();

		// Full-screen backdrop behind everything; it is not parented to the scroll container, so
		// it stays put.
		MGUIObject background = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		background.s = 10000;
		background.z = 100;

		
		background.setColor(DSColors.UIDarkestGrey);
		

		scrollContainer = createObj<MGUIObject>("scrollContainer");
		
		MGTextField testTitle = createText(screenName, DSAssets.FS_H4,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, DSAssets.instance.fontLink.BlenderMedium, 0);
		testTitle.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		testTitle.y = MGUIScreenBase.topBorder - MGUIScreenBase.GetScaled(250);
		testTitle.z = 0;
		testTitle.transform.SetParent(scrollContainer.transform);
		
		MGUIObject titleLine = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		titleLine.setColor(DSColors.UILightGrey);
		titleLine.sx = MGUIScreenBase.GetScaled(180);
		titleLine.sy = 7;
		titleLine.sz = 1;
		titleLine.x = testTitle.x + titleLine.w2;
		titleLine.y = testTitle.y - (testTitle.h2 + titleLine.h2) - MGUIScreenBase.GetScaled(10);
		titleLine.z = 0;
		titleLine.transform.SetParent(scrollContainer.transform);
		
		testTitle.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B,0,0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);	
		
		// The line's animation target is its own right edge.
		float endStateX = titleLine.x+ titleLine.w2;
		float endStateY = titleLine.y;
		
		titleLine.addAnimationStep(new Vector3(endStateX, endStateY, 0), null, null, null, new Vector3(0, titleLine.sy, 0), null, null, null, DSAssets.DSAnimationValues.G_EaseDuration_C, null, DSAssets.DSCurves.easeOutLong);
		
		_stripeObj = createObj<MGUIObject>("_stripeObj");
		_stripeObj.LPZ();
		
		// Twenty stripes laid left to right at a fixed step, all children of _stripeObj so they
		// move as one.
		for(int i = 0; i < 20; i++)
		{
			MGUIObject stripe = _stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45Thick);
			MGMeshUtil.setMeshColor(stripe, DSColors.UIYellow, false, false);
			stripe.s = 17;
			stripe.x = MGUIScreenBase.leftBorder - MGUIScreenBase.leftPadding + (s + 220) * i;
			stripe.z = 0;
			
		}
		
		MGUIObject background2 = _stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		background2.sx = 10000;
		background2.sy = 255;
		background2.setColor(DSColors.UIDarkestGrey);
		
		// Starts above the top border, off screen; Update lowers it.
		_stripeObj.ly = MGUIScreenBase.topBorder + MGUIScreenBase.GetScaled(200);
		_stripeObj.z = -600;
		
		// Tall dark panel inside the scroll container with its top edge at the bottom border, so
		// it rises with the credits and covers what lies behind them.
		background = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		background.transform.SetParent(scrollContainer.transform);
		background.setColor(DSColors.UIDarkestGrey);
		background.s = 1000;
		background.sx = 2300;
		background.sy = 50000;
		
		background.ly = MGUIScreenBase.bottomBorder - background.h2;
		
		background.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + background.w2 - MGUIScreenBase.GetScaled(100);
		
		// Running layout cursor in the container's local space. It starts below the bottom border
		// so the credits begin off screen, and each entry is placed at the cursor and then moves
		// it down.
		float offset = MGUIScreenBase.bottomBorder - 200;
		
		MGTextField testCredits = createText("CREATED BY CALVAVEX, AN OMNICORP SUBSIDIARY", DSAssets.FS_H2,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, DSAssets.FontLink.BlenderMedium, 0);
		testCredits.transform.SetParent(scrollContainer.transform);
		testCredits.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		testCredits.ly = offset;
		
		MGUIObject titleLineCreditsBottom = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		titleLineCreditsBottom.transform.SetParent(scrollContainer.transform);
		titleLineCreditsBottom.setColor(DSColors.UILightGrey);
		titleLineCreditsBottom.sx = MGUIScreenBase.GetScaled(180);
		titleLineCreditsBottom.sy = 7;
		titleLineCreditsBottom.sz = 1;
		titleLineCreditsBottom.lx = testCredits.lx + titleLineCreditsBottom.w2;
		titleLineCreditsBottom.ly = testCredits.ly - (testCredits.h2 + titleLineCreditsBottom.h2) - MGUIScreenBase.GetScaled(10);
		titleLineCreditsBottom.lz= -1;
		
		// Leaves a 200 gap after the heading, e.g. heading at bottomBorder - 200 and first entry
		// at bottomBorder - 400.
		offset -= 200;
		
		for(int i = 0; i < UnitySheetsData.Credits.Length; i++)
		{
			// Entries exclusive to these two platform values are dropped without using any space.
			if(UnitySheetsData.Credits[i].platformExclusive == "XBO")
				continue;
			if(UnitySheetsData.Credits[i].platformExclusive == "PS4")
				continue;
			
			// End-game-only entries are left out in Settings mode, also without using space.
			if(creditsMode == CreditsMode.Settings && UnitySheetsData.Credits[i].endGameCreditsOnly == true)
				continue;
			
			if(UnitySheetsData.Credits[i].creditType == DCredits.eCreditType.Image)
			{
				// Without images, a 125 gap is still kept where the image would be.
				if(showImages == false)
				{
					offset -= 125;
					continue;
				}
				
				// The good ending takes the sprite name from the name column and the bad ending
				// from the quote column; an empty name leaves just the gap.
				string spriteName = creditsMode == CreditsMode.GoodEnding ? UnitySheetsData.Credits[i].name : UnitySheetsData.Credits[i].quote;
				
				if(string.IsNullOrEmpty(spriteName))
				{
					offset -= 125;
					continue;
				}
				
				MGUIObject spriteItem = createSprite(spriteName);
				
				spriteItem.transform.SetParent(scrollContainer.transform);
				spriteItem.lx = 0;
				// Puts the sprite's top edge at the cursor, then moves the cursor down by the
				// sprite's full height plus a 125 gap.
				spriteItem.ly = offset - spriteItem.h2;
				
				offset -= spriteItem.h + 125;
			}
			else if(UnitySheetsData.Credits[i].creditType == DCredits.eCreditType.Normal)
			{
				// Normal entries put role, name and quote on one row, in columns 0, 600 and 1200
				// scaled units from the left margin, then step down 125.
				MGTextField testTitles = createText(UnitySheetsData.Credits[i].role, DSAssets.FS_H4,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0);
				testTitles.transform.SetParent(scrollContainer.transform);
				
				testTitles.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
				testTitles.ly = offset;
				
				MGTextField testEmail = createText(UnitySheetsData.Credits[i].name, DSAssets.FS_H4,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UILightGrey, DSAssets.FontLink.BlenderMedium, 0);
				testEmail.transform.SetParent(scrollContainer.transform);
				
				testEmail.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(600);
				testEmail.ly = offset;
				
				MGTextField testContacInfo = createText(UnitySheetsData.Credits[i].quote.ToUpper(), DSAssets.FS_H5,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0);
				testContacInfo.transform.SetParent(scrollContainer.transform);
				testContacInfo.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(1200);
				testContacInfo.ly = offset;
				
				offset -= 125;
			}
			else if(UnitySheetsData.Credits[i].creditType == DCredits.eCreditType.Licence)
			{
				// A licence named "red" is lifted 50 and its title is coloured red, so its net
				// step is 125 instead of the usual 175 (50 between title and text, then 125).
				if(UnitySheetsData.Credits[i].name == "red")
				{
					offset += 50;
				}
				
				MGTextField licenseTitle = createText(UnitySheetsData.Credits[i].role, DSAssets.FS_H6,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0);
				licenseTitle.transform.SetParent(scrollContainer.transform);
				
				licenseTitle.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
				licenseTitle.ly = offset;
				offset -= 50;
				
				if(UnitySheetsData.Credits[i].name == "red")
				{
					licenseTitle.setColor(DSColors.UIRed);
				}
				
				MGTextField licenseInfo = createText(UnitySheetsData.Credits[i].quote, DSAssets.FS_H6,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0);
				licenseInfo.transform.SetParent(scrollContainer.transform);
				
				licenseInfo.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
				licenseInfo.ly = offset;
				
				offset -= 125;
			}
			else
			{
				// Unknown credit types keep a blank 125 row.
				offset -= 125;
				continue;
			}
		}
		
		offset -= 100;
		
		MGUIObject titleLineCredits = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		titleLineCredits.transform.SetParent(scrollContainer.transform);
		titleLineCredits.setColor(DSColors.UILightGrey);
		titleLineCredits.sx = MGUIScreenBase.GetScaled(180);
		titleLineCredits.sy = 7;
		titleLineCredits.sz = 1;
		titleLineCredits.lx = testCredits.lx + titleLineCreditsBottom.w2;
		titleLineCredits.ly = offset;
		titleLineCredits.lz = -1;
		
		MGTextField copyrightNotice = createText("© 2066 CALVAVEX", DSAssets.FS_H5,  MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 0);
		copyrightNotice.transform.SetParent(scrollContainer.transform);
		copyrightNotice.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		copyrightNotice.ly = titleLineCredits.ly - titleLineCredits.h2 - copyrightNotice.h2 - MGUIScreenBase.GetScaled(30);
			
		Debug.Log(offset);
		
		// Example: if the cursor ends at -3000, height is 3000, and scrolling stops once the
		// container has risen 3000 units.
		height = - offset;
	}
	
	public override void Update()
	{
		base.Update();
		
		// After ten seconds of screen time, while the prompts are still hidden, shows a SKIP
		// prompt, binds ReturnToMenu to the Confirm action and, outside Settings mode, unlocks the
		// credits achievement.
		if(_screenTimer > 10 && UI_MenuSystem.ButtonPrompts.hidden)
		{
			UI_MenuSystem.ButtonPrompts.CreateButtonPrompts(new int[1]{ (int)eKeys.Cancel}, new string[1]{ "SKIP"}, true);
			UI_MenuSystem.ButtonPrompts.RegisterAction( (int)eKeys.Confirm, ReturnToMenu);
		
			if(creditsMode != CreditsMode.Settings)
			{
				CALVAVEX_ScoresAndAchievements.UnlockAchievement(UnitySheetsData.Achievement.viewcredits);
			}
		}
		
		timeOnScreen += MGTime.deltaTime;

		if(timeOnScreen > stripeWaitTime)
		{
			// Using deltaTime as the Lerp factor closes that fraction of the remaining gap each
			// frame, an exponential ease of about 1.7 percent per frame at 60 frames per second.
			_stripeObj.ly = Mathf.Lerp(_stripeObj.ly, MGUIScreenBase.topBorder - 129, MGTime.deltaTime);
		}
		
		if(timeOnScreen > stillTime)
		{
			// At full speed the else branch trims the speed, so it hovers just under
			// targetScrollSpeed; once the container reaches height, it brakes to zero.
			if(scrollSpeed < targetScrollSpeed && scrollContainer.y < height)
			{
				scrollSpeed += MGTime.deltaTime * scrollAccel;
			}
			else
			{
				scrollSpeed -= MGTime.deltaTime * scrollAccel * 2;
			}
			
			scrollSpeed = Mathf.Clamp(scrollSpeed, 0, targetScrollSpeed);
			
			// MoveTowards never passes height, so the container stops exactly there.
			scrollContainer.y = Mathf.MoveTowards(scrollContainer.y, height, MGTime.deltaTime * scrollSpeed);
			
			// Counts only while nearly stopped within 100 of the end; after finishedWaitTime (60
			// seconds) it leaves the same way ReturnToMenu does.
			if(scrollSpeed < 1 && scrollContainer.y > height - 100)
			{
				timeFinished += MGTime.deltaTime;
				
				if(timeFinished >= finishedWaitTime)
				{
					MGSoundManager.instance.setMusic("DS_HighIntensity_Menu", true);
					
					if(creditsMode == CreditsMode.Settings)
					{
						UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
					}
					else
					{
						UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
					}
				}
			}
		}
	}
	/// <summary>
	/// The back button skips the credits at once.
	/// </summary>
	protected override void handleCircle()
	{
		ReturnToMenu();
	}

	/// <summary>
	/// Restores the menu music, then opens the Settings screen if the credits came from settings,
	/// otherwise mode select.
	/// </summary>
	void ReturnToMenu()
	{
		
		MGSoundManager.instance.setMusic("DS_HighIntensity_Menu", true);
		
		if(creditsMode == CreditsMode.Settings)
		{
			UI_MenuSystem.instance.openUIScreen<UI_Screen_Settings>();
		}
		else
		{
			UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
		}
	}
};
