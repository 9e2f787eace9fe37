/*
 * Builds one row of a level-select list: an optional level number, the uppercased title, a
 * best-time field and four death counts, which setLevelData reads from GE_Settings for the primary
 * user. Unlocked rows with a best time above zero get a backdrop of stripes built from a line
 * prefab. Locked rows are greyed, retitled LOCKED and crossed by the bar from addLockedBar. The
 * stat fields hang under one child object, so a single offset animation slides them in together.
 * Size and colour queries defer to the title field, and the box collider spans far wider than the
 * screen at the title's height.
 */
using UnityEngine;

public class UIO_LevelSelectButton : MGUIObject
{
	public DLevel level;
	MGTextField _titleField;
	MGTextField _levelNumberField;
	MGTextField _timeField;
    /// <summary>
    /// The four death fields hold the red, blue, yellow and green counts in that order; in the twoP
    /// layout the yellow and green fields are created empty.
    /// </summary>
    MGTextField _deathsField;
    MGTextField _deathsField2;
    MGTextField _deathsField3;
    MGTextField _deathsField4;
    public int levelIndex;

    MGUIObject _stripeObj;
    MGUIObject _lockedBar;
    /// <summary>
    /// Shared by the stripe layout and the locked bar: stripes start this far left of the screen
    /// border, and the bar reaches half of it past the leftmost text field.
    /// </summary>
    float leftPadding = 300f;

    /// <summary>
    /// Destroys the current bar if one exists; the reference itself is left as it is.
    /// </summary>
    public void removeLockedBar()
    {
        if (_lockedBar != null)
        {
            _lockedBar.destruct();
        }
    }

