using UnityEngine;

// editor helper: snaps a level object to the grid while a room is edited (the room turns it off at setup)
public class GridSnap : MonoBehaviour {
	public bool snap;
}
