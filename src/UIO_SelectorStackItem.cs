/*
 * One row of a selector stack: a name label plus, by type, a slider bar with a moving block
 * (Slider), a value text with an arrow (Button), or a value text between left and right arrows
 * (Toggle). The row's state is an index into labelArray. cycleOptions steps and clamps that index,
 * refreshes the text, arrows and slider, and saves it under parentID_selectionID in settings or
 * primary-user data. When dataID is set it also writes the chosen value there. The stack must fill
 * the public fields before calling buildItem, and Select and Deselect change the slider block's
 * target height and the rollover label.
 */
using UnityEngine;
using System;
using TMPro;

public class UIO_SelectorStackItem : MGUIObject
{
    float leftStringStart
    {
        get
        {
            return MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + 135f;
        }
    }

    public UIO_SelectorStack parentStack;

    // Internal setting used to keep track of what the current cycle setting is
    public int currentCycleIndex = 0;

    /// <summary>
    /// Mirrors labelArray[currentCycleIndex]; the stack's checkValue compares against it.
    /// </summary>
    public string currentLabel = "";
    public Action<MGUIInteraction> callback;

    /// <summary>
    /// Starting index for buildItem, clamped there to the last label.
    /// </summary>
    public int defaultSetting = 0;

    /// <summary>
    /// Button rows only: selecting shows label 0 and deselecting shows label 1, so at least two
    /// labels are needed.
    /// </summary>
    public bool showTextRollover = false;

    MGTextField _stringField;
    public MGTextField _valueField;
	MGUIObject _sliderBar;
    public MGUIObject sliderBlock;
    MGBaseObject _arrow;
    MGBaseObject _arrowToggleLeft;
    MGBaseObject _arrowToggleRight;

    /// <summary>
    /// Target height that Update eases the slider block toward: 60 when selected, 10 when
    /// deselected.
    /// </summary>
    float sliderBlockScale = 100f;
    /// <summary>
    /// Used as the lerp factor times the UI delta; at a delta of 0.02 the block covers 40% of the
    /// remaining height gap per frame.
    /// </summary>
    float sliderBlockScaleSpeed = 20f;

    /// <summary>
    /// Block x before a move, used to build the slide-back offset.
    /// </summary>
    float slideXPos = 0f;

    public bool selected = false;
    public bool isSettingsOption = false;

    public string cycleVoiceID;

    public TMPro.TMP_FontAsset fontOverride;

    public string selectionID = "";
    public string parentID = "";
    public string dataID = "";

    public string[] labelArray = new string[0];

    public float lineHeight = -1;
    public float gap = -1;

    public enum StackItemType
    {
        Button,
        Slider,
        Toggle
    }

    public override void init()
    {
        base.init();
    }

    public override BoxCollider addCustomBoxCollider()
    {
        BoxCollider boxCollider = base.gameObject.AddComponent<BoxCollider>();
        Vector3 zeroPointer = new Vector3(0, 0, 0);
        boxCollider.center = zeroPointer;

        // Width is a hundred times the screen width, so a click anywhere across the row's height
        // hits it; height follows this row's lineHeight.
        boxCollider.size = new Vector3((float)Screen.width * 100, lineHeight, 1f);
        return boxCollider;
    }

    public bool showArrow = true;

    public StackItemType itemType  = StackItemType.Slider;

    public float textSize = DSAssets.FS_H4;

    TMPro.TMP_FontAsset _font;

    float _fontSize = 0f;
    Color _color;
    float _xPos = 0f;
    float _yPos = 0f;

    bool _useCustomRolloverDetails = false; 

