/*
 * Holds the data for one UI interaction: touch id (-1 until set), current and trigger phases, a
 * callback delegate and method-name string, payload values, touch positions and collider.
 */
using UnityEngine;
using System;

public class MGUIInteraction
{
	public enum interactionPhase { none, down, downOutside, up, upOutside, move, moveOutside, all }

	public int touchID = -1;
	public interactionPhase currentPhase;
	public interactionPhase triggerPhase;
	public bool canFallThrough;
	public MonoBehaviour sourceObject;
	public Action<MGUIInteraction> methodCall;
	public string methodInvoke = String.Empty;
	public int intVal;
	public string stringVal = String.Empty;
	public MGBaseObject parentObj;
	public Vector3 touchPosition;
	public Vector3 deltaTouchPosition;
	public BoxCollider collider;
}
