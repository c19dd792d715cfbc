/*
 * Prototypes horizontal screen wrapping with two copies of one object. At start, Object1 is active
 * and pushed left, and Object2 is hidden. Each physics step checks the active object's points
 * against screen edges taken from the main camera. Crossing the left edge shows the inactive copy
 * one screen width to the right, with the same velocities, and sets TwoObjectsMode, after which
 * FixedUpdate stops checking.
 */
using UnityEngine;

public class ScreenWrapperPrototype : MonoBehaviour {

    public WrappedObject Object1;
    public WrappedObject Object2;

    public WrappedObject CurrentlyActiveObject;
    public WrappedObject CurrentlyInactiveObject;

    public bool TwoObjectsMode = false;

    public float LeftConstraint;
    public float RightConstraint;

    // Use this for initialization
    void Start ()
    {
        CurrentlyActiveObject = Object1;
        CurrentlyInactiveObject = Object2;
        
        Object2.gameObject.SetActive(false);

        LeftConstraint = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        RightConstraint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

        CurrentlyActiveObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 500);
    }

    // Update is called once per frame
    void FixedUpdate ()
    {
        if (TwoObjectsMode == false)
        {
            for (int i = 0; i < CurrentlyActiveObject.Points.Length; i++)
            {
                if (CurrentlyActiveObject.Points[i].transform.position.x < LeftConstraint)
                {
                    WrapFromTheLeft();
                    // Returning after the first crossing keeps a single step from wrapping twice.
                    return;
                }
                if (CurrentlyActiveObject.Points[i].transform.position.x > RightConstraint)
                {
                    WrapFromTheRight();
                    return;
                }
            }
        }
    }

    private void WrapFromTheLeft()
    {
        CurrentlyInactiveObject.gameObject.SetActive(true);

        // Example: with edges at -3 and 3 and the active object at -2.5, the copy is placed at
        // 3.5, one screen width to the right.
        var inactiveObjectOffsetX =
            CurrentlyActiveObject.gameObject.transform.position.x - LeftConstraint;

        var newPosition = CurrentlyActiveObject.transform.position;
        newPosition.x = RightConstraint + inactiveObjectOffsetX;

        CurrentlyInactiveObject.gameObject.transform.position = newPosition;

        var activeRigidbody = CurrentlyActiveObject.GetComponent<Rigidbody>();
        var inactiveRigidbody = CurrentlyInactiveObject.GetComponent<Rigidbody>();

        // Copying both velocities lets the copy carry on the motion instead of starting at rest.
        inactiveRigidbody.velocity = activeRigidbody.velocity;
        inactiveRigidbody.angularVelocity = activeRigidbody.angularVelocity;

        TwoObjectsMode = true;
    }

    private void WrapFromTheRight()
    {
        
    }
}
