/*
 * Sets up and reveals a spike model. roomLink either swaps the material of the assigned spikeModel
 * or spawns a floor spike model, and in both cases hides it. Update shows the model once the room
 * state becomes normal. When activateAfterOneFrame is set, it also turns spikesActive on from the
 * second Update onward.
 */
using UnityEngine;

public class GE_Spike : GE_BaseLevelObject {
	public bool spikesActive;
	public bool activateAfterOneFrame;
	public GameObject spikeModel;

	public override void roomLink() {
		base.roomLink();

		if(spikeModel!=null) {
			materialSwap( spikeModel );
		} else {
			MeshRenderer mr = base.gameObject.GetComponent<MeshRenderer>();
			if(mr!=null) { mr.enabled = false; }

			MGBaseObject spikeModelObj = createObj( DSAssets.LevelObjectPrefabs.floorSpikeModel );
			spikeModelObj.LPZ();
			spikeModelObj.transform.localRotation = Quaternion.identity;
			spikeModelObj.transform.localScale = Vector3.one;
			spikeModel = spikeModelObj.gameObject;
			materialSwap(spikeModelObj.gameObject);
		}

		if(spikeModel!=null) {
			spikeModel.gameObject.SetActive(false);
		}
	}

	bool _modelActive = false;
	/// <summary>
	/// This counts Update calls. It is 0 during the first call, so the check below first passes on
	/// the second call. Nothing here ever sets spikesActive back to false.
	/// </summary>
	int _activationFrame;
	public override void Update() {
		base.Update();

		if(!_modelActive && spikeModel!=null && parentRoom!=null && parentRoom.roomState==ROOM_STATE.normal) {
			_modelActive = true;
			spikeModel.gameObject.SetActive(true);
		}

		if(_activationFrame>0 && activateAfterOneFrame) {
			spikesActive = true;
		}

		_activationFrame++;
	}
}
