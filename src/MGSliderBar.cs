/*
 * Builds a horizontal slider from base and handle sprites plus an optional label, storing its
 * value normalised in _valNormal and scaling it by min and max on read. setup creates the parts,
 * registers sliderDrag on the base with the owning screen and loads the start value. Drags reach
 * change, which moves the handle and fires the change callback. Release calls save, which persists
 * under saveKey and fires the save callback.
 */
using System;
using UnityEngine;

public class MGSliderBar : MGUIObject
{
	public override float w
	{
		get
		{
			// When the label is wider, width runs from the base's left edge to the label's right
			// edge: both at x 0 with widths 200 and 300 give 150 - (-100) = 250.
			if (this.sliderLabel != null && this.sliderLabel.w > this.sliderBase.w)
			{
				return this.sliderLabel.x + this.sliderLabel.w2 - (this.sliderBase.x - this.sliderBase.w2);
			}
			return this.sliderBase.w;
		}
	}

	public override float h
	{
		get
		{
			if (this.sliderLabel != null)
			{
				return this.sliderLabel.y + this.sliderLabel.h2 - (this.sliderBase.y - this.sliderBase.h2);
			}
			return this.sliderBase.h;
		}
	}

	public float val
	{
		get
		{
			return this.min + this._valNormal * (this.max - this.min);
		}
		set
		{
			// Values at or below min give 0; min 0, max 10 and value 3 give 0.3.
			this._valNormal = ((value - this.min > 0f) ? ((value - this.min) / (this.max - this.min)) : 0f);
			if (this.sliderHandle != null)
			{
				// At 0 the handle's left edge meets the base's left edge, and at 1 the right edges
				// meet: base w 200 and handle w 20 give lx -90 and 90.
				this.sliderHandle.lx = -this.sliderBase.w2 + this._valNormal * (this.sliderBase.w - this.sliderHandle.w) + this.sliderHandle.w2;
			}
			if (this.sliderLabel != null)
			{
				this.sliderLabel.setString(this.labelString + ": " + this.getValDisplay(this.val));
			}
		}
	}

	public void setup(string inBaseGraphic, string inHandleGraphic, float inMin, float inMax, float defaultVal = 0.5f, float valDisplayMod = 1f, bool useRounded = false, Action<MGSliderBar, float> inChangeCallback = null, Action<MGSliderBar, float> inSaveCallback = null, string inSaveKey = null, string inTextLabel = "", float hitExpandBase = 3f, float hitExpandHandle = 3f)
	{
		if (this._uiScreen == null)
		{
			Debug.LogError("### MGSliderBar setup() >  _uiScreen is null");
		}
		this.sliderBase = this.createSprite<MGUIObject>(inBaseGraphic);
		this.sliderBase.transform.parent = base.transform;
		this.sliderHandle = this.createSprite<MGUIObject>(inHandleGraphic);
		this.sliderHandle.transform.parent = base.transform;
		this.valDisplaymultiple = valDisplayMod;
		this.useRoundedDisplay = useRounded;
		this.sliderHandle.z -= 1f;
		this.min = inMin;
		this.max = inMax;
		if (inTextLabel != string.Empty)
		{
			this.labelString = inTextLabel;
			MGTextField labelField = this.createText(inTextLabel + ": " + this.getValDisplay(this.val), 12f, MGTextField.hAlign.center, MGTextField.vAlign.center, null, null, 0f);
			labelField.transform.SetParent(base.transform);
			// Puts the label above the taller of base and handle: half-heights 10 and 15 with a
			// label half-height of 8 give ly 15 + 8 + 10 = 33.
			labelField.ly = ((this.sliderBase.h2 > this.sliderHandle.h2) ? this.sliderBase.h2 : this.sliderHandle.h2) + labelField.h2 + 10f;
			this.sliderLabel = labelField;
		}
		// Only the base's collider, enlarged by hitExpandBase, receives input.
		this._uiScreen.setObjectInteraction(this.sliderBase, new Action<MGUIInteraction>(this.sliderDrag), MGUIInteraction.interactionPhase.all, hitExpandBase, string.Empty, -1);
		this.changeCallback = inChangeCallback;
		this.saveCallback = inSaveCallback;
		this.saveKey = inSaveKey;
		// The value is set last because the val setter moves the handle and rewrites the label,
		// which must exist by then.
		if (!string.IsNullOrEmpty(inSaveKey))
		{
			this.val = UserDataManager.PrimaryUser.GetFloat(inSaveKey, defaultVal);
		}
		else
		{
			this.val = defaultVal;
		}
	}

