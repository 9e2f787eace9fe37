/*
 * Fixed RGB colours, all with alpha 1: four plain colours, then a UI red and yellow, then seven
 * greys running from light to near black. As static fields they can be reassigned, and any change
 * is seen by every later reader.
 */
using UnityEngine;

public static class DSColors
{
	public static Color Red = new Color(0.87f, 0.2f, 0.2f);
	public static Color Blue = new Color(0.2f, 0.45f, 0.9f);
	public static Color Yellow = new Color(0.95f, 0.78f, 0.15f);
	public static Color Green = new Color(0.3f, 0.78f, 0.3f);

	public static Color UIRed = new Color(0.85f, 0.15f, 0.15f);
	public static Color UIYellow = new Color(1f, 0.82f, 0.1f);

	public static Color UILightGrey = new Color(0.85f, 0.85f, 0.85f);
	public static Color UIMediumGrey = new Color(0.6f, 0.6f, 0.6f);
	public static Color UIMediumDarkGrey = new Color(0.45f, 0.45f, 0.45f);
	public static Color UIDarkGrey = new Color(0.3f, 0.3f, 0.3f);
	public static Color UIDarkerGrey = new Color(0.2f, 0.2f, 0.2f);
	public static Color UIDarkestGrey = new Color(0.12f, 0.12f, 0.12f);
	public static Color UIBackgroundGrey = new Color(0.07f, 0.07f, 0.07f);
}
