using System.Collections.Generic;
using UnityEngine;
using UnitySheetsDataTypes;

// The room prefabs are engine scenes: each level's prefab name gets this one small placeholder room instead, built from the
// game's own components as a room prefab holds them. The room sits at the world origin; its floor squares are at y 0 on a
// 5x5 grid (x and z from -2 to 2), their blocks' top (the floor surface) at y -0.5; robots hover just above it (at about y -0.35).
// Seen from above (x to the right, z away from the camera):
//
//   z  2   Y . . . G        R/B/Y/G  spawn point of red/blue/yellow/green (floor square)
//   z  1   y . . . g        r/b/y/g  goal circle of that colour (floor square; the circle itself at y -0.45)
//   z  0   . . X . .   M    X        spike (GE_Spike, always active, kills every colour)
//   z -1   r P . . b        P        red pressure plate (floor square; the plate at y -0.45)
//   z -2   R . . . B        M        red mover (GE_TriggeredMover at x 3, z 0): rises from y -1 to y 0 while red is triggered
//                                    between x 0 and 2 at z -2 and -1: a red ray barrier (GE_RayNode at x 1): while red is
//                                    triggered, a wall that red passes and that kills any other colour touching it
//        x -2 . 0 . 2
//
// Two-player playlists (twoP, twoP_show, 2pExperiments) have only red and blue (Y, y, G, g are plain floor); the others all four.
public static class PlaceholderRooms
{
	/// <summary>
	/// Rows run from z 2 down to z -2 and columns from x -2 to 2, because position = (col - 2, 0, 2
	/// - row). For example, 'P' at row 3, column 1 lands at x -1, z -1.
	/// </summary>
	static readonly string[] layout = { "Y...G", "y...g", "..X..", "rP..b", "R...B" };
	// the music the screens set by name, loaded untyped from the project's Resources/music folder: blank clips here
	static readonly string[] music = { "DS_HighIntensity_Menu", "ds_1600712_MixOfBoth", "ds_CreditsGood", "ds_CreditsBad" };

	public static void Register()
	{
		GameObject holder = new GameObject("PlaceholderRooms");
		// Every room is parented under this object, which stays inactive, so no room's components
		// wake in place.
		holder.SetActive(false);
		HashSet<string> built = new HashSet<string>();
		foreach (Level level in UnitySheetsData.Level.ToArray())
		{
			// Levels that share a prefab name also share one room. It is built from the first such
			// level, and that level's playlist alone decides two or four players.
			if (built.Add(level.prefabName))
			{
				Resources.Register(level.prefabName, buildRoom(level, holder.transform));
			}
		}
		foreach (string track in music)
		{
			Resources.Register("music/" + track, Resources.Load<AudioClip>("music/" + track));
		}
	}