    public void addLockedBar(int index = 0)
    {
        // Clearing first means calling this again replaces the bar instead of stacking a second
        // one.
        removeLockedBar();
        _lockedBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare,new Vector3());
        // Vault rows have no number field, so the bar then starts from the title.
        MGTextField leftField = _levelNumberField != null ? _levelNumberField : _titleField;
        _lockedBar.setColor(DSColors.UILightGrey);
        // The bar runs from half the padding left of the leftmost field to the first death field;
        // with leftField.x = 100 and _deathsField.x = 900 the width is 900 - (100 - 150) = 950.
        _lockedBar.sx =  _deathsField.x - (leftField.x - leftPadding/2);
        _lockedBar.sy = 10;
        _lockedBar.sz = 1;
        // Places the bar at half the local distance between the two fields, e.g. (900 - 100) / 2 =
        // 400, and at the death fields' height.
        _lockedBar.lx = (_deathsField.lx - leftField.lx)/2;
        _lockedBar.y = _deathsField.y;
        _lockedBar.lz = -5;
    }

	/// <summary>
	/// Creates every child object on each call, so it is meant to run once per row. All four death
	/// fields and the time field exist afterwards, which addLockedBar needs for _deathsField.
	/// </summary>
	public void setLevelData(int index, string number, string inTitle, DLevel inLevel, GAMETYPE levelPlayerType, bool unlocked)
	{
        int bestTime = GE_Settings.getLevelTime(inLevel.prefabName, UserDataManager.primaryUserId);
        // Stripes appear only when the level is unlocked and has a stored best time above zero.
        if (bestTime > 0 && unlocked)
        {
            _stripeObj = createObj<MGUIObject>("_stripeObj");
            _stripeObj.LPZ();
            for (int i = 0; i < 27; i++)
            {
                MGUIObject _stripe = _stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45Thick, new Vector3());
                MGMeshUtil.setMeshColor(_stripe, DSColors.UILightGrey);
                _stripe.s = 9.4f;
                // Stripes are spaced s + 160 apart, starting leftPadding left of the screen
                // border, and odd rows shift by s + 80 so neighbouring rows are offset; for even
                // index and i = 2, x = leftBorder - 300 + 2 * (s + 160).
                _stripe.x = MGUIScreenBase.leftBorder - leftPadding + (i * (s+160)) + (index % 2 != 0 ?  s + 80 : 0);
                _stripe.z = 290;
            }
        }
        // Any playlist other than twoP or fourP counts as a vault level, and only non-vault rows
        // get a number field.
        bool isVaultLevel = inLevel.playlist != "twoP" && inLevel.playlist != "fourP";
        //Number
        if (!isVaultLevel)
        {
            _levelNumberField = createText(number, DSAssets.FS_H0, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderHeavy);
            _levelNumberField.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
        }
        // Parent for the time and death fields, so the animation on it moves all of them at once.
        MGUIObject _stripeObj2 = createObj<MGUIObject>("_stripeObj");
        _stripeObj2.LPZ();
        // Vault titles use a larger size and sit at a fixed offset from the screen's left border
        // with no animation. Other titles sit at a scaled 330 and slide in.
        if (isVaultLevel)
		{
            _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 0);
            _titleField.lx = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding + MGUIScreenBase.GetScaled(660);
		}
        else
        {
            _titleField = createText(inTitle.ToUpper(), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium, 37.5f);
            _titleField.lx = MGUIScreenBase.GetScaled(330);
            _titleField.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.LS_LevelTitleOffset, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);
        }
        
        //All other stats
        if(levelPlayerType == GAMETYPE.twoP)
        {
            _timeField = _stripeObj2.createText(MGTools.buildFullTimeCodeFromSeconds(bestTime), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
            _timeField.lx = MGUIScreenBase.GetScaled(875);
            _deathsField = _stripeObj2.createText(GE_Settings.getNumDeaths((inLevel.prefabName), INTERACTION_COLOR.red, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField.lx = MGUIScreenBase.GetScaled(1100);
            _deathsField2 = _stripeObj2.createText(GE_Settings.getNumDeaths((inLevel.prefabName), INTERACTION_COLOR.blue, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField2.lx = MGUIScreenBase.GetScaled(1300);
            _deathsField3 = _stripeObj2.createText(string.Empty, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField3.lx = MGUIScreenBase.GetScaled(1300);
            _deathsField4 = _stripeObj2.createText(string.Empty, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField4.lx = MGUIScreenBase.GetScaled(1400);
        }
        else
        {
            _timeField = _stripeObj2.createText(MGTools.buildFullTimeCodeFromSeconds(bestTime), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.instance.fontLink.BlenderMedium);
            _timeField.lx = MGUIScreenBase.GetScaled(700);
            _deathsField = _stripeObj2.createText(GE_Settings.getNumDeaths((inLevel.prefabName), INTERACTION_COLOR.red, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Red, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField.lx = MGUIScreenBase.GetScaled(900);
            _deathsField2 = _stripeObj2.createText(GE_Settings.getNumDeaths((inLevel.prefabName), INTERACTION_COLOR.blue, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Blue, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField2.lx = MGUIScreenBase.GetScaled(1000);
            _deathsField3 = _stripeObj2.createText(GE_Settings.getNumDeaths((inLevel.prefabName), INTERACTION_COLOR.yellow, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Yellow, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField3.lx = MGUIScreenBase.GetScaled(1100);
            _deathsField4 = _stripeObj2.createText(GE_Settings.getNumDeaths((inLevel.prefabName), INTERACTION_COLOR.green, UserDataManager.primaryUserId).ToString("00"), DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.Green, DSAssets.instance.fontLink.BlenderMedium);
            _deathsField4.lx = MGUIScreenBase.GetScaled(1200);
        }

        _stripeObj2.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0, 0), DSAssets.DSAnimationValues.LS_FieldDuration, 0, DSAssets.DSCurves.easeOutLong);

        // With no stored time the time and every death field are blanked, so counts only show
        // beside a recorded time.
        if (bestTime == 0)
        {
            _timeField.setString(string.Empty);

            _deathsField.setString(string.Empty);
            _deathsField2.setString(string.Empty);
            _deathsField3.setString(string.Empty);
            _deathsField4.setString(string.Empty);
        }

        //Not Unlocked
        if (!unlocked)
        {
            if (!isVaultLevel)
            {
                _levelNumberField.setColor(DSColors.UIMediumGrey);
            }
            _titleField.setColor(DSColors.UIDarkGrey);
            _timeField.setColor(DSColors.UIDarkGrey);
            _timeField.setString(string.Empty);
            _deathsField.setString(string.Empty);
            _deathsField2.setString(string.Empty);
            _deathsField3.setString(string.Empty);
            _deathsField4.setString(string.Empty);
            _titleField.setString("LOCKED");

            // Runs after all text fields exist, because the bar's size and position come from
            // them.
            addLockedBar();
        }

        // save info
        level = inLevel;
	}

    /// <summary>
    /// Only the title is recoloured; the number and stat fields keep their colours.
    /// </summary>
    public override void setColor(Color inColor)
    {
        _titleField.setColor(inColor);
    }

    /// <summary>
    /// Reuses an existing collider and sizes it only when it is first added.
    /// </summary>
    public override BoxCollider addCustomBoxCollider()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        if (collider == null)
        {
            collider = gameObject.AddComponent<BoxCollider>();
            ResetColliderSize();
        }

        return collider;
    }

    public override void ResetColliderSize()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            Vector3 size = box.size;
            // Screen.width * 100 makes the collider far wider than the screen, so the whole row
            // width is hit-testable, while its height follows the title.
            size.x = Screen.width * 100;
            size.y = h;
            box.size = size;
        }           
    }

    /// <summary>
    /// Both w and h return 0 until setLevelData has created the title.
    /// </summary>
    public override float w
    {
        get
        {
            if (_titleField != null)
            {
                return _titleField.w;
            }
            return 0;
        }
    }
    
    public override float h
    {
        get
        {
            if (_titleField != null)
            {
                return _titleField.h;
            }
            return 0;
        }
    }
}
