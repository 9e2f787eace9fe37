/*
 * Hides every child mesh renderer on room link and spawns the moving tile model in their place.
 */
using UnityEngine;

public class GE_MovingPlatform : GE_BaseLevelObject {

	public override void roomLink() {
		base.roomLink();

		MeshRenderer[] mr = base.gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer i in mr) { i.enabled = false; }

		_finalGeo = createObj( DSAssets.LevelObjectPrefabs.movingTileModel );
		_finalGeo.LPZ();
	}
}
