/*
 * Makes the object follow a linked player along the axes weighted in axisMask and leaves the other
 * axes alone. roomLink records the spawn position, linkPlayer finds the player by
 * interactionColor, and Update blends each weighted axis from spawn toward the player's position
 * plus pinOffset.
 */
using UnityEngine;

public class GE_PinnedAxis : GE_BaseLevelObject
{
	public Vector3 axisMask;

	public Vector3 pinOffset;

	private Vector3 _offsetVec;

	private GE_PlayerBase _linkedPlayer;

	private Vector3 _spawnPosition;

	public override void roomLink()
	{
		base.roomLink();
		_spawnPosition = base.transform.position;
	}

	public override void linkPlayer()
	{
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);
		// With no player found, Update does nothing for this object.
		if (_linkedPlayer == null)
		{
			Debug.LogError("### Failed to link player > interactionColor: " + interactionColor);
			return;
		}
		if (axisMask.x == 0f)
		{
			_offsetVec.x = _linkedPlayer.x - x;
		}
		if (axisMask.y == 0f)
		{
			_offsetVec.y = _linkedPlayer.y - y;
		}
		if (axisMask.z == 0f)
		{
			_offsetVec.z = _linkedPlayer.z - z;
		}
	}

	public override void Update()
	{
		base.Update();
		if (!(_linkedPlayer == null))
		{
			if (axisMask.x > 0f)
			{
				// A weight of 1 puts the axis exactly at the player plus the offsets, and 0.5 goes
				// halfway from spawn. Example: spawn x 0, player x 4, zero offsets and mask 0.5
				// give x = 2.
				x = _spawnPosition.x + (_linkedPlayer.x + _offsetVec.x + pinOffset.x - _spawnPosition.x) * axisMask.x;
			}
			if (axisMask.y > 0f)
			{
				y = _spawnPosition.y + (_linkedPlayer.y + _offsetVec.y + pinOffset.y - _spawnPosition.y) * axisMask.y;
			}
			if (axisMask.z > 0f)
			{
				z = _spawnPosition.z + (_linkedPlayer.z + _offsetVec.z + pinOffset.z - _spawnPosition.z) * axisMask.z;
			}
		}
	}
}
