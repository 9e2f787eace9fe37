/*
 * Builds the gameplay references of DSAssets as empty GameObjects under a given holder and groups
 * them into link classes whose static accessors read through instance. buildGameplayAssets fills
 * every link class in one pass, so those fields stay null until that call has run. buildPrefab is
 * the common step: it parents a new object and attaches the requested component, and buildTrigger,
 * buildBlock, buildBeamer and buildPlayer add colliders, child objects and component fields on
 * top. Materials and decal textures are created fresh rather than parented.
 */
using System.Collections.Generic;
using UnityEngine;

// the gameplay half of the scene-held assets: robots, level objects, level blocks, fx, materials, scenery and bot decals
// (blank placeholders carrying the components and child references their callers read)
public partial class DSAssets
{
	public class PlayerPrefabLinks
	{
		public Transform playerRed, playerBlue, playerYellow, playerGreen;
	}
	public PlayerPrefabLinks playerPrefabs;
	/// <summary>
	/// Needs instance to be set; every static accessor here reads through it.
	/// </summary>
	public static PlayerPrefabLinks PlayerPrefabs { get { return instance.playerPrefabs; } }

	public class LevelObjectPrefabLinks
	{
		/// <summary>
		/// Goal circle, pressure plate, floor spike, tele pad, face randomizer and decal selector
		/// carry box triggers from buildTrigger; the three beamers come from buildBeamer; of the
		/// rest, all but tripWireEmitterModel are bare MGBaseObject objects.
		/// </summary>
		public Transform goalCircle, pressurePlate, floorSpike, floorSpikeModel, telePad, faceRandomizer, decalSelector;
		public Transform horizontalBeamer, verticalBeamer, hatBeamer, trapDoor, tripWireEmitterModel, holoCube, movingTileModel;
		public Transform pushBlock, pushBlock2Way, shield1X, shield2X, shield4X;
	}
	public LevelObjectPrefabLinks levelObjectPrefabs;
	public static LevelObjectPrefabLinks LevelObjectPrefabs { get { return instance.levelObjectPrefabs; } }

	public class LevelSolidPrefabLinks
	{
		public Transform levelBlock_1x1_01, levelBlock_1x1_02, levelBlock_1x1_03, levelBlock_1x1_04, levelBlock_1x1_05;
		public Transform levelBlock_1x1_06, levelBlock_1x1_07, levelBlock_1x1_08, levelBlock_1x1_10;
		/// <summary>
		/// Ten slots, filled in order as levelNumDecal_0 to levelNumDecal_9.
		/// </summary>
		public Transform[] levelNumDecals = new Transform[10];
	}
	public LevelSolidPrefabLinks levelSolidPrefabs;
	public static LevelSolidPrefabLinks LevelSolidPrefabs { get { return instance.levelSolidPrefabs; } }

	public class FXPrefabLinks
	{
		public Transform pushBlockFX, playerGibsExploder, winBeam, teleFX;
	}
	public FXPrefabLinks fxPrefabs;
	public static FXPrefabLinks FXPrefabs { get { return instance.fxPrefabs; } }

	public class MaterialLinks
	{
		public Material particleBeamMaterial, particleBeamMaterialTrip, flareRed, flareBlue, flareYellow, flareGreen;
	}
	public MaterialLinks materials;
	public static MaterialLinks Materials { get { return instance.materials; } }

	public class SceneryPrefabLinks
	{
		public Transform worldFloor, outerWallA, outerWallB, outerWallC, outerWallD, outerWallE, outerWallF;
		public Transform cableRail_0, cableRail_1, cableRail_2, cableRail_3, cableRail_4, cableRail_5;
	}
	public SceneryPrefabLinks sceneryPrefabs;

	// the face decals a bot can wear, per colour; index -1 (or past the end) is no decal
	public class BotDecalLinks
	{
		/// <summary>
		/// Each colour gets its own array of the same four named textures from newDecals.
		/// </summary>
		public Texture[] red, blue, yellow, green;