    public virtual void buildItem()
    {
        currentCycleIndex = defaultSetting;

        string stringFieldString = "";
        if (labelArray.Length > 0)
        {
            // A default past the end is clamped to the last label, e.g. default 5 with three
            // labels gives index 2.
            if (currentCycleIndex >= labelArray.Length)
            {
                currentCycleIndex = labelArray.Length - 1;
            }

            currentLabel = labelArray[currentCycleIndex];
            stringFieldString = selectionID;
        }
        else
        {
            stringFieldString = selectionID;
        }

        // The name text exists only when there are labels, and it always shows selectionID.
        if (labelArray.Length > 0)
        {
            _stringField = _uiScreen.createText(stringFieldString, textSize, MGTextField.hAlign.left, MGTextField.vAlign.center,
                DSColors.UIDarkerGrey, fontOverride != null ? fontOverride : DSAssets.FontLink.BlenderMedium);
            _stringField.transform.parent = this.transform;
            _stringField.LPZ();
        }

        if (itemType == StackItemType.Slider)
        {
			_sliderBar = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
			_sliderBar.setColor(DSColors.UILightGrey);
			// The bar's width is half the scaled span from 175 past the left text start to the
			// right border less padding.
			_sliderBar.sx = MGUIScreenBase.GetScaled((MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding - (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + 175f)) / 2);
			_sliderBar.sy = 10;
			_sliderBar.sz = 1;
			_sliderBar.x = MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding - (MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + 100f) - _sliderBar.w2;
			_sliderBar.ly = 0;
			_sliderBar.lz = -5;
			
            sliderBlock = this.createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
			sliderBlock.setColor(DSColors.UIDarkGrey);
			sliderBlock.sx = 40;
			sliderBlock.sy = 60;
			sliderBlock.sz = 1;
			sliderBlock.lx = _sliderBar.lx;
			sliderBlock.ly = _sliderBar.ly;
			sliderBlock.lz = -10;

			// Places the block at the starting index, and also saves the index, plays the scroll
			// sound and writes dataID. With fewer than two labels it returns at once and the block
			// stays at the bar's centre.
			cycleOptions(0);
        }
        else if (itemType == StackItemType.Button)
        {
            _valueField = _uiScreen.createText(currentLabel, textSize, MGTextField.hAlign.left, MGTextField.vAlign.center, 
                DSColors.UIDarkGrey, fontOverride != null ? fontOverride : DSAssets.FontLink.BlenderMedium);
            _valueField.transform.parent = this.transform;
            _valueField.LPZ();
            _valueField.lx = 550f;
            _valueField.ly = 0f;
            _color = _valueField.getColor();

            _arrow = createSprite("gArrowRight");
            _arrow.s = .72f;
            _arrow.x = _valueField.x - _arrow.w2 - (_arrow.w2 * 1.5f);
            _arrow.y = _valueField.y;
            _arrow.gameObject.SetActive(false);

            changeLabelTo(currentLabel);

            if (showTextRollover)
            {
                // This changes nothing unless an empty label is in the array.
                changeLabelTo("");
            }
        }
        else if (itemType == StackItemType.Toggle)
        {
            _valueField = _uiScreen.createText(currentLabel, textSize, MGTextField.hAlign.left, MGTextField.vAlign.center, 
                DSColors.UIDarkGrey, fontOverride != null ? fontOverride : DSAssets.FontLink.BlenderMedium);
            _valueField.transform.parent = this.transform;
            _valueField.LPZ();
            _valueField.lx = 750f;
            _valueField.ly = 0f;
            _color = _valueField.getColor();

            _arrowToggleLeft = createSprite("gArrowRight");
            _arrowToggleLeft.s = 0.72f;
            // The left arrow is the right-arrow sprite turned 180 degrees.
            _arrowToggleLeft.rz = MathLib.degreesToRadians(180);
            _arrowToggleLeft.x = _valueField.x - _arrowToggleLeft.w;
            _arrowToggleLeft.y = _valueField.y;
            _arrowToggleLeft.gameObject.SetActive(false);
            MGMeshUtil.setMeshColor(_arrowToggleLeft, Color.white * 0.2f);

            _arrowToggleRight = createSprite("gArrowRight");
            _arrowToggleRight.s = .72f;
            _arrowToggleRight.x = _valueField.x + _valueField.w + _arrowToggleRight.w;
            _arrowToggleRight.y = _valueField.y;
            _arrowToggleRight.gameObject.SetActive(false);
            // Both arrows start hidden and dim; changeLabelTo shows them and brightens the usable
            // ones.
            MGMeshUtil.setMeshColor(_arrowToggleRight, Color.white * 0.2f);
        }

        // With no labels, nothing matches and the row is left unchanged.
        changeLabelTo(currentLabel);
    }

    /// <summary>
    /// Picks the first label that matches; with no match the index, text and arrows stay as they
    /// were.
    /// </summary>
    public void changeLabelTo(string inLabel)
    {
        int index = 0;
        foreach (string item in labelArray)
        {
            if (item == inLabel)
            {
                changeLabelTo(index);
                return;
            }
            index++;
        }
    }