	public void sliderDrag(MGUIInteraction uii)
	{
		if (uii.parentObj != null)
		{
			if (uii.currentPhase == MGUIInteraction.interactionPhase.down)
			{
				this.isHandleDown = true;
			}
			if (uii.currentPhase == MGUIInteraction.interactionPhase.up || uii.currentPhase == MGUIInteraction.interactionPhase.upOutside)
			{
				this.isHandleDown = false;
				this.save();
			}
			// isHandleDown makes moves count only after a press on this slider's base.
			if ((uii.currentPhase == MGUIInteraction.interactionPhase.move || uii.currentPhase == MGUIInteraction.interactionPhase.moveOutside) && this.isHandleDown)
			{
				this.change(uii.touchPosition);
			}
		}
	}

	public string getValDisplay(float inBaseVal)
	{
		if (this.useRoundedDisplay)
		{
			// val 0.5 with multiple 100 shows "50" when rounded, otherwise "50.00".
			return Mathf.Round(inBaseVal * this.valDisplaymultiple).ToString();
		}
		return string.Format("{0:N2}", inBaseVal * this.valDisplaymultiple);
	}

	public float change(Vector3 tPosition)
	{
		this.sliderHandle.x = tPosition.x;
		this.sliderHandle.y = tPosition.y;
		float handleX = this.sliderHandle.lx;
		this.sliderHandle.transform.localPosition = new Vector3((this.sliderBase.transform.right * handleX).x, (this.sliderBase.transform.right * handleX).y, this.sliderHandle.transform.localPosition.z);
		if (handleX > this.sliderBase.w2 - this.sliderHandleEdgePadding)
		{
			handleX = this.sliderBase.w2 - this.sliderHandleEdgePadding;
		}
		if (handleX < -this.sliderBase.w2 + this.sliderHandleEdgePadding)
		{
			handleX = -this.sliderBase.w2 + this.sliderHandleEdgePadding;
		}
		this.sliderHandle.lx = handleX;
		this.sliderHandle.ly = 0f;
		float minHandleX = -this.sliderBase.w2 + this.sliderHandleEdgePadding;
		float maxHandleX = this.sliderBase.w2 - this.sliderHandleEdgePadding;
		// Base w 200 and padding 10 give the range -90..90, so x 0 gives 0.5 and x 120, clamped to
		// 90, gives 1.
		this._valNormal = (this.sliderHandle.lx - minHandleX) / (maxHandleX - minHandleX);
		if (this._valNormal < 0f)
		{
			this._valNormal = 0f;
		}
		if (this._valNormal > 1f)
		{
			this._valNormal = 1f;
		}
		if (this.changeCallback != null)
		{
			this.changeCallback(this, this.val);
		}
		if (this.sliderLabel != null)
		{
			this.sliderLabel.setString(this.labelString + ": " + string.Format("{0:N2}", this.getValDisplay(this.val)));
		}
		return this.val;
	}

	public void save()
	{
		// An empty saveKey skips persistence, but the save callback still runs.
		if (!string.IsNullOrEmpty(this.saveKey))
		{
			UserDataManager.PrimaryUser.SetFloat(this.saveKey, this.val);
		}
		if (this.saveCallback != null)
		{
			this.saveCallback(this, this.val);
		}
	}

	public bool isHandleDown;

	public string saveKey = string.Empty;

	public Action<MGSliderBar, float> changeCallback;

	public Action<MGSliderBar, float> saveCallback;

	public string labelString = string.Empty;

	public MGTextField sliderLabel;

	public MGUIObject sliderBase;

	public MGUIObject sliderHandle;

	private float _valNormal;

	public float valDisplaymultiple = 1f;

	public bool useRoundedDisplay;

	public float min;

	public float max = 1f;

	public float sliderHandleEdgePadding;
}
