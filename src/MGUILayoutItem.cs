/*
 * Holds one layout entry: the object to place, a snap target, target transform values and a
 * world-space flag.
 */
using UnityEngine;

public class MGUILayoutItem
{
    public MGBaseObject layoutTarget;
    public GameObject snapTarget;
    public Vector3 tPosition = Vector3.zero;
    public Vector3 tRotation = Vector3.one;
    public Vector3 tScale = Vector3.one;
    public bool snapToWorldSpace = true;
}
