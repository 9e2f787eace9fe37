/*
 * Shows one email record as a timed message screen. createScreenArrangement picks the record by
 * customInputVal, lays out text, bars and sprites relative to the screen borders, then starts
 * staggered coroutines that type text in and widen bars from zero. Layout values set first are
 * therefore the targets those animations grow toward. Update counts screen time and, once the
 * record's duration passes, starts the reverse animations a single time and schedules the
 * cutscene-finished call one second later. Either input handler skips straight to that call after
 * cancelling the pending one and stopping the voice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class UI_Screen_Email : UI_Screen_DeathSquared_Base
{
	MGUIObject smallMail;
	MGUIObject _headingBar;
	MGUIObject _whiteBar;
	MGUIObject underscoreBar;
	
	MGTextField _heading;
	MGTextField senderField;
	MGTextField dateField;
	MGTextField senderTitle;
	MGTextField dateTitle;
	MGTextField bodyField;
	
	MGTextField msgPriority;
	MGTextField msgLvl;
	MGUIObject msgUnderscore;
	MGUIObject logoSprite;
	
	List<MGUIObject> greyBars;

	/// <summary>
	/// Record read for the subject, sender, body, voice id and how long the screen stays up.
	/// </summary>
	DEmail email;
	
	/// <summary>
	/// Seconds since layout, built from MGTime.deltaTime, while the animations step on
	/// MGTime.deltaTimeUI.
	/// </summary>
	float screenTime;
	/// <summary>
	/// Latch that keeps Update from starting the outro more than once.
	/// </summary>
	bool doingOutro;

	public UI_Screen_Email():base()
	{
	}

	public override void init()
	{
		base.init();
		
		screenName = "MESSAGE RECEIVED";
		_useScreenOutro = false;
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();

		// Reset here so a rebuilt arrangement times its duration afresh.
		screenTime = 0f;
		doingOutro = false;
		email = UnitySheetsData.Email[customInputVal];

		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
		
		MGUIObject greenSprite = createSprite("gEmail");
		greenSprite.s = 2f;
		
		MGTextField greenLabel = createText("MESSAGE RECEIVED", DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
		// Moving the left-aligned label one text width left puts its right edge at the local
		// origin.
		greenLabel.lx = -greenLabel.rendererWidth;
		greenLabel.ly = greenSprite.ly - greenSprite.h2 - GetScaled(75f);
		
		// Intro badge: sprite and label appear at 1 s and clear at 4 s, overlapping the main
		// layout that starts at 2.5 s.
		GrowBar(greenSprite, 1f, 0.01f);
		ShrinkBar(greenSprite, 4f, 0.01f);
		FillTextField(greenLabel, greenLabel.currentString, 1f);
		EmptyTextField(greenLabel, 4f);
		
		createTitle(DSColors.UIRed, DSColors.UIMediumGrey);
		
		smallMail = createSprite("gEmailSmall");
		smallMail.s = 1.5f;
		smallMail.lx = _screenTitle.lx - _screenTitle.w2 - GetScaled(5f);
		smallMail.ly = _screenTitle.ly - GetScaled(10f);
		
		MGUIObject backgroundWhite = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		backgroundWhite.setColor(DSColors.UIBackgroundGrey);
		// Scale of 1,000,000 makes this square cover the whole view whatever the resolution.
		backgroundWhite.s = 1000000;
		backgroundWhite.z = 1000;
	
		_heading = createText(email.subject.ToUpper(),
								DSAssets.FS_H2, 
								MGTextField.hAlign.left, 
								MGTextField.vAlign.center, 
							DSColors.UIMediumGrey, 
							DSAssets.FontLink.BlenderMedium);
		
		_heading.x = leftBorder + leftPadding;
		_heading.y = _screenTitleBar.y - GetScaled(130f);
		// Widths used below are measured from this prefixed string, and must be read now because
		// FillTextField blanks the field as soon as it is called.
		_heading.setString("SUBJECT: "+email.subject.ToUpper());
		
		_whiteBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_whiteBar.setColor(DSColors.UIBackgroundGrey);
		_whiteBar.sy = 65f;
		_whiteBar.sz = 1f;
		
		_whiteBar.x = (_heading.x + _heading.w) + _whiteBar.w2 + GetScaled(11f);
		_whiteBar.y = _heading.y + GetScaled(2f);
		_whiteBar.z = 370f;
		
		// Width is the heading width plus 60 scaled units, and lx = heading.lx + half that width
		// puts the bar's left edge on the heading's left edge.
		_whiteBar.sx = _heading.rendererWidth + GetScaled(60f);
		_whiteBar.lx = _heading.lx + _whiteBar.w2;
		
		// Writes the scale straight to the transform using the sx, sy and sz just set.
		_whiteBar.transform.localScale = new Vector3(_whiteBar.sx, _whiteBar.sy, _whiteBar.sz);
		
		
		_headingBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_headingBar.setColor(DSColors.UIMediumGrey);
		_headingBar.sy = 65f;
		_headingBar.sz = 1f;
		
		_headingBar.y = _heading.y + GetScaled(2f);
		_headingBar.z = 390f;
		
		float leftPos = leftBorder + leftPadding;
		
		// Centred at local x 0, the bar's width is proportional to -leftPos, so a negative leftPos
		// gives a positive width; leftPos = -900 and geoSquareScale = 2 give 1800.
		float scaleMul = geoSquareScale * -leftPos;
		
		_headingBar.transform.localPosition = new Vector3(0f, _headingBar.y, _headingBar.z);
		_headingBar.transform.localScale = new Vector3( scaleMul, _headingBar.sy, _headingBar.sz);
		
		senderTitle = createText("// Sender", DSAssets.FS_H4,
							 MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, 
							DSAssets.FontLink.BlenderMedium
			                 );
		
		senderTitle.lx = leftBorder + leftPadding;
		senderTitle.ly = _heading.ly - GetScaled(150f);
		
		senderField = createText(email.sender, DSAssets.FS_H4,
							MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, 
							DSAssets.FontLink.BlenderMedium
			                );
		
		senderField.lx = senderTitle.lx + senderTitle.rendererWidth + GetScaled(20f);
		senderField.ly = senderTitle.ly;
		
		dateTitle = createText("// Date", DSAssets.FS_H4,
							MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, 
							DSAssets.FontLink.BlenderMedium
		                 	);
		
		dateTitle.lx = leftBorder + leftPadding;
		dateTitle.ly = senderField.ly - GetScaled(70f);
		
		dateField = createText(email.date, DSAssets.FS_H4,
						MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, 
						DSAssets.FontLink.BlenderMedium
			        	);
		
		dateField.lx = senderField.lx;
		dateField.ly = senderField.ly - GetScaled(70f);
		
		DateTime future = DateTime.Now;

		// Keeps today's month and day but moves the year to 2066: if the current year is Y, it
		// adds 2066 - Y. A 29 February becomes 28 February, since 2066 is not a leap year.
		future = future.AddYears(2066 - future.Year);
		
		// Placeholder text only; FillTextField replaces it with the body at 5.5 s.
		bodyField = createText("<BODY>", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIMediumGrey, 
							DSAssets.FontLink.BlenderMedium, 90f
							);
		
		bodyField.setLineSpacing(15f);
		bodyField.lx = leftBorder + leftPadding;
		bodyField.ly = dateField.ly - GetScaled(100f);
		
		underscoreBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		underscoreBar.setColor(DSColors.UIMediumGrey);
		underscoreBar.sx = GetScaled(180f);
		underscoreBar.sy = 7f;
		underscoreBar.sz = 1f;
		
		underscoreBar.x = leftBorder + leftPadding + underscoreBar.w2;
		// The underscore is anchored to the bottom border, not to the body text, so a long body
		// does not move it.
		underscoreBar.y = bottomBorder + GetScaled(100f);
		underscoreBar.z = -280f;
		
		
		
		// Right-hand column begins 600 scaled units in from the right border.
		float msgLXPos = rightBorder - GetScaled(600f);
		
		msgPriority = createText("MESSAGE PRIORITY", DSAssets.FS_H6,
					MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, 
					DSAssets.FontLink.BlenderMedium
		                 );
		
		msgPriority.lx = msgLXPos;
		msgPriority.ly = senderField.ly;
		
		msgUnderscore = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		msgUnderscore.setColor(DSColors.UIMediumGrey);
		msgUnderscore.sx = GetScaled(225f);
		msgUnderscore.sy = 1f;
		msgUnderscore.sz = 1f;
		
		msgUnderscore.ly = msgPriority.ly - GetScaled(20f);
		msgUnderscore.lx = msgLXPos + msgUnderscore.w2;
		
		msgLvl = createText("LEVEL 4: HIGH", DSAssets.FS_H6,
							MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, 
							DSAssets.FontLink.BlenderMedium
				             );
		
		msgLvl.lx = msgLXPos;
		msgLvl.ly = msgUnderscore.ly - GetScaled(20f);
		msgLvl.lz = -12f;
		
		float y = msgLvl.y;
		
		// Seven bars stepping 40 scaled units down, the first level with msgLvl.
		greyBars = new List<MGUIObject>();
		
		for (int i =0; i<7; ++i)
		{
			MGUIObject bar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
			bar.setColor(DSColors.UILightGrey);
			bar.sx = GetScaled(225f);
			bar.sy = 25f;
			bar.sz = 1f;
			bar.ly = y;
			bar.lx = msgLXPos + msgUnderscore.w2;
			greyBars.Add(bar);
			y -= GetScaled(40f);
		}
		
		// Five background-coloured bars at z -1 lie across grey bars 0, 1, 2, 4 and 6; bars 3 and
		// 5 stay whole. These five are not kept in fields, so the outro does not shrink them.
		MGUIObject blackBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		blackBar.setColor(DSColors.UIBackgroundGrey);
		blackBar.sx = GetScaled(150f);
		blackBar.sy = 30f;
		blackBar.sz = 1f;
		blackBar.z = -1f;
		blackBar.ly = greyBars[0].ly;
		blackBar.lx = msgLXPos + blackBar.w2;
		
		blackBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		blackBar.setColor(DSColors.UIBackgroundGrey);
		blackBar.sx = GetScaled(15f);
		blackBar.sy = 30f;
		blackBar.sz = 1f;
		blackBar.z = -1f;
		blackBar.ly = greyBars[1].ly;
		blackBar.lx = msgLXPos + GetScaled(50);
		
		blackBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		blackBar.setColor(DSColors.UIBackgroundGrey);
		blackBar.sx = GetScaled(20f);
		blackBar.sy = 30f;
		blackBar.sz = 1f;
		blackBar.z = -1f;
		blackBar.ly = greyBars[2].ly;
		blackBar.lx = msgLXPos+ GetScaled(175);
		
		blackBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		blackBar.setColor(DSColors.UIBackgroundGrey);
		blackBar.sx = GetScaled(10f);
		blackBar.sy = 30f;
		blackBar.sz = 1f;
		blackBar.z = -1f;
		blackBar.ly = greyBars[4].ly;
		blackBar.lx = msgLXPos+ GetScaled(75);
		
		blackBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		blackBar.setColor(DSColors.UIBackgroundGrey);
		blackBar.sx = GetScaled(100f);
		blackBar.sy = 30f;
		blackBar.sz = 1f;
		blackBar.z = -1f;
		blackBar.ly = greyBars[6].ly;
		blackBar.lx = msgLXPos+ GetScaled(200);
		
		logoSprite = createSprite<MGUIObject>("gOCLogo");
		logoSprite.s = 0.39f;
		
		logoSprite.x = rightBorder + leftPos*0.5f;
		logoSprite.y = _screenTitle.y+_screenTitle.h2 - logoSprite.h2;
		logoSprite.z = _headingBar.z;

		// Timeline: sprites, title, title bar, heading bar and underscore at 2.5 s; labels,
		// heading, priority column and grey bars at 3.5 s; sender and date values at 4.5 s; body
		// at 5.5 s.
		GrowBar(logoSprite, 2.5f);
		GrowBar(smallMail, 2.5f);
		
		FillTextField(_screenTitle, _screenTitle.currentString, 2.5f);
		GrowBar(_screenTitleBar, 2.5f);
		
		FillTextField(_heading, "SUBJECT: "+email.subject.ToUpper(), 3.5f);
		GrowBar(_headingBar, 2.5f);
		
		FillTextField(dateTitle, "// Date", 3.5f);
		FillTextField(dateField, future.ToShortDateString(), 4.5f);
		FillTextField(senderTitle, "// Sender", 3.5f);
		FillTextField(senderField, email.sender, 4.5f);
		
		FillTextField(bodyField, email.body, 5.5f);
		GrowBar(underscoreBar, 2.5f);
		
		FillTextField(msgPriority, msgPriority.currentString, 3.5f);
		GrowBar(msgUnderscore, 3.5f);
		
		FillTextField(msgLvl, "LEVEL 4: HIGH", 3.5f);
		
		for (int i =0; i<greyBars.Count; ++i)
		{
			GrowBar(greyBars[i], 3.5f);
		}

		// Voice starts at 3.5 s, with the labels.
		StartCoroutine(PlayVoiceRoutine());
	}

	private IEnumerator PlayVoiceRoutine()
	{
		yield return new WaitForSeconds(3.5f);

		PlayVoice();
	}

	private void PlayVoice()
	{
		MGSoundManager.instance.PlayVoice(email.soundId, -1);
	}

	private void FillTextField(MGTextField field, string str, float delay = 0f, float rate = 1f)
	{
		StartCoroutine(FillTextFieldRoutine(field, str, delay, rate));
	}
	
	/// <summary>
	/// Clears the field at once, waits out the delay, then adds rate characters per frame; at the
	/// default rate an n-character string takes n frames.
	/// </summary>
	private IEnumerator FillTextFieldRoutine(MGTextField field, string str, float delay = 0f, float rate = 1f)
	{
		field.setString(string.Empty);
		
		if(delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		int length = 0;
		
		int targetLength = str.Length;
		
		while(length < targetLength)
		{
			for(int i = 0; i < rate; i++)
			{
				length++;
				
				field.setString(str.Substring(0, length));
			}
			
			yield return 0;
		}
		
		yield return 0;
	}
	
	private void EmptyTextField(MGTextField field, float delay = 0f, int rate = 1)
	{
		StartCoroutine(EmptyTextFieldRoutine(field, delay, rate));
	}
	
	/// <summary>
	/// Reads currentString after the delay, so it erases whatever the field shows then. Mathf.Max
	/// stops length going below zero when rate exceeds what is left: 3 characters at rate 7 reach 0
	/// in one frame without a negative Substring length.
	/// </summary>
	private IEnumerator EmptyTextFieldRoutine(MGTextField field, float delay = 0f, int rate = 1)
	{
		if(delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		string str = field.currentString;
		
		int length = str.Length;
		
		while(length > 0)
		{
			for(int i = 0; i < rate; i++)
			{
				length = Mathf.Max(0, length - 1);
				
				field.setString(str.Substring(0, length));
			}
			
			yield return 0;
		}
		
		yield return 0;
	}
	
	private void GrowBar(MGUIObject bar, float delay = 0f, float rate = 1f)
	{
		StartCoroutine(GrowBarRoutine(bar, delay, rate));
	}
	
	/// <summary>
	/// Target width is taken before zeroing, so the final sx must be set before calling. Growth is
	/// 1000 × rate units per second of UI time; a width of 225 at about 0.0167 s per frame grows
	/// about 16.7 per frame and takes roughly 14 frames. A target of 0.01 or less never grows.
	/// </summary>
	private IEnumerator GrowBarRoutine(MGUIObject bar, float delay = 0f, float rate = 1f)
	{
		float targetScale = bar.sx;
		
		bar.sx = 0f;
		
		if(delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		while(bar.sx < targetScale - 0.01f)
		{
			bar.sx = Mathf.MoveTowards(bar.sx, targetScale, MGTime.deltaTimeUI * 1000f * rate);
			
			yield return 0;
		}
	}
	
	private void ShrinkBar(MGUIObject bar, float delay = 0f, float rate = 1f)
	{
		StartCoroutine(ShrinkBarRoutine(bar, delay, rate));
	}
	
	/// <summary>
	/// Shrinks twice as fast as GrowBarRoutine, at 2000 × rate units per second, then snaps sx to
	/// exactly 0.
	/// </summary>
	private IEnumerator ShrinkBarRoutine(MGUIObject bar, float delay = 0f, float rate = 1f)
	{
		if(delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		while(bar.sx > 0.01f)
		{
			bar.sx = Mathf.MoveTowards(bar.sx, 0f, MGTime.deltaTimeUI * 2000f * rate);
			
			yield return 0;
		}
		
		bar.sx = 0f;
	}

	public override void Update() 
	{
		base.Update();
		
		screenTime += MGTime.deltaTime;
		
		// Update keeps running after the outro starts; the latch alone prevents restarting it.
		if(screenTime >= email.duration && !doingOutro)
		{
			doingOutro = true;
			
			EmptyTextField(_heading, 0f);
			EmptyTextField(senderTitle, 0f);
			EmptyTextField(senderField, 0f);
			EmptyTextField(dateTitle, 0f);
			EmptyTextField(dateField, 0f);
			EmptyTextField(_screenTitle, 0f);
			ShrinkBar(_screenTitleBar, 0f);
			
			// Body erases 7 characters per frame so a long body finishes near the other fields.
			EmptyTextField(bodyField, 0f, 7);
			
			EmptyTextField(msgPriority, 0f);
			EmptyTextField(msgLvl, 0f);
			
			ShrinkBar(msgUnderscore, 0f);
			ShrinkBar(_headingBar, 0f);
			ShrinkBar(underscoreBar, 0f);
			ShrinkBar(logoSprite, 0f);
			ShrinkBar(smallMail, 0f);
			
			
			for(int i = 0; i < greyBars.Count; i++)
			{
				ShrinkBar(greyBars[i], 0f);
			}
			
			
			// Invoke looks the method up by name, so renaming FinishedOutro without changing this
			// string silently stops the screen from finishing.
			Invoke("FinishedOutro", 1f);
		}
	}
	
	private void FinishedOutro()
	{
		GE_Engine.instance.OnCutsceneFinished();
	}
	
	protected override void handleX(int userId = -1)
	{
		Skip();
		
	}
	
	protected override void handleCircle()
	{
		Skip();
	}
	
	/// <summary>
	/// Cancelling the pending FinishedOutro before calling OnCutsceneFinished directly keeps a skip
	/// during the outro from reporting completion a second time.
	/// </summary>
	private void Skip()
	{
		StopCoroutine("PlayVoiceRoutine");
		CancelInvoke("FinishedOutro");
		MGSoundManager.instance.StopVoice();
		GE_Engine.instance.OnCutsceneFinished();
	}
}
