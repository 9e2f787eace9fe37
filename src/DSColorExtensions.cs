/*
 * Turns a colour into six uppercase hex digits, dropping alpha and clamping and rounding each
 * channel: (1, 0, 0.2) gives FF0033.
 */
using UnityEngine;

public static class DSColorExtensions
{
	public static string ColorToHex_24bit(this Color inColor)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(inColor.r) * 255f).ToString("X2") + Mathf.RoundToInt(Mathf.Clamp01(inColor.g) * 255f).ToString("X2") + Mathf.RoundToInt(Mathf.Clamp01(inColor.b) * 255f).ToString("X2");
	}
}
