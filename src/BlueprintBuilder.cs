/*
 * Converts the pickups parented under this object into a ZoneBlueprint and back again.
 * CreateBlueprint shifts each child pickup's y so that the lowest one sits at zero, then files the
 * positions by pickup type. BuildZoneBySelectedBlueprint clears the children and instantiates
 * prefabs at the stored positions. Because x and z stay in world coordinates, a rebuilt zone's
 * lowest pickup lands at world height zero, wherever this object is.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlueprintBuilder : MonoBehaviour
{
    public GameObject CoinPrefab;
    public GameObject AmmoPrefab;
    public GameObject SpringboardPrefab;

    /// <summary>
    /// Shared asset that building reads and CreateBlueprint overwrites; both methods do nothing
    /// when it is null.
    /// </summary>
    public ZoneBlueprint Blueprint;

    /// <summary>
    /// NOTE:: Must be call only in build mode
    /// </summary>
    public ZoneBlueprint CreateBlueprint()
    {
        if (Blueprint != null)
        {
            // Fresh lists discard the positions from a previous capture, so repeated calls do not
            // pile up entries.
            CreateLists();

            //1. find low opints height 
            //2. For each Pickup
            //2.1 substract low point height
            //2.2 find the highest point in zone
            //2.3 check the type and add info to blueprint lists.

            PoolablePickup[] allPickups = GetComponentsInChildren<PoolablePickup>(); //search for child pickups
            float lowPointsHeight = FindMinY(allPickups);
            float highestPoint = float.MinValue;

            for (int i = 0; i < allPickups.Length; i++)
            {
                Vector3 position = allPickups[i].transform.position;
                // Example: pickups at y 12 and 15 are stored at y 0 and 3, which gives a Height of
                // 3.
                position.y -= lowPointsHeight;

                if (position.y > highestPoint)
                    highestPoint = position.y;

                var currentPoolablePickup = allPickups[i];

                switch (currentPoolablePickup.GetPickupType())
                {
                    case PoolablePickup.PickupType.coin:
                        Blueprint.CoinsPositions.Add(position);
                        break;
                    case PoolablePickup.PickupType.springboard:
                        Blueprint.SpringboardsPositions.Add(position);
                        Blueprint.SpringboardRotations.Add(allPickups[i].transform.rotation);
                        break;
                    case PoolablePickup.PickupType.ammo:
                        // This is a single field, so with several ammo pickups the last one
                        // scanned wins.
                        Blueprint.AmmoPosition = position;
                        break;
                    // Trickster pickups are only logged and leave nothing in the blueprint.
                    case PoolablePickup.PickupType.trickster:
                        Debug.Log("hello stopper");
                        break;
                }
            }

            Blueprint.Height = highestPoint; //cache heights
        }

        return Blueprint;
    }

    private void CreateLists()
    {
        Blueprint.CoinsPositions = new List<Vector3>();
        Blueprint.SpringboardsPositions = new List<Vector3>();
        Blueprint.SpringboardRotations = new List<Quaternion>();
        Blueprint.AmmoPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns float.MaxValue for an empty array; with no pickups, Height then stays at
    /// float.MinValue.
    /// </summary>
    private float FindMinY(PoolablePickup[] zoneContent)
    {
        float minHeight = float.MaxValue;

        for (int i = 0; i < zoneContent.Length; i++)
        {
            if (zoneContent[i].transform.position.y < minHeight)
                minHeight = zoneContent[i].transform.position.y;
        }

        return minHeight;
    }

    public void ClearBuilderObject()
    {
        PoolablePickup[] allPickups = GetComponentsInChildren<PoolablePickup>(); //search for child pickups
        for (int i = 0; i < allPickups.Length; i++)
        {
            DestroyImmediate(allPickups[i].gameObject);
        }
    }

    public void BuildZoneBySelectedBlueprint()
    {
        if (Blueprint != null)
        {
            ClearBuilderObject();

            for (int i = 0; i < Blueprint.CoinsPositions.Count; i++)
                Instantiate(CoinPrefab, Blueprint.CoinsPositions[i], Quaternion.identity, transform);

            // Rotations are read at the same index, which relies on CreateBlueprint adding to both
            // lists together.
            for (int i = 0; i < Blueprint.SpringboardsPositions.Count; i++)
                Instantiate(SpringboardPrefab, Blueprint.SpringboardsPositions[i], Blueprint.SpringboardRotations[i],
                    transform);

            // A zero vector is read as meaning the zone has no ammo pickup.
            if (Blueprint.AmmoPosition != Vector3.zero)
                Instantiate(AmmoPrefab, Blueprint.AmmoPosition, Quaternion.identity, transform);
        }
    }
}
