/*
 * Shows text through a TextMeshPro component on a child container object; build creates that
 * container on first use under a separate parent object. build applies string, size, font,
 * alignment, colour and width limit, and sizes the text container to the preferred text size. It
 * also stores those settings, so setString can replay them with just a new string. The smaller
 * setters change one property on the existing component and update the stored value without
 * re-measuring.
 */
using UnityEngine;
using TMPro;

public class MGTextField : MGUIObject
{
    #region Static
    public static Color defaultColor = Color.black;
    public static float defaultLineSpacing = -20f;
    /// <summary>
    /// Used by build when no font is passed and the current font is neither of the two DSAssets
    /// fonts it keeps.
    /// </summary>
    public static TMP_FontAsset defaultFontAsset;
    #endregion

    #region Instance Variables

    public enum hAlign { left, center, right }
    public enum vAlign { top, center, bottom }

    private hAlign _hAlign = hAlign.center;
    private vAlign _vAlign = vAlign.center;
    
    private MGUIObject _tmParent;
    private MGUIObject _tmContainer;
    private TextMeshPro _tmPro;
    /// <summary>
    /// Set only through setLineSpacing; build reapplies it on every rebuild.
    /// </summary>
    private float lineSpacing;
    private float fieldWidthLimit;
    private TMP_FontAsset fontAsset;

    private float _fontSize = 12.0f;
    /// <summary>
    /// Replaced by the colour passed to build, which may be null; a null colour leaves the
    /// component's colour unchanged.
    /// </summary>
    private Color? color = Color.black;

    string _currentString = string.Empty;
    #endregion

    #region Accessors

    public string currentString
    {
        get { return _currentString; }
    }

    public void setTMPAlignment(TextAlignmentOptions inOption)
    {
        if (_tmPro != null)
        {
            _tmPro.alignment = inOption;
        }
    }
    public TextMeshPro tmpObj
    {
        get { return _tmPro; }
    }
    public float rendererWidth
    {
        get
        {
            if (_tmContainer.gameObject.GetComponent<MeshRenderer>() != null)
            {
                return _tmContainer.gameObject.GetComponent<MeshRenderer>().bounds.size.x;
            }
            // Returns -1 when the container has no MeshRenderer. It needs build to have run, since
            // _tmContainer is only created there.
            return -1;
        }
    }
    public float rendererHeight
    {
        get
        {
            if (_tmContainer.gameObject.GetComponent<MeshRenderer>() != null)
            {
                return _tmContainer.gameObject.GetComponent<MeshRenderer>().bounds.size.y;
            }
            return -1;
        }
    }
    #endregion


