/*
 * Menu-creatable asset describing one level zone: its height and the positions of its ammo,
 * stopper, coins and springboards, plus springboard rotations.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New zone")]
public class ZoneBlueprint : ScriptableObject
{
    public float Height;
    public Vector3 AmmoPosition;
    public Vector3 StopperPosition;
    public List<Vector3> CoinsPositions;
    public List<Vector3> SpringboardsPositions;
    public List<Quaternion> SpringboardRotations;
}
