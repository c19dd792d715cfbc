/*
 * Drives the test gun. Start caches its components and records its start position. ResetGun
 * restores that pose, clears its motion, kicks it upward and snaps the camera.
 * AddForceToGunAtPosition pushes it along the line from ImpulsePoint to DirectionPoint.
 */
using UnityEngine;

public class PrototypeController : MonoBehaviour
{
    public PrototypeCameraFollow CameraScript;

    public float ResetingForce = 500;

    public float ForceValue = 500;

    public GameObject Gun;
    public GameObject ImpulsePoint;
    public GameObject DirectionPoint;

    private Transform _gunTransform;
    private Rigidbody _gunRigidbody;

    private Transform _impulsePointTransform;
    private Transform _directionPointTransform;

    private Vector3 _defaultGunPosition = Vector3.zero;
    // Use this for initialization
    void Start ()
    {
        _defaultGunPosition = Gun.transform.position;

        _gunTransform = Gun.GetComponent<Transform>();
        _gunRigidbody = Gun.GetComponent<Rigidbody>();

        _impulsePointTransform = ImpulsePoint.GetComponent<Transform>();
        _directionPointTransform = DirectionPoint.GetComponent<Transform>();
    }
	
    public void ResetGun()
    {
        _gunTransform.rotation = Quaternion.identity;
        _gunTransform.position = _defaultGunPosition;

        // Clearing motion before the kick makes every reset launch the gun the same way.
        _gunRigidbody.velocity = Vector3.zero;
        _gunRigidbody.angularVelocity = Vector3.zero;

        _gunRigidbody.AddForce(Vector3.up * ResetingForce);

		// This is needed because the camera follows only upward on its own.
		CameraScript.ResetCamera();
    }

    public void AddForceToGunAtPosition()
    {
        // If the two points coincide, Normalize leaves a zero vector and no force is applied.
        Vector3 direction = _directionPointTransform.position - _impulsePointTransform.position;
        direction.Normalize();

        Debug.Log("direction :" + direction.ToString());

        Vector3 force = ForceValue * direction;

        Debug.Log("force :" + force.ToString());

        // Applying the force away from the centre of mass also spins the gun.
        _gunRigidbody.AddForceAtPosition(force, _impulsePointTransform.position);
    }
}
