/*
 * Screen-wrap state while both weapon copies are visible: once either copy is fully off screen,
 * the wrapper drops it and goes back to one copy, and a shot pushes both copies the same way.
 */
using UnityEngine;

public class TwoWeapons : WeaponWrapperState
{

    public override void CheckBoundaries(WeaponScreenWrapper instance)
    {
        if(WeaponLeftScreen(instance.ActiveInstance, instance))
        {
            instance.WeaponInstanceLeftScreen(instance.ActiveInstance);
        }
        else if (WeaponLeftScreen(instance.InactiveInstance, instance))
        {
            instance.WeaponInstanceLeftScreen(instance.InactiveInstance);
        }
    }

    /// <summary>
    /// Fully off screen means the inner edge has passed the boundary: on the left half the
    /// rightmost point is beyond the left boundary, and on the right half the leftmost point is
    /// beyond the right one.
    /// </summary>
    private bool WeaponLeftScreen(Weapon weapon, WeaponScreenWrapper instance)
    {
        if (weapon.GetPosition().x < 0)
        {
            if (weapon.GetTheRightmostBoundaryPoint() < LeftScreenBoundary)
            {
                return true;
            }
        }
        else
        {
            if (weapon.GetTheLeftmostBoundaryPoint() > RightScreenBoundary)
            {
                return true;
            }
        }
        return false;
    }

    public override void Shoot(WeaponScreenWrapper instance, Vector3 shootingForce, Vector3 torqueForce)
    {
        instance.ActiveInstance.Shoot(shootingForce, torqueForce);
        instance.InactiveInstance.Shoot(shootingForce, torqueForce);
    }
}