    /// <summary>
    /// There is no bounds check here, so callers must pass an index inside labelArray.
    /// </summary>
    public void changeLabelTo(int index)
    {
        currentCycleIndex = index;
        currentLabel = labelArray[index];

        if (_valueField != null)
        {
            _valueField.setString(currentLabel);
        }

        // Both arrows exist only on Toggle rows.
        if (_arrowToggleLeft && _arrowToggleRight)
        {
            _arrowToggleLeft.gameObject.SetActive(true);
            _arrowToggleRight.gameObject.SetActive(true);
            MGMeshUtil.setMeshColor(_arrowToggleLeft, Color.white * 0.2f);
            MGMeshUtil.setMeshColor(_arrowToggleRight, Color.white * 0.2f);

            // An arrow is bright only when a step that way is possible; with three labels, index 0
            // lights only the right arrow and index 2 only the left.
            if (index > 0) MGMeshUtil.setMeshColor(_arrowToggleLeft, Color.white);
            if (index < labelArray.Length - 1) MGMeshUtil.setMeshColor(_arrowToggleRight, Color.white);
            
            // The right arrow is placed again because the value text's width changes with the
            // label.
            _arrowToggleRight.x = _valueField.x + _valueField.w + _arrowToggleRight.w;
        }
    }

    public void cycleByClick()
    {
        if (itemType == StackItemType.Slider)
        {
            // The mouse x is turned into UI-camera world space to compare with the sprites.
            float rightPos = UI_MenuSystem.instance.uiCam.ScreenToWorldPoint(Input.mousePosition).x;

            // Clicks left of the block step down and clicks right of it step up; a click on the
            // block does nothing.
            if (rightPos < sliderBlock.x + (-sliderBlock.w2))
            {
                cycleOptions(-1);
            }
            else if (rightPos > sliderBlock.x + (sliderBlock.w2))
            {
                cycleOptions(1);
            }
        }
        else if (itemType == StackItemType.Toggle)
        {
            // A two-label toggle flips on any click, wherever it lands.
            if (labelArray.Length == 2)
            {
                if (currentCycleIndex == 0)
                {
                    cycleOptions(1);
                }
                else
                {
                    cycleOptions(-1);
                }
            }
            else
            {
                float rightPos = UI_MenuSystem.instance.uiCam.ScreenToWorldPoint(Input.mousePosition).x;

                // With more labels, only clicks on or beyond an arrow step; clicks between the
                // arrows do nothing. Button rows do nothing here.
                if (rightPos < _arrowToggleLeft.x + (_arrowToggleLeft.w2))
                {
                    cycleOptions(-1);
                }
                else if (rightPos > _arrowToggleRight.x - (_arrowToggleRight.w2))
                {
                    cycleOptions(1);
                }
            }
        }
    }
	
