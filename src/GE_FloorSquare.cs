/*
 * Turns a placeholder floor tile into its in-game form when the room links it. It hides the tile's
 * own mesh, spawns a randomly chosen and randomly rotated block as final geometry, and adds
 * two-digit room-number decals when a GE_RoomNumber child exists. It then builds or registers the
 * gameplay object that floorType asks for: goal circle, pressure plate, spike, telepad, pickup or
 * decal selector. Spawn-point tiles only add their position to the parent room's per-colour spawn
 * lists. Each frame, spike tiles ease their spike up or down to follow the inherited triggered
 * state, and the editor draws a gizmo per floor type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Kind of gameplay object a floor tile turns into. VOTrigger has a gizmo case but no case in
/// roomLink, so such a tile gets only its block.
/// </summary>
public enum ENUM_FLOORTYPE
{
    none = 0,
    spawnPoint,
    goalCircle,
    spikes,
    teleporter,
    pressurePlate,
    faceRandomizer,
    decalSelector,
	VOTrigger
}
public class GE_FloorSquare : GE_BaseLevelObject
{
    public ENUM_FLOORTYPE floorType;
    public FINAL_MESH_RULE finalMeshRule;
    /// <summary>
    /// Teleporter tiles in the same room whose linkTag values are equal get their telepads linked
    /// to each other in roomLink.
    /// </summary>
    public string linkTag = string.Empty;
    [HideInInspector]
    public CUBE_DRESS_TYPE cubeDressType;
    [HideInInspector]
    public GE_Spike spike;
    /// <summary>
    /// Starts true so that a spike tile that is not triggered plays no trap-down sound on its first
    /// frame.
    /// </summary>
    private bool _didSoundTrapDown = true;
    private bool _didSoundTrapUp;
    private bool _didPlayTriggerSound;
    [HideInInspector]
    public bool hasFinalGeometry;
    public override void roomLink()
    {
        base.roomLink();
        // Plain cube variants, used when finalMeshRule is forceCube.
        List<Transform> cubePool = new List<Transform>
        {
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_01,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_02,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_03
        };
        // Default pool. Variants 06, 08 and 10 are listed three times each, so each holds 3 of the
        // 15 entries against 1 of 15 for each other variant.
        List<Transform> blockPool = new List<Transform>
        {
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_01,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_02,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_03,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_04,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_05,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_06,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_06,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_06,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_07,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_08,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_08,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_08,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_10,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_10,
            DSAssets.LevelSolidPrefabs.levelBlock_1x1_10
        };
       
        // Copy of the cube pool; removing variant 02 leaves only 01 and 03 as candidates for a
        // room-number block.
        List<Transform> roomNumPool = new List<Transform>(cubePool);
        roomNumPool.Remove(DSAssets.LevelSolidPrefabs.levelBlock_1x1_02);
        // Default choice; the switch below replaces it for forceCube and roomNumCube.
        Transform blockPrefab = MGTools.getRandomElementFromList(blockPool, null);
        // A GE_RoomNumber child overrides the rule set in the inspector, so the number always sits
        // on a roomNumCube block.
        if (gameObject.GetComponentInChildren<GE_RoomNumber>())
        {
            finalMeshRule = FINAL_MESH_RULE.roomNumCube;
        }
        switch (finalMeshRule)
        {
            case FINAL_MESH_RULE.forceCube:
                blockPrefab = MGTools.getRandomElementFromList(cubePool, null);
                break;
            case FINAL_MESH_RULE.roomNumCube:
                blockPrefab = MGTools.getRandomElementFromList(roomNumPool, null);
                break;
        }
        MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
        if (meshRenderer != null)
        {
            // Blocks are built only for an enabled renderer. A tile whose renderer is already off
            // is marked as having geometry and gets no new block.
            if (meshRenderer.enabled)
            {
                meshRenderer.enabled = false;
                if (!hasFinalGeometry)
                {
                    bool skipGeometry = false;
                    if (!skipGeometry)
                    {
                        _finalGeo = createObj(blockPrefab);
                        _finalGeo.LPZ();
                        // The block is placed at the tile's local origin and lowered by half a
                        // unit.
                        _finalGeo.ly -= 0.5f;
                        hasFinalGeometry = true;
                        List<float> rotations = new List<float>
                        {
                            0f,
                            90f,
                            180f,
                            270f
                        };
                        // Yaw is one of four right angles, so the block stays aligned with the
                        // grid.
                        _finalGeo.transform.rotation = Quaternion.Euler(new Vector3(0f, MGTools.getRandomElementFromList(rotations, null), 0f));
                        // Records the block's resting local position in the inherited field.
                        this._finalGeoLocalPosition = _finalGeo.transform.localPosition;
                    }
                }
            }
            else
            {
                hasFinalGeometry = true;
            }
        }
        // Digits are attached only when a block exists to carry them.
        if (_finalGeo != null)
        {
            GE_RoomNumber roomNumber = gameObject.GetComponentInChildren<GE_RoomNumber>();
            if (roomNumber != null)
            {
                // Keeps only the number's tilt about x, then reparents it under the block so it
                // moves with it; scale is reset to one after reparenting.
                roomNumber.transform.rotation = Quaternion.Euler(new Vector3(roomNumber.transform.eulerAngles.x, 0f, 0f));
                roomNumber.transform.parent = _finalGeo.transform;
                roomNumber.transform.localScale = Vector3.one;
                // roomNum is shown one-based and capped at 99, because there are only two digit
                // slots. For roomNum 6 the display is 7: tens 0, ones 7, shown as "07". For
                // roomNum 150 the display becomes 99.
                int displayNum = GE_Engine.instance.roomNum + 1;
                if (displayNum > 99)
                {
                    displayNum = 99;
                }
                int tens = displayNum / 10;
                int ones = displayNum % 10;
                Transform tensPrefab = DSAssets.LevelSolidPrefabs.levelNumDecals[tens];
                Transform onesPrefab = DSAssets.LevelSolidPrefabs.levelNumDecals[ones];
                // Each digit sits at 0.4 scale, 0.175 left or right of the number's centre, and is
                // mirrored in x and z before the whole number is flipped 180° about x.
                MGBaseObject tensDigit = createObj(tensPrefab);
                tensDigit.transform.parent = roomNumber.transform;
                tensDigit.LPZ();
                tensDigit.LRI();
                tensDigit.s = 0.4f;
                tensDigit.x -= 0.175f;
                tensDigit.sx = -tensDigit.sx;
                tensDigit.sz = -tensDigit.sz;
                MGBaseObject onesDigit = createObj(onesPrefab);
                onesDigit.transform.parent = roomNumber.transform;
                onesDigit.LPZ();
                onesDigit.LRI();
                onesDigit.s = 0.4f;
                onesDigit.x += 0.175f;
                onesDigit.sx = -onesDigit.sx;
                onesDigit.sz = -onesDigit.sz;
                // The number object keeps references to both digit transforms.
                roomNumber.digitA = tensDigit.transform;
                roomNumber.digitB = onesDigit.transform;
                roomNumber.transform.Rotate(new Vector3(180f, 0f, 0f));
            }
        }
        // Every case except faceRandomizer needs a parent room and does nothing without one.
        switch (floorType)
        {
            case ENUM_FLOORTYPE.goalCircle:
                if (parentRoom != null)
                {
                    // Created through the room, moved to the tile's origin 0.45 down, then
                    // reparented to the block. Unity's parent setter keeps the world position, so
                    // the circle stays where it is and follows the block from then on.
                    GE_GoalCircle goalCircle = parentRoom.createObj<GE_GoalCircle>(DSAssets.LevelObjectPrefabs.goalCircle, default(Vector3?));
                    goalCircle.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    goalCircle.interactionColor = interactionColor;
                    goalCircle.clearMeshOnDestruct = true;
                    MGMeshUtil.setMeshColor(goalCircle.gameObject, colorRef, false, false);
                    goalCircle.transform.parent = base.transform;
                    goalCircle.LPZ();
                    goalCircle.ly = -0.45f;
                    goalCircle.transform.parent = _finalGeo.transform;
                }
                break;
            case ENUM_FLOORTYPE.pressurePlate:
                if (parentRoom != null)
                {
                    GE_PressurePlate pressurePlate = parentRoom.createObj<GE_PressurePlate>(DSAssets.LevelObjectPrefabs.pressurePlate, default(Vector3?));
                    pressurePlate.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    pressurePlate.interactionColor = interactionColor;
                    pressurePlate.clearMeshOnDestruct = true;
                    MGMeshUtil.setMeshColor(pressurePlate.gameObject, colorRef, false, false);
                    pressurePlate.transform.parent = base.transform;
                    pressurePlate.LPZ();
                    pressurePlate.ly = -0.45f;
                    pressurePlate.transform.parent = _finalGeo.transform;
                }
                break;
            case ENUM_FLOORTYPE.spawnPoint:
                if (parentRoom != null)
                {
                    // Only the four player colours register a spawn; any other colour adds
                    // nothing. The world position is stored, not the tile.
                    switch (interactionColor)
                    {
                        case INTERACTION_COLOR.red:
                            parentRoom.redSpawn.Add(base.transform.position);
                            break;
                        case INTERACTION_COLOR.blue:
                            parentRoom.blueSpawn.Add(base.transform.position);
                            break;
                        case INTERACTION_COLOR.yellow:
                            parentRoom.yellowSpawn.Add(base.transform.position);
                            break;
                        case INTERACTION_COLOR.green:
                            parentRoom.greenSpawn.Add(base.transform.position);
                            break;
                    }
                }
                break;
            case ENUM_FLOORTYPE.spikes:
                if (parentRoom != null)
                {
                    // The spike stays parented to the tile rather than the block and starts at
                    // local y -1; Update later eases it between -1.1 and -0.5.
                    spike = parentRoom.createObj<GE_Spike>(DSAssets.LevelObjectPrefabs.floorSpike, default(Vector3?));
                    spike.clearMeshOnDestruct = true;
                    MGMeshUtil.setMeshColor(spike.gameObject, colorRef, false, false);
                    spike.transform.parent = base.transform;
                    spike.LPZ();
                    spike.ly = -1f;
                    spike.interactionColor = interactionColor;
                    spike.parentRoom = parentRoom;
                    // The spike is linked only after its colour and room are set.
                    spike.roomLink();
                    spike.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                }
                break;
            case ENUM_FLOORTYPE.teleporter:
                if (parentRoom != null)
                {
                    // Created through this tile instead of the room and placed 0.95 below the tile
                    // in world space.
                    GE_Telepad telepad = createObj<GE_Telepad>(DSAssets.LevelObjectPrefabs.telePad, default(Vector3?));
                    telepad.transform.parent = base.transform;
                    telepad.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    telepad.transform.position = base.transform.position - new Vector3(0f, 0.95f, 0f);
                    telepad.interactionColor = interactionColor;
                    telepad.parentTile = this;
                    telepad.parentRoom = parentRoom;
                    telepad.roomLink();
                    // Pairs this telepad with telepads on other teleporter tiles that share the
                    // same tag. Whichever tile of a pair links first finds no telepad on its
                    // partner yet and records null. The second tile then sets both ends, so a pair
                    // is complete only after both tiles have linked.
                    foreach (GE_FloorSquare tile in parentRoom.floorTiles)
                    {
                        if (tile.floorType == ENUM_FLOORTYPE.teleporter && tile.linkTag == linkTag && tile != this)
                        {
                            // A further match after one that already gave a telepad logs a
                            // warning, and the later match overwrites the link.
                            if (telepad.linkedTelepad != null)
                            {
                                Debug.Log("### WARNING - multiple tiles linked to teleporter for tag: " + linkTag);
                            }
                            telepad.linkedTelepad = tile.GetComponentInChildren<GE_Telepad>();
                            if (tile.GetComponentInChildren<GE_Telepad>() != null)
                            {
                                tile.GetComponentInChildren<GE_Telepad>().linkedTelepad = telepad;
                            }
                        }
                    }
                    // Falls back to the tile when there is no block.
                    telepad.transform.parent = ((_finalGeo != null) ? _finalGeo.transform : base.transform);
                }
                break;
            case ENUM_FLOORTYPE.faceRandomizer:
                {
                    // Unlike the other cases, this one does not check parentRoom. The pickup
                    // starts 0.1 above the tile's origin and is then reparented to the block.
                    GE_SecretPickup secretPickup = createObj<GE_SecretPickup>(DSAssets.LevelObjectPrefabs.faceRandomizer, default(Vector3?));
                    secretPickup.LPZ();
                    secretPickup.ly = 0.1f;
                    secretPickup.parentRoom = parentRoom;
                    secretPickup.roomLink();
                    secretPickup.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    secretPickup.transform.parent = _finalGeo.transform;
                    break;
                }
            case ENUM_FLOORTYPE.decalSelector:
                if (parentRoom != null)
                {
                    // Same placement as the goal circle, but with no mesh recolouring.
                    GE_DecalSelector decalSelector = parentRoom.createObj<GE_DecalSelector>(DSAssets.LevelObjectPrefabs.decalSelector, default(Vector3?));
                    decalSelector.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    decalSelector.interactionColor = interactionColor;
                    decalSelector.clearMeshOnDestruct = true;
                    decalSelector.transform.parent = base.transform;
                    decalSelector.parentRoom = parentRoom;
                    decalSelector.LPZ();
                    decalSelector.ly = -0.45f;
                    decalSelector.transform.parent = _finalGeo.transform;
                }
                break;
        }
    }
    /// <summary>
    /// Looks up the tile offset by (inX, inY, inZ) from this one. If that tile has no geometry yet
    /// and has an enabled Renderer, this method spawns one random prefab from instancePool at this
    /// tile's local origin plus inOffset, marks both tiles as done and returns true. For example,
    /// inX = 1 checks the neighbour one unit along x.
    /// </summary>
    private bool consolodateWithNeighbor(float inX, float inY, float inZ, List<Transform> instancePool, Vector3 inOffset, List<float> inRotations)
    {
        GE_FloorSquare neighbor = parentRoom.getWorldBlockAt(x + inX, y + inY, z + inZ);
        if (neighbor != null && !neighbor.hasFinalGeometry && neighbor.GetComponent<Renderer>() != null && neighbor.GetComponent<Renderer>().enabled)
        {
            Transform prefab = MGTools.getRandomElementFromList(instancePool, null);
            MGBaseObject block = createObj(prefab);
            block.LPZ();
            block.transform.localPosition += inOffset;
            hasFinalGeometry = true;
            neighbor.hasFinalGeometry = true;
            return true;
        }
        return false;
    }
    public override void triggerObj()
    {
        base.triggerObj();
    }
    public override void Update()
    {
        base.Update();
        // Latches while the tile is triggered and clears when it is not.
        if (_isTriggered)
        {
            if (!_didPlayTriggerSound)
            {
                _didPlayTriggerSound = true;
            }
        }
        else
        {
            _didPlayTriggerSound = false;
        }
        switch (floorType)
        {
            case ENUM_FLOORTYPE.spikes:
                // Triggered spikes rise. The up-sound plays once per rise at a random pitch of
                // 0.94 to 1.06, and clearing the down flag lets the next fall sound again.
                if (_isTriggered)
                {
                    _didSoundTrapDown = false;
                    if (!_didSoundTrapUp)
                    {
                        _didSoundTrapUp = true;
                        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.trapUp, -1, 0.94f + UnityEngine.Random.value * 0.12f);
                    }
                    if (spike != null)
                    {
                        // Eases toward -0.5 by a fraction of the gap each frame. From -1.1 with a
                        // factor of 0.2, the spike moves 0.12 to -0.98.
                        spike.ly += (-0.5f - spike.ly) * MGTime.delta50;
                        spike.spikesActive = true;
                    }
                }
                else
                {
                    // Mirror of the rise: the down-sound plays once per fall, and the spike eases
                    // back to -1.1 with spikesActive cleared.
                    _didSoundTrapUp = false;
                    if (!_didSoundTrapDown)
                    {
                        _didSoundTrapDown = true;
                        MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.trapDown, -1, 0.94f + UnityEngine.Random.value * 0.12f);
                    }
                    if (spike != null)
                    {
                        spike.ly += (-1.1f - spike.ly) * MGTime.delta50;
                        spike.spikesActive = false;
                    }
                }
                break;
        }
    }
    private void OnDrawGizmos()
    {
        setGizmoColor(INTERACTION_COLOR.none);
        switch (floorType)
        {
            case ENUM_FLOORTYPE.goalCircle:
                // Two decagons of radius 0.3 and 0.2, each made of ten 36° segments, drawn 0.45
                // below the tile.
                for (int i = 0; i < 10; i++)
                {
                    float angle = MathLib.degreesToRadians((i > 0) ? (36f * i) : 0f);
                    Gizmos.DrawLine(base.transform.position + MathLib.radiansToXZVector3(angle, 0.3f) - new Vector3(0f, 0.45f, 0f), base.transform.position + MathLib.radiansToXZVector3(angle + MathLib.degreesToRadians(36f), 0.3f) - new Vector3(0f, 0.45f, 0f));
                    Gizmos.DrawLine(base.transform.position + MathLib.radiansToXZVector3(angle, 0.2f) - new Vector3(0f, 0.45f, 0f), base.transform.position + MathLib.radiansToXZVector3(angle + MathLib.degreesToRadians(36f), 0.2f) - new Vector3(0f, 0.45f, 0f));
                }
                break;
            case ENUM_FLOORTYPE.spawnPoint:
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, -0.1f, 0f), new Vector3(0.8f, 0.8f, 0.8f));
                break;
            case ENUM_FLOORTYPE.spikes:
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, -0.5f, 0f), new Vector3(0.2f, 0.2f, 0.2f));
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, -0.4f, 0f), new Vector3(0.12f, 0.12f, 0.12f));
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, -0.3f, 0f), new Vector3(0.06f, 0.06f, 0.06f));
                break;
            case ENUM_FLOORTYPE.teleporter:
                {
                    float depth = -0.5f;
                    Gizmos.DrawCube(base.transform.position + new Vector3(0f, depth, -0.4f), new Vector3(0.8f, 0.025f, 0.025f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(0f, depth, 0.4f), new Vector3(0.8f, 0.025f, 0.025f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(-0.4f, depth, 0f), new Vector3(0.025f, 0.025f, 0.8f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(0.4f, depth, 0f), new Vector3(0.025f, 0.025f, 0.8f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(0f, depth, -0.2f), new Vector3(0.4f, 0.025f, 0.025f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(0f, depth, 0.2f), new Vector3(0.4f, 0.025f, 0.025f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(-0.2f, depth, 0f), new Vector3(0.025f, 0.025f, 0.4f));
                    Gizmos.DrawCube(base.transform.position + new Vector3(0.2f, depth, 0f), new Vector3(0.025f, 0.025f, 0.4f));
                    break;
                }
            case ENUM_FLOORTYPE.pressurePlate:
                // Blends the current gizmo colour halfway toward white.
                Gizmos.color += (Color.white - Gizmos.color) * 0.5f;
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, -0.5f, 0f), new Vector3(0.5f, 0.1f, 0.5f));
                break;
            case ENUM_FLOORTYPE.faceRandomizer:
                Gizmos.color = Color.white;
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, 0.25f, 0f), new Vector3(0.1f, 0.5f, 0.1f));
                break;
            case ENUM_FLOORTYPE.decalSelector:
                Gizmos.color = Color.red;
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, 0.25f, 0f), new Vector3(0.1f, 0.5f, 0.1f));
                Gizmos.color = Color.white;
                Gizmos.DrawCube(base.transform.position + new Vector3(0f, 0.55f, 0f), new Vector3(0.1f, 0.5f, 0.1f));
                break;
		case ENUM_FLOORTYPE.VOTrigger:
				Gizmos.color = Color.cyan;
				Gizmos.DrawCube(base.transform.position + new Vector3(0f, 0.0f, 0f), new Vector3(0.8f, 0.8f, 0.8f));
				break;
        }
    }
}
