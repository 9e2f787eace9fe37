/*
 * Holds the hit flare references that GE_TripWire positions, shows and tints.
 */
using UnityEngine;

public class GE_TripWireModel : MGBaseObject 
{
	public GameObject hitFlareParent; 
	public MGBaseObject hitFlare;
}