	/// <summary>
	/// Sets the index without clamping, saves it and moves the block, but does not write dataID or
	/// play sounds.
	/// </summary>
	public void SetCycleIndex(int index)
	{
		currentCycleIndex = index;
		changeLabelTo(currentCycleIndex);

		if (isSettingsOption)
		{
			UserDataManager.SettingsData.SetInt(parentID + "_" + selectionID, currentCycleIndex);
		}
		else
		{
			UserDataManager.PrimaryUser.SetInt(parentID + "_" + selectionID, currentCycleIndex);
		}

		if (sliderBlock != null)
		{
			slideXPos = sliderBlock.x;
			// The block is placed linearly along the bar with both ends flush; with bar width 800,
			// block width 40 and five labels, index 0 puts it 380 left of the bar's centre and
			// index 2 at the centre.
			sliderBlock.x = _sliderBar.x - _sliderBar.w2 + sliderBlock.w2 + (_sliderBar.w - sliderBlock.w) * (currentCycleIndex / ((float)labelArray.Length - 1));
			// The old-minus-new distance is passed as a position offset animation.
			sliderBlock.addPositionOffsetAnimation(new Vector3((slideXPos - sliderBlock.x), 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
		}
	}

	public void cycleOptions(int inDirection)
    {
        // With fewer than two labels nothing happens: no save, sound or data write.
        if (labelArray.Length < 2)
        {
            return;
        }

        currentCycleIndex += inDirection;

        bool voiceOverPlayable = true;

        // The index is clamped, not wrapped; a step past either end plays no voice line, but the
        // scroll sound still plays.
        if (currentCycleIndex < 0)
        {
            currentCycleIndex = 0;
            voiceOverPlayable = false;
        }

        if (currentCycleIndex > labelArray.Length - 1)
        {
            currentCycleIndex = labelArray.Length - 1;
            voiceOverPlayable = false;
        }

        changeLabelTo(currentCycleIndex);

        if (voiceOverPlayable && !string.IsNullOrEmpty(cycleVoiceID))
        {
            MGSoundManager.instance.PlayVoice(cycleVoiceID);
        }

        if (sliderBlock != null)
        {
            slideXPos = sliderBlock.x;
            sliderBlock.x = _sliderBar.x - _sliderBar.w2 + sliderBlock.w2 + (_sliderBar.w - sliderBlock.w) * (currentCycleIndex / ((float)labelArray.Length - 1));
            sliderBlock.addPositionOffsetAnimation(new Vector3((slideXPos - sliderBlock.x), 0, 0), DSAssets.DSAnimationValues.G_EaseDuration_C, 0, DSAssets.DSCurves.easeOutLong);
        }

        // Saved even when the step was 0 or clamped.
        if (isSettingsOption)
        {
            UserDataManager.SettingsData.SetInt(parentID + "_" + selectionID, currentCycleIndex);
        }
        else
        {
            UserDataManager.PrimaryUser.SetInt(parentID + "_" + selectionID, currentCycleIndex);
        }

        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.ui_scroll);

        if(dataID != "")
        {
            float valueResult = 0;

			// Toggle rows save the index; other rows save the label as a float when it parses
			// (label "0.5" gives 0.5) and otherwise as the label text.
			if (itemType == StackItemType.Toggle)
            {
				if (isSettingsOption)
				{
					UserDataManager.SettingsData.SetInt(dataID, currentCycleIndex);
				}
				else
				{
					UserDataManager.PrimaryUser.SetInt(dataID, currentCycleIndex);
				}
            }
            else if (Single.TryParse(currentLabel, out valueResult))
            {
				if (isSettingsOption)
				{
					UserDataManager.SettingsData.SetFloat(dataID, valueResult);
				}
				else
				{
					UserDataManager.PrimaryUser.SetFloat(dataID, valueResult);
				}
            }
            else
            {
				if (isSettingsOption)
				{
					UserDataManager.SettingsData.SetString(dataID, currentLabel);
				}
				else
				{
					UserDataManager.PrimaryUser.SetString(dataID, currentLabel);
				}
            }
        }
    }

    /// <summary>
    /// On rollover rows it needs the Button parts (_valueField, _arrow) and a second label.
    /// </summary>
    internal void Deselect()
    {
        selected = false;

        if (sliderBlock)
        {
            sliderBlockScale = 10f;
        }

        if (showTextRollover)
        {
            changeLabelTo(1);
            _arrow.gameObject.SetActive(false);
            _valueField.setColor(_color);

            // Flickers the value text from yellow back to the stored colour.
            _valueField.addAnimationStep(null, null, null, null,
                null, null, DSColors.UIYellow, _color, DSAssets.DSAnimationValues.G_EaseDuration_B, 0f, DSAssets.DSCurves.flicker);
        }
    }

    internal void Select()
    {
        selected = true;

        if (sliderBlock)
        {
            sliderBlockScale = 60f;
        }

        if (showTextRollover)
        {
            // Shows label 0 and the arrow if showArrow is set, then reapplies any custom font,
            // size, colour and position.
            changeLabelTo(0);
            _arrow.gameObject.SetActive(showArrow);

            ApplyRolloverDetails();
        }
    }

    public override void Update()
    {
        base.Update();

        if (sliderBlock != null)
        {
            // Eases the block height toward the selected or deselected target each frame.
            sliderBlock.sy = Mathf.Lerp(sliderBlock.sy, sliderBlockScale, sliderBlockScaleSpeed * MGTime.deltaTimeUI);
        }
    }

    void ApplyRolloverDetails()
    {
        // Does nothing unless SetRolloverDetails has been called.
        if (_useCustomRolloverDetails)
        {
            _valueField.lx = _xPos;
            _valueField.ly = _yPos;
            _valueField.setFont(_font);
            _valueField.setTextSize(_fontSize);
            _valueField.setColor(_color);
        }
    }

    /// <summary>
    /// Applies at once when the value text exists, otherwise on the next Select. Called before
    /// buildItem, its colour is later replaced by the text's own colour, while font, size and
    /// position are kept.
    /// </summary>
    public void SetRolloverDetails(float fontSize, TMPro.TMP_FontAsset font, Color color, float xPos, float yPos)
    {
        _fontSize = fontSize;
        _font = font;
        _color = color;
        _xPos = xPos;
        _yPos = yPos;

        _useCustomRolloverDetails = true;

        if (_valueField)
        {
            ApplyRolloverDetails();
        }
    }
}
