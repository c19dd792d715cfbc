/*
 * Holds two scene anchors, the starting point and the first zone border, and returns their world
 * positions. Initialize fails when either one is unassigned; Reset does nothing.
 */
using UnityEngine;

public class ServiceManager : SingletonManager<ServiceManager>
{
    public Transform StartingPoint;
    public Transform FirstZoneBorder;

    public override bool Initialize()
    {
        if(StartingPoint == null)
        {
            return false;
        }
        if (FirstZoneBorder == null)
        {
            return false;
        }
        Reset();
        return true;
    }

    public override void Reset()
    {
        
    }

    public Vector3 GetStartingPosition()
    {
        return StartingPoint.position;
    }

    public Vector3 GetFirstZoneBorder()
    {
        return FirstZoneBorder.position;
    }
}