		private Texture[] decals(INTERACTION_COLOR inColor)
		{
			switch (inColor) {
			case INTERACTION_COLOR.red: return red;
			case INTERACTION_COLOR.blue: return blue;
			case INTERACTION_COLOR.yellow: return yellow;
			case INTERACTION_COLOR.green: return green;
			}
			// Any other colour, such as none, gets a fresh empty array, so Count returns 0 and
			// GetDecal returns null.
			return new Texture[0];
		}

		public int Count(int userId, INTERACTION_COLOR inColor)
		{
			return decals(inColor).Length;
		}

		public Texture GetDecal(int index, INTERACTION_COLOR inColor)
		{
			Texture[] list = decals(inColor);
			// With the four decals built here, index 3 gives decal_30, and index 4 or -1 gives
			// null.
			return (index >= 0 && index < list.Length) ? list[index] : null;
		}
	}
	public BotDecalLinks botDecalsLink;

	partial void buildGameplayAssets(Transform prefabHolder)
	{
		playerPrefabs = new PlayerPrefabLinks();
		// One robot per colour; buildPlayer puts each body on the layer named after its prefab,
		// for example playerRed.
		playerPrefabs.playerRed = buildPlayer<GE_RedPlayer>("playerRed", prefabHolder);
		playerPrefabs.playerBlue = buildPlayer<GE_BluePlayer>("playerBlue", prefabHolder);
		playerPrefabs.playerYellow = buildPlayer<GE_YellowPlayer>("playerYellow", prefabHolder);
		playerPrefabs.playerGreen = buildPlayer<GE_GreenPlayer>("playerGreen", prefabHolder);

		// lo is only a short alias for the field being filled.
		LevelObjectPrefabLinks lo = levelObjectPrefabs = new LevelObjectPrefabLinks();
		// The goal circle's two glow objects are its children, so they move with it.
		GE_GoalCircle circle = buildTrigger<GE_GoalCircle>("goalCircle", prefabHolder);
		circle.outerGlow = buildPrefab<MGBaseObject>("outerGlow", circle.transform);
		circle.innerGlow = buildPrefab<MGBaseObject>("innerGlow", circle.transform);
		lo.goalCircle = circle.transform;
		lo.pressurePlate = buildTrigger<GE_PressurePlate>("pressurePlate", prefabHolder).transform;
		lo.floorSpike = buildTrigger<GE_Spike>("floorSpike", prefabHolder).transform;
		lo.floorSpikeModel = buildPrefab<MGBaseObject>("floorSpikeModel", prefabHolder).transform;
		lo.telePad = buildTrigger<GE_Telepad>("telePad", prefabHolder).transform;
		GE_SecretPickup pickup = buildTrigger<GE_SecretPickup>("faceRandomizer", prefabHolder);
		pickup.dispenserModel = buildPrefab<MGBaseObject>("dispenserModel", pickup.transform);
		pickup.hoverObj = buildPrefab<MGBaseObject>("hoverObj", pickup.transform);
		// the pickup floats 0.1 above its floor square's centre: its trigger reaches down to the hovering robot
		pickup.GetComponent<BoxCollider>().center = Vector3.zero;
		// With its box centred, the pickup's trigger spans y -0.5 to 0.7 for a floor square at y
		// 0.
		lo.faceRandomizer = pickup.transform;
		GE_DecalSelector selector = buildTrigger<GE_DecalSelector>("decalSelector", prefabHolder);
		selector.previewPlaneMR = buildPrefab<MeshRenderer>("previewPlane", selector.transform);
		// Shader.Find looks the shader up by name; each call here makes a new material.
		selector.previewPlaneMR.sharedMaterial = newMaterial("decalPreview", "Unlit/Transparent");
		lo.decalSelector = selector.transform;
		// The three beamers share one child layout from buildBeamer.
		lo.horizontalBeamer = buildBeamer("horizontalBeamer", prefabHolder);
		lo.verticalBeamer = buildBeamer("verticalBeamer", prefabHolder);
		lo.hatBeamer = buildBeamer("hatBeamer", prefabHolder);
		lo.trapDoor = buildPrefab<MGBaseObject>("trapDoor", prefabHolder).transform;
		GE_TripWireModel tripModel = buildPrefab<GE_TripWireModel>("tripWireEmitterModel", prefabHolder);
		// buildPrefab<Transform> returns the Transform the new object already has, giving a bare
		// child; the flare parent then holds the hit flare.
		tripModel.hitFlareParent = buildPrefab<Transform>("hitFlareParent", tripModel.transform).gameObject;
		tripModel.hitFlare = buildPrefab<MGBaseObject>("hitFlare", tripModel.hitFlareParent.transform);
		lo.tripWireEmitterModel = tripModel.transform;
		lo.holoCube = buildPrefab<MGBaseObject>("holoCube", prefabHolder).transform;
		// the sides face outwards: the four walls, the top (forward up) and the bottom
		foreach (Vector3 side in new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 270f, 0f), new Vector3(-90f, 0f, 0f), new Vector3(90f, 0f, 0f) }) {
			buildPrefab<MGBaseObject>("side", lo.holoCube).transform.localRotation = Quaternion.Euler(side);
		}
		lo.movingTileModel = buildPrefab<MGBaseObject>("movingTileModel", prefabHolder).transform;
		lo.pushBlock = buildPrefab<MGBaseObject>("pushBlock", prefabHolder).transform;
		lo.pushBlock2Way = buildPrefab<MGBaseObject>("pushBlock2Way", prefabHolder).transform;
		lo.shield1X = buildPrefab<MGBaseObject>("shield1X", prefabHolder).transform;
		lo.shield2X = buildPrefab<MGBaseObject>("shield2X", prefabHolder).transform;
		lo.shield4X = buildPrefab<MGBaseObject>("shield4X", prefabHolder).transform;

		// a level block's pivot is its top face (the floor square sets it 0.5 below itself): robots stand on its collider
		LevelSolidPrefabLinks ls = levelSolidPrefabs = new LevelSolidPrefabLinks();
		// Each block is a BoxCollider object: centre -0.5 and size 1 give a cube from y -1 to 0 in
		// local space, so its top is at the pivot; set 0.5 below a floor square at y 0, the top
		// lands at y -0.5.
		ls.levelBlock_1x1_01 = buildBlock("levelBlock_1x1_01", prefabHolder);
		ls.levelBlock_1x1_02 = buildBlock("levelBlock_1x1_02", prefabHolder);
		ls.levelBlock_1x1_03 = buildBlock("levelBlock_1x1_03", prefabHolder);
		ls.levelBlock_1x1_04 = buildBlock("levelBlock_1x1_04", prefabHolder);
		ls.levelBlock_1x1_05 = buildBlock("levelBlock_1x1_05", prefabHolder);
		ls.levelBlock_1x1_06 = buildBlock("levelBlock_1x1_06", prefabHolder);
		ls.levelBlock_1x1_07 = buildBlock("levelBlock_1x1_07", prefabHolder);
		ls.levelBlock_1x1_08 = buildBlock("levelBlock_1x1_08", prefabHolder);
		ls.levelBlock_1x1_10 = buildBlock("levelBlock_1x1_10", prefabHolder);
		for (int i = 0; i < ls.levelNumDecals.Length; i++) {
			ls.levelNumDecals[i] = buildPrefab<MGBaseObject>("levelNumDecal_" + i, prefabHolder).transform;
		}

		fxPrefabs = new FXPrefabLinks();
		// The effect prefabs carry their effect component on the root, except winBeam, which is a
		// bare MGBaseObject.
		fxPrefabs.pushBlockFX = buildPrefab<GE_PushBlockRespawnFX>("pushBlockFX", prefabHolder).transform;
		fxPrefabs.playerGibsExploder = buildPrefab<GE_PlayerGibsExploder>("playerGibsExploder", prefabHolder).transform;
		fxPrefabs.winBeam = buildPrefab<MGBaseObject>("winBeam", prefabHolder).transform;
		fxPrefabs.teleFX = buildPrefab<GE_TeleporterFX>("teleFX", prefabHolder).transform;

		materials = new MaterialLinks();
		// All six are additive particle materials; only their names differ.
		materials.particleBeamMaterial = newMaterial("particleBeamMaterial", "Particles/Additive");
		materials.particleBeamMaterialTrip = newMaterial("particleBeamMaterialTrip", "Particles/Additive");
		materials.flareRed = newMaterial("flareRed", "Particles/Additive");
		materials.flareBlue = newMaterial("flareBlue", "Particles/Additive");
		materials.flareYellow = newMaterial("flareYellow", "Particles/Additive");
		materials.flareGreen = newMaterial("flareGreen", "Particles/Additive");

		SceneryPrefabLinks sc = sceneryPrefabs = new SceneryPrefabLinks();
		// Scenery objects are bare MGBaseObject children with no colliders.
		sc.worldFloor = buildPrefab<MGBaseObject>("worldFloor", prefabHolder).transform;
		sc.outerWallA = buildPrefab<MGBaseObject>("outerWallA", prefabHolder).transform;
		sc.outerWallB = buildPrefab<MGBaseObject>("outerWallB", prefabHolder).transform;
		sc.outerWallC = buildPrefab<MGBaseObject>("outerWallC", prefabHolder).transform;
		sc.outerWallD = buildPrefab<MGBaseObject>("outerWallD", prefabHolder).transform;
		sc.outerWallE = buildPrefab<MGBaseObject>("outerWallE", prefabHolder).transform;
		sc.outerWallF = buildPrefab<MGBaseObject>("outerWallF", prefabHolder).transform;
		sc.cableRail_0 = buildPrefab<MGBaseObject>("cableRail_0", prefabHolder).transform;
		sc.cableRail_1 = buildPrefab<MGBaseObject>("cableRail_1", prefabHolder).transform;
		sc.cableRail_2 = buildPrefab<MGBaseObject>("cableRail_2", prefabHolder).transform;
		sc.cableRail_3 = buildPrefab<MGBaseObject>("cableRail_3", prefabHolder).transform;
		sc.cableRail_4 = buildPrefab<MGBaseObject>("cableRail_4", prefabHolder).transform;
		sc.cableRail_5 = buildPrefab<MGBaseObject>("cableRail_5", prefabHolder).transform;

		// the last decal is the secret one (GE_SecretPickup hands out Count - 1, the decal select room asks for decal_30)
		string[] decalNames = new string[] { "decal_0", "decal_1", "decal_2", "decal_30" };
		botDecalsLink = new BotDecalLinks();
		// Each colour calls newDecals separately, so the four arrays hold distinct textures with
		// equal names.
		botDecalsLink.red = newDecals(decalNames);
		botDecalsLink.blue = newDecals(decalNames);
		botDecalsLink.yellow = newDecals(decalNames);
		botDecalsLink.green = newDecals(decalNames);
	}

	// a child of the holder (or of a prefab); components are added after parenting so nothing in an inactive holder wakes
	private static T buildPrefab<T>(string inName, Transform parent) where T : Component
	{
		GameObject GO = new GameObject(inName);
		GO.transform.SetParent(parent, false);
		// A new GameObject already has a Transform, so asking for Transform returns that one; any
		// other type, such as BoxCollider or MeshRenderer, is added.
		T found = GO.GetComponent<T>();
		return found != null ? found : GO.AddComponent<T>();
	}

	// a ground level object (goal circle, plate, pad ...) sits 0.45 below its floor square's centre: its trigger reaches up through the hovering robot
	private static T buildTrigger<T>(string inName, Transform parent) where T : GE_BaseLevelObject
	{
		T obj = buildPrefab<T>(inName, parent);
		BoxCollider bc = obj.gameObject.AddComponent<BoxCollider>();
		bc.isTrigger = true;
		// Centre 0.6 and height 1.2 put the box from 0 to 1.2 above the pivot: at 0.45 below a
		// square at y 0 it spans y -0.45 to 0.75 and encloses a robot hovering at about -0.35; the
		// 0.9 footprint stays 0.05 inside each square edge.
		bc.center = new Vector3(0f, 0.6f, 0f);
		bc.size = new Vector3(0.9f, 1.2f, 0.9f);
		return obj;
	}

	private static Transform buildBlock(string inName, Transform parent)
	{
		BoxCollider bc = buildPrefab<BoxCollider>(inName, parent);
		bc.center = new Vector3(0f, -0.5f, 0f);
		bc.size = Vector3.one;
		return bc.transform;
	}

	private static Transform buildBeamer(string inName, Transform parent)
	{
		GE_BeamerModel beamer = buildPrefab<GE_BeamerModel>(inName, parent);
		beamer.frontFlareParent = buildPrefab<Transform>("frontFlareParent", beamer.transform).gameObject;
		// The hit flare hangs two levels down, under hitFlareParent under hitFlareLoc; the front
		// flare sits under frontFlareParent.
		beamer.frontFlare = buildPrefab<MGBaseObject>("frontFlare", beamer.frontFlareParent.transform);
		beamer.hitFlareLoc = buildPrefab<Transform>("hitFlareLoc", beamer.transform).gameObject;
		beamer.hitFlareParent = buildPrefab<Transform>("hitFlareParent", beamer.hitFlareLoc.transform).gameObject;
		beamer.hitFlare = buildPrefab<MGBaseObject>("hitFlare", beamer.hitFlareParent.transform);
		beamer.rayExit = buildPrefab<Transform>("rayExit", beamer.transform).gameObject;
		// rayExit sits half a unit along the beamer's local z.
		beamer.rayExit.transform.localPosition = new Vector3(0f, 0f, 0.5f);
		return beamer.transform;
	}

	// a robot: its body collider sits on its colour's layer (its own ground ray ignores it, the others' rays and the lasers hit it),
	// the Rigidbody on the root (GE_PlayerBase.init puts the root on "player"); mass and body let the hover force hold it just above the floor
	private Transform buildPlayer<T>(string inName, Transform parent) where T : GE_PlayerBase
	{
		T player = buildPrefab<T>(inName, parent);
		BoxCollider body = buildPrefab<BoxCollider>("body", player.transform);
		// The layer is looked up by the prefab name, for example playerRed.
		body.gameObject.layer = LayerMask.NameToLayer(inName);
		body.center = new Vector3(0f, 0.1f, 0f);
		// The body box spans y -0.1 to 0.3 around the root and is 0.7 wide, inside one grid
		// square.
		body.size = new Vector3(0.7f, 0.4f, 0.7f);
		player.rb = player.gameObject.AddComponent<Rigidbody>();
		player.rb.mass = 0.25f;
		MeshRenderer model = buildPrefab<MeshRenderer>("playerModel", player.transform);
		// Each robot gets a separate material made from botShader rather than a shared one.
		model.sharedMaterial = new Material(botShader);
		player.playerModel = model.gameObject;
		player.eyes = new List<GE_PlayerEye>();
		// Two eyes, each with a top and a bottom lid, go under the model, not the root.
		for (int i = 0; i < 2; i++) {
			GE_PlayerEye eye = buildPrefab<GE_PlayerEye>("eye", model.transform);
			eye.topLid = buildPrefab<Transform>("topLid", eye.transform).gameObject;
			eye.bottomLid = buildPrefab<Transform>("bottomLid", eye.transform).gameObject;
			player.eyes.Add(eye);
		}
		player.activationLight = buildPrefab<Transform>("activationLight", player.transform).gameObject;
		// lightTransform is the Transform of a child carrying a Light component.
		player.lightTransform = buildPrefab<Light>("light", player.transform).transform;
		return player.transform;
	}

	private static Material newMaterial(string inName, string shaderName)
	{
		Material mat = new Material(Shader.Find(shaderName));
		mat.name = inName;
		return mat;
	}

	private static Texture[] newDecals(string[] names)
	{
		Texture[] decals = new Texture[names.Length];
		for (int i = 0; i < names.Length; i++) {
			// Each decal is a 1x1 texture carrying the name given in the list.
			decals[i] = new Texture2D(1, 1);
			decals[i].name = names[i];
		}
		return decals;
	}
}
