/*
 * Each call to CreateButtonPrompts first tears down the previous row, then lays prompts out left
 * to right from near the bottom-left corner, each placed from the end of the one before. Because
 * tearing down also empties the action table, actions must be registered after the row is created.
 * Update does the clicking: on a left-click it turns the mouse position into UI-world space and
 * runs the action of the first registered prompt it hits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The row of button prompts at the bottom of the menus (face button sprite + label).
// A prompt's registered action runs when the prompt is clicked; the buttons themselves reach the screens' handlers.
public class UIO_ButtonPrompts : MGUIObject
{
	/// <summary>
	/// Indices 0 to 4 only; a higher button number throws.
	/// </summary>
	static string[] _faceButtonNames = new string[] { "A", "B", "X", "Y", "Start" };

	public bool hidden = true;

	private List<MGUIObject> _promptSprites = new List<MGUIObject>();
	private List<MGTextField> _promptLabels = new List<MGTextField>();
	private Dictionary<int, Action> _actions = new Dictionary<int, Action>();

	// 0 confirm, 1 back, 2 square, 3 triangle, 4 start/options; onDark gives the light variant
	public static string GetPlatformFaceButton(int button, bool onDark = false)
	{
		// GetPlatformFaceButton(1, true) gives "gControllerButtonXboxB_Light".
		return "gControllerButtonXbox" + _faceButtonNames[button] + (onDark ? "_Light" : "");
	}

	public void CreateButtonPrompts(int[] buttons, string[] labels, bool onDark = false)
	{
		HideButtonPrompts();

		float x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		float y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(75f);

		for (int i = 0; i < buttons.Length; i++)
		{
			MGUIObject button = createSprite<MGUIObject>(GetPlatformFaceButton(buttons[i], onDark));
			button.s = 0.75f;
			button.x = x + button.w2;
			button.y = y;
			button.z = -300f;

			MGTextField label = createText(labels[i], DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.center, onDark ? DSColors.UILightGrey : DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium);
			label.x = button.x + button.w2 + MGUIScreenBase.GetScaled(20f);
			label.y = y;
			label.z = -300f;

			_promptSprites.Add(button);
			_promptLabels.Add(label);
			x = label.x + label.w + MGUIScreenBase.GetScaled(60f);
		}

		hidden = false;
	}

	// slot: the prompt's position in the row
	public void RegisterAction(int slot, Action inAction)
	{
		_actions[slot] = inAction;
	}

	public void HideButtonPrompts()
	{
		foreach (MGUIObject button in _promptSprites) button.destruct();
		foreach (MGTextField label in _promptLabels) label.destruct();

		_promptSprites.Clear();
		_promptLabels.Clear();
		_actions.Clear();
		hidden = true;
	}

	public override void Update()
	{
		base.Update();

		// Only the frame the left button goes down counts, and never while hidden.
		if (hidden || !Input.GetMouseButtonDown(0)) return;

		Vector3 clickPosition = UI_MenuSystem.instance.uiCam.ScreenToWorldPoint(Input.mousePosition);
		for (int i = 0; i < _promptSprites.Count; i++)
		{
			// Slots without an action are skipped; the first hit runs and stops the scan, so
			// overlapping prompts favour the lower slot.
			if (_actions.ContainsKey(i) &&
				clickPosition.x > _promptSprites[i].borderLeft && clickPosition.x < _promptLabels[i].x + _promptLabels[i].w &&
				Mathf.Abs(clickPosition.y - _promptSprites[i].y) < Mathf.Max(_promptSprites[i].h2, _promptLabels[i].h2))
			{
				_actions[i]();
				return;
			}
		}
	}
}
