/*
 * Replaces a placed shield marker with a shield model of width one, two or four. roomLink takes
 * the marker renderer's bounds as a possible scale, parents the model to this object on the
 * "solid" layer, and swaps its material. evalIntroPosition slides the model in along
 * _introDirection.
 */
using UnityEngine;

public class GE_PlayerShield : GE_BaseLevelObject {
	public SHIELD_ASSET_WIDTH shieldAssetWidth;
	public bool transferMRBounds;

	public override void roomLink() {

		// one, two, four
		base.roomLink();

		GridSnap my_gs = GetComponent<GridSnap>();
		if(my_gs!=null) { DestroyImmediate(my_gs); }

		Vector3 scale = Vector3.one;
		MeshRenderer my_mr = GetComponent<MeshRenderer>();
		// The bounds size is read before the renderer is destroyed; without a renderer, the scale
		// stays at one.
		if(my_mr!=null) { scale = my_mr.bounds.size; DestroyImmediate(my_mr); }

		Transform assetModel = null;
		switch(shieldAssetWidth) {
		case SHIELD_ASSET_WIDTH.one:
			assetModel = DSAssets.LevelObjectPrefabs.shield1X;
			break;
		case SHIELD_ASSET_WIDTH.two:
			assetModel = DSAssets.LevelObjectPrefabs.shield2X;
			break;
		case SHIELD_ASSET_WIDTH.four:
			assetModel = DSAssets.LevelObjectPrefabs.shield4X;
			break;
		}
		_finalGeo = GE_Engine.instance.createObj( assetModel );
		GE_PlayerShield pShield = _finalGeo.gameObject.GetComponent<GE_PlayerShield>();
		// The prefab carries its own GE_PlayerShield, which is disabled so that Unity skips its
		// Update.
		if(pShield!=null) { pShield.enabled = false; }
		// Unity's parent setter keeps the world scale. Setting localScale first therefore carries
		// the measured bounds size over as is. The else branch sets the scale after parenting, so
		// the model follows this object's scale instead.
		if(transferMRBounds) {
			_finalGeo.transform.localScale = scale;
			_finalGeo.transform.parent = this.transform;
		} else {
			_finalGeo.transform.parent = this.transform;
			_finalGeo.transform.localScale = Vector3.one;
		}
		_finalGeo.LPZ();
		_finalGeo.transform.rotation = this.transform.rotation;
		_finalGeo.gameObject.layer = LayerMask.NameToLayer("solid");
		materialSwap(_finalGeo.gameObject);
	}

	public override void evalIntroPosition(float t) {
		if(_finalGeo!=null) {
			_introP = Mathf.Clamp( (t>_introDelay && _introDuration>0.0f) ? (t-_introDelay)/(_introDuration) : 0.0f, 0.0f, 1.0f );
			// The model starts 50 units out along _introDirection and eases back to
			// _finalGeoLocalPosition as the curve rises.
			_finalGeo.transform.transform.localPosition = _finalGeoLocalPosition + _introDirection * 50.0f*(1.0f-DSAssets.DSCurves.easeOutLong.Evaluate(_introP));
		}
	}

	public override void Update() {
		base.Update();
	}
}