    #region API
    public void build(string inString, hAlign inHAlign, vAlign inVAlign, float inSize, TMP_FontAsset inFont = null, Color? inColor = null, float inFieldWidthLimit = 0)
    {
        // Skips all work when the component exists and every argument matches the stored settings.
        // The nullable colours compare equal when both are null or both hold the same value.
        if (_tmPro != null && _currentString == inString && _fontSize == inSize && _hAlign == inHAlign && _vAlign == inVAlign && fontAsset == inFont && color == inColor && fieldWidthLimit == inFieldWidthLimit) return;
        _currentString = inString;

        // Both helper objects are created once. The container is parented under tmParent, which
        // receives the 14.5 factor assigned below.
        if (_tmContainer == null && _tmParent == null)
        {
            _tmParent = this.createObj<MGUIObject>("tmParent");
            _tmContainer = this.createObj<MGUIObject>("tmContainer");
            _tmContainer.transform.parent = _tmParent.transform;
        }

        _hAlign = inHAlign;
        _vAlign = inVAlign;
        _fontSize = inSize;

        if (_tmPro == null)
        {
            _tmPro = _tmContainer.gameObject.AddComponent<TextMeshPro>();
        }
        
        if (inFont != null)
        {
            _tmPro.font = inFont;
        } else if (_tmPro.font != DSAssets.FontLink.BlenderHeavy && _tmPro.font != DSAssets.FontLink.BlenderMedium)
        {
            _tmPro.font = defaultFontAsset;
        }
        _tmPro.fontSize = inSize;
        _tmPro.text = inString;
        _tmPro.lineSpacing = lineSpacing;

        // Each of the nine hAlign/vAlign pairs maps to one TextAlignmentOptions value.
        if (inHAlign == hAlign.center && inVAlign == vAlign.center)
        {
            _tmPro.alignment = TextAlignmentOptions.Center;
        }
        else
        {
            if (inHAlign == hAlign.center && inVAlign == vAlign.top) { _tmPro.alignment = TextAlignmentOptions.Top; }
            if (inHAlign == hAlign.left && inVAlign == vAlign.center) { _tmPro.alignment = TextAlignmentOptions.MidlineLeft; }
            if (inHAlign == hAlign.left && inVAlign == vAlign.top) { _tmPro.alignment = TextAlignmentOptions.TopLeft; }
            if (inHAlign == hAlign.right && inVAlign == vAlign.center) { _tmPro.alignment = TextAlignmentOptions.MidlineRight; }
            if (inHAlign == hAlign.right && inVAlign == vAlign.top) { _tmPro.alignment = TextAlignmentOptions.TopRight; }
            if (inHAlign == hAlign.center && inVAlign == vAlign.bottom) { _tmPro.alignment = TextAlignmentOptions.Bottom; }
            if (inHAlign == hAlign.left && inVAlign == vAlign.bottom) { _tmPro.alignment = TextAlignmentOptions.BottomLeft; }
            if (inHAlign == hAlign.right && inVAlign == vAlign.bottom) { _tmPro.alignment = TextAlignmentOptions.BottomRight; }

        }
        _tmPro.autoSizeTextContainer = true;
        // Forces a layout pass so preferredWidth and preferredHeight reflect the new text before
        // they size the container.
        _tmPro.Rebuild(UnityEngine.UI.CanvasUpdate.PreRender);

        // Stored after the early-return test above, so the next call compares against these
        // values.
        this.fieldWidthLimit = inFieldWidthLimit;
        this.color = inColor;
        this.fontAsset = inFont;

        if (fieldWidthLimit > 0)
        {
            // Assigned twice; the second assignment reads preferredHeight again after the first
            // has given the container its width.
            _tmPro.textContainer.size = new Vector3(fieldWidthLimit, _tmPro.preferredHeight);
            _tmPro.textContainer.size = new Vector3(fieldWidthLimit, _tmPro.preferredHeight);
        }
        else
        {
            _tmPro.textContainer.size = new Vector3(_tmPro.preferredWidth, _tmPro.preferredHeight);
            _tmPro.textContainer.size = new Vector3(_tmPro.preferredWidth, _tmPro.preferredHeight);
            // Without a width limit, the container fits the text's preferred width and wrapping is
            // turned off, so lines break only at explicit newlines.
            _tmPro.enableWordWrapping = false;
        }

        // Preferred size times 14.5, the same factor assigned to _tmParent.s; a preferredWidth of
        // 10 gives 145.
        _w = _tmPro.preferredWidth * 14.5f;
        _h = _tmPro.preferredHeight * 14.5f;

        _tmParent.s = 14.5f;

        RectTransform rt = _tmPro.GetComponent<RectTransform>();
        if (rt != null)
        {
            float _piv_x = 0.5f;
            // Pivot x is 0 for left, 1 for right and 0.5 otherwise; pivot y is 0 for top, 1 for
            // bottom and 0.5 otherwise. So right with top gives (1, 0).
            if (inHAlign == hAlign.left) { _piv_x = 0; }
            if (inHAlign == hAlign.right) { _piv_x = 1; }

            float _piv_y = 0.5f;
            if (inVAlign == vAlign.top) { _piv_y = 0; }
            if (inVAlign == vAlign.bottom) { _piv_y = 1; }

            
            rt.pivot = new Vector2(_piv_x, _piv_y);
            
        }

        if (inColor != null)
        {
            _tmPro.color = inColor.Value;
        }

	}

    public override void setColor(Color inColor)
    {
        // Only the component changes and the stored color stays, so a later rebuild with a
        // non-null stored colour puts that colour back.
        if (_tmPro != null)
        {
            _tmPro.color = inColor;
        }
    }

    internal Color getColor(Color? defaultColor = null)
    {
        if (_tmPro != null)
        {
            return _tmPro.color;
        }
        else
        {
            if (defaultColor != null) return (Color)defaultColor;
            else return Color.white;
        }
    }

    public void setString(string inString)
    {
        // Replays the last build settings; an unchanged string returns early inside build.
        build(inString, _hAlign, _vAlign, _fontSize, fontAsset, color, fieldWidthLimit);
    }

    public void setString(string inString, bool dontRebuild)
    {
        // Writes the text without re-measuring, so width, height and container size keep their old
        // values. build must have run first, because _tmPro is used unchecked.
        if (dontRebuild)
        {
            _tmPro.text = inString;
            _currentString = inString;
        } else
        {
            setString(inString);
        }
    }

    public void setSpacing(float spacingAmount)
    {
        // Not stored, but build never sets characterSpacing, so the value stays on the component
        // across rebuilds; it needs build to have run.
        _tmPro.characterSpacing = spacingAmount;
    }
    public void setLineSpacing(float spacingAmount)
    {
        _tmPro.lineSpacing = spacingAmount;
        lineSpacing = spacingAmount;
    }

    public void setTextSize(float inSize)
    {
        if (_tmPro != null)
        {
            // Stored so the next build replays it, but the container is not resized until then.
            _tmPro.fontSize = inSize;
            _fontSize = inSize;

            _tmParent.ly = 0;
        }
    }
    public void setFont(TMP_FontAsset inFont)
    {
        if (_tmPro != null)
        {
            // Stored so setString passes this font to build; as with the size, nothing is
            // re-measured here.
            _tmPro.font = inFont;
            fontAsset = inFont;

            _tmParent.ly = 0;
        }
    }
    #endregion

    #region Local Callbacks
    public override void Update()
    {
        base.Update();

        if (_tmPro != null)
        {
        }
    }
    #endregion
}
