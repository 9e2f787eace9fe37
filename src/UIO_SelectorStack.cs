/*
 * Keeps a vertical list of selector rows under one parent, plus a name lookup and a current row
 * index. addToSelectionList builds each row, registers its click handler and restacks the y
 * positions of every row. secondaryInit restores the remembered row index from user data and
 * creates the pointer sprite. moveThroughStack takes directional input: vertical input moves and
 * saves the row index, and horizontal input steps the selected row's option. Update keeps the
 * pointer beside the selected row and gives it a repeating leftward kick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class UIO_SelectorStack : MGUIObject
{
    /// <summary>
    /// Pointer sprite created in secondaryInit; Update keeps it beside _selectedItem.
    /// </summary>
    MGBaseObject _menuPointer;
    /// <summary>
    /// Rows in the order they were added; this order is both the top-to-bottom layout and the index
    /// space for _currentListIndex and the saved selection.
    /// </summary>
    List<UIO_SelectorStackItem> _listItems = new List<UIO_SelectorStackItem>();
    /// <summary>
    /// Lookup by itemID; on a duplicate ID the first row keeps the key, while the later row is
    /// still listed and shown.
    /// </summary>
    Dictionary<string, UIO_SelectorStackItem> _itemDictionary = new Dictionary<string, UIO_SelectorStackItem>();
    public float lineHeight = 130;
    public float fontSizeOverride = 40;
    public float gap = 10;

    /// <summary>
    /// User-data key under which moveThroughStack saves the row index and secondaryInit reads it
    /// back.
    /// </summary>
    public string selectionID = "";
	/// <summary>
	/// Passed to each row as its parentID, the prefix of its saved keys, e.g. SETTINGS_Volume.
	/// </summary>
	public string dataPrefix = "SETTINGS";

    UIO_SelectorStackItem _selectedItem;
	
	int _currentListIndex = 0;

	/// <summary>
	/// Y of the top row; reshuffleListYStack stacks downward from here.
	/// </summary>
	public float yAnchor = 0;

    public override void init()
    {
        base.init();
    }

    public override void secondaryInit()
    {
        base.secondaryInit();

        // The stored index is applied only if it fits the rows already added, so rows must exist
        // before this runs to restore the selection.
        if (selectionID.Length > 0)
        {
            int storedIndex = UserDataManager.PrimaryUser.GetInt(selectionID, -1);

            if (storedIndex > -1 && _listItems.Count > storedIndex)
            {
                _currentListIndex = storedIndex;
                _selectedItem = _listItems[_currentListIndex];
            }
        }

        _menuPointer = _parentContainer.createSprite("gPointer");
        _menuPointer.transform.parent = this.transform;

        if (_listItems.Count > 0)
        {
            _menuPointer.x = _listItems[_currentListIndex].x - (_listItems[0].w2) - 20;
            _menuPointer.y = _listItems[_currentListIndex].y;
        }
        else
        {
            _menuPointer.gameObject.SetActive(false);
        }

        // The pointer ends up inactive whatever the row count; Update still moves it.
        _menuPointer.gameObject.SetActive(false);

        // Clears the selected flag on every row, so no row starts highlighted.
        rebuildStack();
    }

    public UIO_SelectorStackItem getItemByName(string inName, bool ignoreWarning = false)
    {
        if (_itemDictionary.ContainsKey(inName))
        {
            return _itemDictionary[inName];
        }
        else
        {
            if (!ignoreWarning) Debug.Log("### No item named: " + inName);
            return null;
        }
    }

    /// <summary>
    /// Reads the rows' own selected flags rather than _selectedItem and returns the first flagged
    /// row or null; after rebuildStack it returns null until something calls Select.
    /// </summary>
    public UIO_SelectorStackItem GetCurrentSelectedItem()
    {
        foreach (UIO_SelectorStackItem item in _listItems)
        {
            if (item.selected)
            {
                return item;
            }
        }

        return null;
    }

    public void reshuffleListYStack()
    {
        this.transform.localScale = Vector3.one;

        int listIndex = 0;

        float y = yAnchor;

        foreach (UIO_SelectorStackItem item in _listItems)
        {
            item.y = y;
            // Each row takes its height plus its own lineHeight and gap; with yAnchor 0, h 50,
            // lineHeight 130 and gap 10, rows sit at 0, -190 and -380.
            y -= item.h + item.lineHeight + item.gap;

            listIndex++;
        }
    }

    public UIO_SelectorStackItem addToSelectionList(
        string itemID,
        string dataID,
        string[] inLabelArray,
        UIO_SelectorStackItem.StackItemType itemType = UIO_SelectorStackItem.StackItemType.Slider,
        Action<MGUIInteraction> inCallback = null,
        float inLabelSize = 0,
        float lineHeight = -1,
        float gap = -1,
        int defaultIndex = 0,
		bool isSettingsOption = false)
    {
        this.transform.localScale = Vector3.one;

        // Fails only when both the labels and the ID are empty; either one alone is enough to
        // build a row.
        if (inLabelArray.Length == 0 && itemID.Length == 0)
        {
            Debug.LogError("--- addToSelectionList() failed > no labels or itemID supplied");
            return null;
        }

        UIO_SelectorStackItem _item = _parentContainer.createObj<UIO_SelectorStackItem>(itemID);
        // All of these fields are set before buildItem, which reads labels, default index, type,
        // text size and font.
        _item.labelArray = inLabelArray;
        _item.callback = inCallback;
        
        _item.selectionID =  itemID;
        _item.itemType = itemType;
        _item.dataID = dataID;
        
        // Negative values fall back to the stack's defaults; zero is kept as an explicit override.
        _item.lineHeight = lineHeight >= 0 ? lineHeight : this.lineHeight;
        _item.gap = gap >= 0 ? gap : this.gap;
        
        _item.defaultSetting = defaultIndex; 
		_item.isSettingsOption = isSettingsOption;
        
        _item.parentStack = this;
        if (inLabelSize > 0)
        {
            _item.textSize = inLabelSize;
        }
        else
        {
            _item.textSize = fontSizeOverride;
        }

        _item.fontOverride = fontOverride;
        _item.parentID = dataPrefix;
        
        _item.transform.parent = this.transform;
        _listItems.Add(_item);

        if (!_itemDictionary.ContainsKey(itemID))
        {
            _itemDictionary.Add(itemID, _item);
        }
        else
        {
            Debug.LogWarning("itemID already in use: " + itemID);
        }

        _item.buildItem();

        if (inCallback != null)
        {
            // Without a callback, clicks go to cycleByClick, on the release phase in both cases.
            _uiScreen.setObjectInteraction(_item, inCallback, MGUIInteraction.interactionPhase.up);
        }
        else
        {
            _uiScreen.setObjectInteraction(_item, cycleByClick, MGUIInteraction.interactionPhase.up);
        }
            
        // The new row becomes _selectedItem only when its index equals the current index, so with
        // index 0 the first row added is chosen.
        if (_listItems.Count - 1 == _currentListIndex)
        {
            _selectedItem = _item;
        }

        _item.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
        
        reshuffleListYStack();

        if (_uiScreen != null)
        {
            var ds_uiscreen = _uiScreen as UI_Screen_DeathSquared_Base;
            if (ds_uiscreen != null) ds_uiscreen.addToControllerObjects(_item);
        }

        return _item;
    }

    /// <summary>
    /// Default click handler; after stepping the clicked row it deselects every row.
    /// </summary>
    void cycleByClick(MGUIInteraction uii)
    {
        UIO_SelectorStackItem _selectorItem = uii.parentObj as UIO_SelectorStackItem;
        if (_selectorItem != null)
        {
            _selectorItem.cycleByClick();
        }

        rebuildStack();
    }

    public TMPro.TMP_FontAsset fontOverride;

    public void rebuildStack()
    {
        for (int i = 0; i < _listItems.Count; i++)
        {
            _listItems[i].Deselect();
        }
    }

    public bool checkValue(string itemName, string valCheck)
    {
        UIO_SelectorStackItem item = getItemByName(itemName);
        if (item != null)
        {
            return item.currentLabel == valCheck;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Vertical input wraps only at the ends: +1 on the last row goes to 0 and -1 on row 0 goes to
    /// the last; with three rows at index 2 and inV 1 the index becomes 0. The list must hold at
    /// least one row, since the selected row is read by index even when no input is given.
    /// </summary>
    public void moveThroughStack(int inH, int inV)
    {
        if (inV != 0)
        {
            int oldIndex = _currentListIndex;
            _currentListIndex += inV;
            if (_currentListIndex < 0)
            {
                _currentListIndex = _listItems.Count - 1;
            }

            if (_currentListIndex > _listItems.Count - 1)
            {
                _currentListIndex = 0;
            }

            if (_currentListIndex != oldIndex)
            {
                _listItems[oldIndex].Deselect();
                _listItems[_currentListIndex].Select();
            }

            // Saved on every vertical input, even when the index did not change.
            UserDataManager.PrimaryUser.SetInt(selectionID, _currentListIndex);
        }

        _selectedItem = _listItems[_currentListIndex];

        if (inH != 0 && _selectedItem != null)
        {
            _selectedItem.cycleOptions(inH);
        }
    }

    public override void Update()
    {
        base.Update();

        _dpadUprepeatDelay -= MGTime.deltaTimeUI;
        _dpadDownrepeatDelay -= MGTime.deltaTimeUI;
        _dpadLeftrepeatDelay -= MGTime.deltaTimeUI;
        _dpadRightrepeatDelay -= MGTime.deltaTimeUI;

        if (_selectedItem != null && _menuPointer != null)
        {
            _menuPointer.x = (_selectedItem.x - 20) + _pointerBounceX;
            _menuPointer.y = _selectedItem.y;
        }

        // Gravity grows by ten times the UI delta each frame and is added to the offset; once the
        // offset passes 0 it resets and gravity jumps to -2. With a delta of 0.02, gravity climbs
        // from -2 to 0 in ten frames, the offset bottoms out near -9, then returns to 0 and the
        // kick repeats.
        _pointerGravX += (MGTime.deltaTimeUI * 10f);
        _pointerBounceX += _pointerGravX;

        if (_pointerBounceX > 0f)
        {
            _pointerBounceX = 0f;
            _pointerGravX = -2f;
        }
    }

    float _dpadUprepeatDelay = 0f;
    float _dpadDownrepeatDelay = 0f;
    float _dpadLeftrepeatDelay = 0f;
    float _dpadRightrepeatDelay = 0f;

    float _pointerBounceX = 0f;
    float _pointerGravX = 0f;

    /// <summary>
    /// Deselects every other row and selects inItem; if inItem is not in the list, IndexOf sets the
    /// index to -1.
    /// </summary>
    public void setSelectedItem(UIO_SelectorStackItem inItem)
    {
        foreach (UIO_SelectorStackItem item in _listItems)
        {
            if (item != inItem)
            {
                item.Deselect();
            }
        }

        inItem.Select();
        _selectedItem = inItem;
        _currentListIndex = _listItems.IndexOf(inItem);
    }
}
