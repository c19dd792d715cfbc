/*
 * Abstract WeaponScreenWrapper state for boundary checks and shooting; the screen x limits are
 * shared statics.
 */
using UnityEngine;

public abstract class WeaponWrapperState {
    public static float LeftScreenBoundary;
    public static float RightScreenBoundary;

    public abstract void CheckBoundaries(WeaponScreenWrapper instance);
    public abstract void Shoot(WeaponScreenWrapper instance, Vector3 shootingForce, Vector3 torqueForce);
}
