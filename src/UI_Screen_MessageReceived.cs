/*
 * Builds a full-screen message panel with a white backdrop, a red title, and a grey subtitle
 * followed by a bar. Below it, a block of lines types itself out one character at a time.
 * createScreenArrangement lays out the fixed parts and then starts the CreateTextLines coroutine.
 * That coroutine creates empty text fields, starts one StringTypingAnimation coroutine per line,
 * and finally adds a closing bar. Lines can carry rich-text color tags, and the typing step jumps
 * over a whole tag at once so a tag is never shown half-written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using Rewired.UI.ControlMapper;
using System;

public class UI_Screen_MessageReceived : UI_Screen_DeathSquared_Base
{
	/// <summary>
	/// Y position just below the subtitle; the text block starts a further 62 scaled units under
	/// it.
	/// </summary>
	float creditsY; 

	// CONSTRUCTOR
	public UI_Screen_MessageReceived() : base() {
	}
	
	// INIT
	public override void init() {
		base.init();
		
		screenName = "MESSAGE RECEIVED";
	}

	protected override void createScreenArrangement() {
		base.createScreenArrangement();

		MGUIObject BG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		BG.setColor(Color.white);
		// A huge scale and a z pushed back by 1000 make this square act as the plain white
		// background behind everything else.
		BG.s = 100 * 10000;
		BG.z = 100 * 10;
		
		createTitle(DSColors.UIRed, DSColors.UIMediumGrey);

		MGTextField sub = createText("RE: PROTOCOL DEVIATION", DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
		sub.x = leftBorder + leftPadding;
		sub.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130);

		MGUIObject _underscoreBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_underscoreBar.setColor(DSColors.UIMediumGrey);
		_underscoreBar.sx = MGUIScreenBase.GetScaled(180);
		_underscoreBar.sy = 65;
		_underscoreBar.sz = 1;
		_underscoreBar.y = sub.y + MGUIScreenBase.GetScaled(2);
		_underscoreBar.z = -280;
		// Puts the bar just past the subtitle's right edge: subtitle x plus its width, plus half
		// the bar's width (w2) to offset the bar's center, plus a scaled gap of 13.
		_underscoreBar.x = sub.x + sub.w + _underscoreBar.w2 + MGUIScreenBase.GetScaled(13);
		// Parenting to the subtitle makes the bar move with the subtitle.
		_underscoreBar.transform.SetParent(sub.transform);

		creditsY = sub.y - MGUIScreenBase.GetScaled(150);

		// Hex form of the darker grey, spliced into the color tags so the value part of each
		// header line is drawn darker than its label.
		string darkGrey = DSColors.UIMediumDarkGrey.ColorToHex_24bit();
		Debug.Log("darkgreycolor;"+darkGrey);
		string[] textLines = new string[]{
			"// Sender <color=#"+darkGrey+">ART BINGROSE</color>",
			"// Position <color=#"+darkGrey+">ASS INTL HEAD COMMS, OMNICORP</color>",
			"// Time <color=#"+darkGrey+">22:32 HRS</color>",
			"Ut enim ad minima veniam, quis nostrum exercitationem ullam corporis suscipit laboriosam, nisi ut aliquid ex ea commodi consequatur",
			"<color=#FF0000>-05 OMNICREDITS</color>"
		}; 
	
		// Runs as a coroutine so the lines appear over time; the text fields themselves are
		// created inside it.
		StartCoroutine(CreateTextLines(0, MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding, creditsY - MGUIScreenBase.GetScaled(62), MGUIScreenBase.GetScaled(22), sub.transform, textLines));
	}

	/// <summary>
	/// All fields are made first with a single space so their heights exist for layout. Each line's
	/// typing then starts 0.1 s after the previous one. After a further 2 s a thin bar is drawn 72
	/// scaled units below the last line. index and parent are not read.
	/// </summary>
	IEnumerator CreateTextLines(int index, float leftX, float topY, float spacingY, Transform parent, params string[] names) {

		MGTextField[] fields = new MGTextField[names.Length];

		for (int i = 0; i < names.Length; ++i) {
			MGTextField line = createText(" ", DSAssets.FS_B1, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium, 100);
			line.x = leftX;
			if (i > 0) {
				// Each line sits below the previous field's y by that field's height plus its half
				// height plus spacingY.
				line.y = fields[i-1].y -fields[i-1].h  -fields[i-1].h2 - spacingY;
			}
			else {
				line.y = topY;
			}
			fields[i] = line;
		}

		for (int i = 0; i < names.Length; ++i) {
			StartCoroutine(StringTypingAnimation(fields[i], names[i], i*2f));
			yield return new WaitForSeconds(0.1f); 
		}




		yield return new WaitForSeconds(2); 

		MGUIObject _underscoreBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_underscoreBar.setColor(DSColors.UIMediumGrey);
		_underscoreBar.sx = MGUIScreenBase.GetScaled(180);
		_underscoreBar.sy = 7;
		_underscoreBar.sz = 1;
		_underscoreBar.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + _underscoreBar.w2;
		// Positioned from the last field, so names needs at least one entry.
		_underscoreBar.y = fields[fields.Length-1].y - MGUIScreenBase.GetScaled(72);
		_underscoreBar.z = -280;


		yield return null;
	}

	/// <summary>
	/// Clears the field, waits waitTime, then shows ever longer prefixes of s every 0.01 s. On a
	/// '&lt;' the index jumps past the next '&gt;', so a tag appears whole together with the
	/// character after it; for "&lt;b&gt;x" the first prefix shown is "&lt;b&gt;x".
	/// </summary>
	IEnumerator StringTypingAnimation(MGTextField t, string s, float waitTime) {
		t.setString(string.Empty);

		yield return new WaitForSeconds(waitTime);

		for (int i = 0; i < s.Length; ++i) {

			if (s[i] == '<') {
				i = s.IndexOf('>', i) + 1;
			}

            // Min keeps the length within s when a tag ends the string and i has moved past its
            // last index.
            t.setString(s.Substring(0, Mathf.Min(i+1, s.Length)));
			yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.1f);
	}


	protected override void handleCircle () {
		base.handleCircle ();
		
		// Backing out of this screen goes to the main menu.
		UI_MenuSystem.instance.openUIScreen<UI_Screen_MainMenu>(string.Empty);
	}
}
