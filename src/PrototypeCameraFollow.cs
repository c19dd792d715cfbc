/*
 * Keeps the camera at the vertical offset from the gun measured at start, fixed at x 0 and z -10.
 */
using UnityEngine;

public class PrototypeCameraFollow : MonoBehaviour
{
    public GameObject Gun;

    public float Offset;
    // Use this for initialization
    void Start ()
    {
        Offset = Gun.transform.position.y - transform.position.y;
    }
	
	// Update is called once per frame
	void Update ()
	{
	    var desiredPosition = new Vector3(0f, Gun.transform.position.y - Offset, -10f);

	    // Moving only upward keeps the camera from following falls; ResetCamera is the only way
	    // back down.
	    if (desiredPosition.y > transform.position.y)
		    transform.position = desiredPosition;
	}

	public void ResetCamera()
	{
	    var desiredPosition = new Vector3(0f, Gun.transform.position.y - Offset, -10f);
	    transform.position = desiredPosition;
	}
}