	static GameObject buildRoom(Level level, Transform holder)
	{
		// The "twoP" prefix covers both twoP and twoP_show; 2pExperiments needs its own test.
		bool fourPlayers = !level.playlist.StartsWith("twoP") && level.playlist != "2pExperiments";
		GameObject room = child(level.prefabName, holder, Vector3.zero, 0);
		GE_DeathRoom deathRoom = room.AddComponent<GE_DeathRoom>();
		deathRoom.camY = 10f;
		deathRoom.camZ = -6f;

		for (int row = 0; row < layout.Length; row++)
		{
			for (int col = 0; col < layout[row].Length; col++)
			{
				Vector3 position = new Vector3(col - 2, 0f, 2 - row);
				char c = layout[row][col];
				// Two-player rooms turn the yellow and green marks into plain floor, so every cell
				// still gets a floor square.
				if (!fourPlayers && "YyGg".IndexOf(c) >= 0)
				{
					c = '.';
				}
				switch (c)
				{
				case 'X':
					GameObject spikeGO = child("spike", room.transform, position, LayerMask.NameToLayer("solid"));
					block(spikeGO);
					spikeGO.AddComponent<GE_Spike>().spikesActive = true;
					break;
				case 'P': floorSquare("redPlate", room.transform, position, ENUM_FLOORTYPE.pressurePlate, INTERACTION_COLOR.red); break;
				case 'R': floorSquare("redSpawn", room.transform, position, ENUM_FLOORTYPE.spawnPoint, INTERACTION_COLOR.red); break;
				case 'B': floorSquare("blueSpawn", room.transform, position, ENUM_FLOORTYPE.spawnPoint, INTERACTION_COLOR.blue); break;
				case 'Y': floorSquare("yellowSpawn", room.transform, position, ENUM_FLOORTYPE.spawnPoint, INTERACTION_COLOR.yellow); break;
				case 'G': floorSquare("greenSpawn", room.transform, position, ENUM_FLOORTYPE.spawnPoint, INTERACTION_COLOR.green); break;
				case 'r': floorSquare("redGoal", room.transform, position, ENUM_FLOORTYPE.goalCircle, INTERACTION_COLOR.red); break;
				case 'b': floorSquare("blueGoal", room.transform, position, ENUM_FLOORTYPE.goalCircle, INTERACTION_COLOR.blue); break;
				case 'y': floorSquare("yellowGoal", room.transform, position, ENUM_FLOORTYPE.goalCircle, INTERACTION_COLOR.yellow); break;
				case 'g': floorSquare("greenGoal", room.transform, position, ENUM_FLOORTYPE.goalCircle, INTERACTION_COLOR.green); break;
				default: floorSquare("floor", room.transform, position, ENUM_FLOORTYPE.none, INTERACTION_COLOR.none); break;
				}
			}
		}

		// The mover's local activated position is one unit above its start. Once red is triggered,
		// its block top rises from y -1.5 to -0.5, level with the floor, at x 3 beside row z 0.
		GameObject moverGO = child("redMover", room.transform, new Vector3(3f, -1f, 0f), LayerMask.NameToLayer("solid"));
		block(moverGO);
		GE_TriggeredMover mover = moverGO.AddComponent<GE_TriggeredMover>();
		mover.interactionColor = INTERACTION_COLOR.red;
		mover.useLocal = true;
		mover.activatedPosition = new Vector3(3f, 0f, 0f);

		GameObject rayGO = child("redRayNode", room.transform, new Vector3(1f, 0f, -1.5f), LayerMask.NameToLayer("solid"));
		GameObject rayCollider = child("rayCollider", rayGO.transform, Vector3.zero, LayerMask.NameToLayer("redOnly"));
		// This scales the default unit box to 0.1 thick in x, 1 high and 2 deep in z. From the
		// node at z -1.5 it spans z -2.5 to -0.5, covering both rows at x 1.
		rayCollider.transform.localScale = new Vector3(0.1f, 1f, 2f);
		rayCollider.AddComponent<BoxCollider>();
		// A kinematic Rigidbody gathers the child collider under the node without physics moving
		// the node.
		rayGO.AddComponent<Rigidbody>().isKinematic = true;
		GE_RayNode rayNode = rayGO.AddComponent<GE_RayNode>();
		rayNode.interactionColor = INTERACTION_COLOR.red;
		rayNode.triggerTag = "redRay";
		rayNode.rayCollider = rayCollider;
		rayNode.glowWall = child("glowWall", rayGO.transform, Vector3.zero, 0);
		return room;
	}

	// components go on after parenting, so nothing under the inactive holder wakes
	static GameObject child(string name, Transform parent, Vector3 localPosition, int layer)
	{
		GameObject GO = new GameObject(name);
		GO.transform.SetParent(parent, false);
		GO.transform.localPosition = localPosition;
		GO.layer = layer;
		return GO;
	}

	// a solid cube under the floor surface, like the floor squares' blocks
	static void block(GameObject GO)
	{
		BoxCollider bc = GO.AddComponent<BoxCollider>();
		// The centre is 1 below the object and the size is one unit, so the cube spans y -1.5 to
		// -0.5. For an object at y 0, its top is the floor surface at -0.5.
		bc.center = new Vector3(0f, -1f, 0f);
		bc.size = Vector3.one;
	}

	// the square's renderer stands for the block its roomLink builds under it
	static void floorSquare(string name, Transform room, Vector3 position, ENUM_FLOORTYPE floorType, INTERACTION_COLOR color)
	{
		GameObject GO = child(name, room, position, LayerMask.NameToLayer("solid"));
		GO.AddComponent<MeshRenderer>();
		GE_FloorSquare square = GO.AddComponent<GE_FloorSquare>();
		square.floorType = floorType;
		square.interactionColor = color;
	}
}
