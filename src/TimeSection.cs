/*
 * Holds a section's duration and a label that defaults to empty.
 */
using UnityEngine;

public partial class MGUIScreenBase { public struct TimeSection {

	public float duration;
	public string label = string.Empty;

	public TimeSection () {
	}

} }
