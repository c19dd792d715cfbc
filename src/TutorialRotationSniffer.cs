/*
 * Adds up the weapon's total turn using static fields set by TutorialController. Each frame it
 * adds the unsigned angle between the previous and current up vectors, so turns in both directions
 * count. It invokes TargetRotationReachedEvent on every frame the sum is above TargetRotation,
 * until a handler resets the sum or changes the target.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialRotationSniffer : MonoBehaviour {

    public static Weapon ActiveWeaponLink = null;
    public static Transform WeaponTransform;
    public static Vector3 PreviousUp;
    public static float RotationValue;
    public static float TargetRotation;
    public static UnityEvent TargetRotationReachedEvent;


    public void Start ()
    {
        TargetRotationReachedEvent = new UnityEvent();
	}
	
    public void Update ()
    {
        Vector3 localUp = WeaponTransform.up;
        RotationValue += Vector3.Angle(PreviousUp, localUp);
        PreviousUp = localUp;
        if (RotationValue > TargetRotation)
        {
            TargetRotationReachedEvent.Invoke();
        }
    }
}
