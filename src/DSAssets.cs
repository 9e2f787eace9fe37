/*
 * Awake sets the static instance, creates two font assets named BlenderHeavy and BlenderMedium,
 * looks up the bot shader and builds the UI prefab objects under an inactive holder child. It then
 * calls buildGameplayAssets with that holder and only after that sets isInitialised. The sizes,
 * timings and curves are plain statics usable without an instance, while FontLink and the dynamic
 * material store need Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

// the scene-held assets: fonts, sizes, curves and the UI prefabs (blank placeholders built in code)
public partial class DSAssets : MonoBehaviour
{
	/// <summary>
	/// Set last in Awake, so a true value means the holder, the UI prefabs and the
	/// buildGameplayAssets call are all done.
	/// </summary>
	public static bool isInitialised;
	public static DSAssets instance;

	public static float FS_H0 = 60f;
	public static float FS_H05 = 50f;
	public static float FS_H2 = 40f;
	public static float FS_H3 = 32f;
	public static float FS_H4 = 26f;
	public static float FS_H5 = 22f;
	public static float FS_H6 = 18f;
	public static float FS_B1 = 16f;
	public static float FS_B2 = 12f;
	public static float FS_G4 = 26f;

	public class FontLinks
	{
		public TMP_FontAsset BlenderHeavy;
		public TMP_FontAsset BlenderMedium;
	}
	public FontLinks fontLink;
	/// <summary>
	/// Goes through instance, so a call before Awake ends in a NullReferenceException.
	/// </summary>
	public static FontLinks FontLink { get { return instance.fontLink; } }

	public static class DSAnimationValues
	{
		public static float G_EaseDuration_A = 0.25f;
		public static float G_EaseDuration_B = 0.5f;
		public static float G_EaseDuration_C = 0.75f;
		public static float G_HorizontalOffset_B = 100f;
		public static float G_HorizontalOffset_C = 200f;
		public static float C_WhiteBarDelay = 0.25f;
		public static float GP_SkullAnimationDuration = 0.5f;
		public static float GP_SkullWaitDuration = 1f;
		public static float LR_InitialDelay = 0.5f;
		public static float LR_HeadingDuration = 0.5f;
		public static float LR_HeadingOffset = 100f;
		public static float LR_DeathDelay = 0.25f;
		public static float LR_ReportDelay = 0.25f;
		public static float LR_StripeDistance = 300f;
		public static float LR_StripeDuration = 1f;
		public static float LS_FieldDuration = 0.5f;
		public static float LS_GreyStripeDistance = 300f;
		public static float LS_LevelTitleOffset = 100f;
		public static float LS_StripeDuration = 1.5f;
	}

	public static class DSCurves
	{
		/// <summary>
		/// Keys are (time, value): easeOutLong is already at 0.9 by 0.3 of the duration and
		/// easeOutShort by 0.15, and both spend the rest on the last 0.1.
		/// </summary>
		public static AnimationCurve easeOutLong = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 0.9f), new Keyframe(1f, 1f));
		public static AnimationCurve easeOutShort = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.15f, 0.9f), new Keyframe(1f, 1f));
		public static AnimationCurve C_HeaderBarScale = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.85f), new Keyframe(1f, 1f));
		public static AnimationCurve C_HeaderBarMovement = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.85f), new Keyframe(1f, 1f));
		public static AnimationCurve C_WhiteBar = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 0.8f), new Keyframe(1f, 1f));
		public static AnimationCurve LR_BackgroundEaseOut = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.85f), new Keyframe(1f, 1f));
		/// <summary>
		/// Overshoots to 1.15 at 0.6, dips to 0.95 at 0.8 and lands on 1.
		/// </summary>
		public static AnimationCurve bounceUp = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 1.15f), new Keyframe(0.8f, 0.95f), new Keyframe(1f, 1f));
		public static AnimationCurve flicker = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1f), new Keyframe(0.2f, 0f), new Keyframe(0.3f, 1f), new Keyframe(0.4f, 0.2f), new Keyframe(0.5f, 1f), new Keyframe(1f, 1f));
	}

	public static class UIPrefabs
	{
		public static Transform GeoSquare;
		public static Transform Line45;
		public static Transform Line45Thick;
		public static Transform MaskingPlane;
		public static Transform UIBotStack;
	}

	public Shader botShader;
	private Dictionary<string, Material> _dynamicMaterials = new Dictionary<string, Material>();

	/// <summary>
	/// A partial method: if no part of the class gives it a body, C# drops the call in Awake
	/// entirely.
	/// </summary>
	partial void buildGameplayAssets(Transform prefabHolder);

	void Awake()
	{
		instance = this;
		fontLink = new FontLinks();
		fontLink.BlenderHeavy = new TMP_FontAsset { name = "BlenderHeavy" };
		fontLink.BlenderMedium = new TMP_FontAsset { name = "BlenderMedium" };
		botShader = Shader.Find("Custom/DS_Bot");

		GameObject holder = new GameObject("DSAssets Prefabs");
		// Made inactive first, so everything built under it is inactive in the hierarchy and does
		// not render.
		holder.SetActive(false);
		holder.transform.SetParent(transform, false);
		UIPrefabs.GeoSquare = buildQuad("GeoSquare", holder.transform, 1f);
		UIPrefabs.Line45 = buildQuad("Line45", holder.transform, 0.1f);
		UIPrefabs.Line45Thick = buildQuad("Line45Thick", holder.transform, 0.3f);
		UIPrefabs.MaskingPlane = buildQuad("MaskingPlane", holder.transform, 1f);
		UIPrefabs.UIBotStack = new GameObject("UIBotStack").transform;
		UIPrefabs.UIBotStack.SetParent(holder.transform, false);

		buildGameplayAssets(holder.transform);
		isInitialised = true;
	}

	// a 1x1 quad; a narrower width slants it into a 45 degree stripe
	private Transform buildQuad(string inName, Transform holder, float width)
	{
		GameObject GO = new GameObject(inName);
		GO.transform.SetParent(holder, false);
		GO.AddComponent<MGUIObject>();
		Mesh mesh = new Mesh();
		mesh.name = inName;
		// The bottom edge spans -0.5 to width-0.5 and the top edge spans 0.5-width to 0.5, so both
		// are width long and the top sits 1-width further right: width 1 gives the square, and 0.1
		// gives a strip shifted by 0.9.
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(width - 0.5f, -0.5f, 0f), new Vector3(0.5f - width, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
		mesh.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
		// Both triangles are wound clockwise as seen from negative z, and they share the edge from
		// the top-left vertex to the bottom-right vertex.
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		GO.AddComponent<MeshFilter>().sharedMesh = mesh;
		GO.AddComponent<MeshRenderer>();
		return GO.transform;
	}

	public Material getDynamicMaterial(string inName)
	{
		Material mat;
		// TryGetValue leaves mat null for an unknown name, so callers get null rather than an
		// exception.
		_dynamicMaterials.TryGetValue(inName, out mat);
		return mat;
	}

	public void addDynamicMaterial(string inName, Material inMaterial)
	{
		// The indexer replaces an earlier material of the same name instead of throwing.
		_dynamicMaterials[inName] = inMaterial;
	}
}
