/*
 * Fires the current room's "endOfGame" tag once a red player and a blue player both touch this
 * trigger. Trigger callbacks set the flags, and Update reads and then clears them each frame, so
 * both players must be in contact together.
 */
using UnityEngine;

public class GE_FinalLevelTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider col) {
		
		var p = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(col.gameObject, GE_Engine.instance.currentRoom.gameObject);
		
		if (p != null) {
			
			if (p.interactionColor == INTERACTION_COLOR.red) _redContact = true;
			if (p.interactionColor == INTERACTION_COLOR.blue) _blueContact = true;
			
		}

	}

	void OnTriggerStay(Collider col) {
		
		var p = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(col.gameObject, GE_Engine.instance.currentRoom.gameObject);
		
		if (p != null) {
			
			if (p.interactionColor == INTERACTION_COLOR.red) _redContact = true;
			if (p.interactionColor == INTERACTION_COLOR.blue) _blueContact = true;
			
		}
		
	}

	bool _redContact;
	bool _blueContact;
	

	void Update () {

		if (_redContact && _blueContact) {
			// This repeats every frame while both players stay in contact.
			GE_Engine.instance.currentRoom.triggerByTag("endOfGame", false);
		}
		_redContact = _blueContact = false;

		
	}

}
