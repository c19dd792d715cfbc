/*
 * Screen-wrap state with one visible weapon copy. World x 0 decides which screen edge is tested,
 * and when the active copy's outer edge passes that edge, the wrapper places the second copy at
 * the opposite side. A shot pushes only the active copy.
 */
using UnityEngine;

public class OneWeapon : WeaponWrapperState
{
    public override void CheckBoundaries(WeaponScreenWrapper instance)
    {
        Weapon active = instance.ActiveInstance;

        if (active.GetPosition().x < 0)
        {
            if (active.GetTheLeftmostBoundaryPoint() < LeftScreenBoundary)
            {
                instance.TurnOnSecondInstance(-1);
            }
        }
        else
        {
            if (active.GetTheRightmostBoundaryPoint() > RightScreenBoundary)
            {
                instance.TurnOnSecondInstance(1);
            }
        }
    }

    public override void Shoot(WeaponScreenWrapper instance, Vector3 shootingForce, Vector3 torqueForce)
    {
        instance.ActiveInstance.Shoot(shootingForce, torqueForce);
    }
}
