/*
 * Drives a telepad's teleport and ring animation. roomLink tints each ring child by colorRef and
 * collects it. teleport moves an object to the linked pad, raised by 0.5, records that pad as its
 * last teleporter, and plays the sounds; it does nothing without both a linked pad and an object.
 * Update follows the linked player's model when one is set and animates the rings.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_Telepad : GE_BaseLevelObject {
	[HideInInspector]
	public GE_FloorSquare parentTile;
	[HideInInspector]
	public GE_Telepad linkedTelepad;
	[HideInInspector]
	public GE_PlayerBase linkedPlayer;
	public GameObject inner;
	public Transform rings;

	private List<MGBaseObject> _teleRings = new List<MGBaseObject>();

	public override void roomLink() {
		// mr
		base.roomLink();

		if(inner != null) { materialSwap(inner); }

		if(rings!=null) {
			// Rings without an MGBaseObject are skipped, so they are neither tinted nor animated.
			foreach(Transform ring in rings) {
				MGBaseObject ringObj = ring.GetComponent<MGBaseObject>();
				if(ringObj!=null) {
					MGMeshUtil.multiplyMeshColor( ringObj, colorRef );
					_teleRings.Add( ringObj );
				}
			}
		}
	}

	public void teleport( GE_BaseLevelObject inObj ) {
		// Play sound
		if ( linkedTelepad != null && inObj != null) {
			inObj.lastTeleporterInContact = linkedTelepad;
			inObj.transform.position = new Vector3(linkedTelepad.transform.position.x, linkedTelepad.transform.position.y+0.5f, linkedTelepad.transform.position.z);
			MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.teleport, -1, 1.0f);
			AudioTriggerManager.Instance.teleport.TryPlay();
		}
	}

	public override void Update() {
		base.Update();

		if(linkedPlayer!=null && linkedPlayer.playerModel!=null) {
			transform.position = linkedPlayer.playerModel.transform.position;
		}

		if(rings!=null) {
			rings.gameObject.SetActive(true);

			foreach(MGBaseObject ringObj in _teleRings) {
				ringObj.y += MGTime.deltaTime * 0.25f;
				// Subtracting 1.5 whenever ly passes 2 keeps ly cycling in the range 0.5 to 2.
				if(ringObj.ly>2.0f) {
					ringObj.ly -= 1.5f;
				}
				// ringProgress is 1 at ly = 0.5 and 0 at ly = 2. For example, ly = 1.25 gives 0.5,
				// which targets a scale of (1.05, 0.5, 1.05). The scale closes 10% of the
				// remaining gap each frame.
				float ringProgress = 1.0f-(ringObj.ly-0.5f)/1.5f;
					ringObj.transform.localScale += ((new Vector3(1.0f+ringProgress*0.1f, ringProgress, 1.0f+ringProgress*0.1f))-ringObj.transform.localScale)*0.1f;
			}

		}
	}

	void OnDrawGizmos() {
		setGizmoColor(INTERACTION_COLOR.none);
	}
}
