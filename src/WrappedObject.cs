/*
 * Holds the points whose x positions ScreenWrapperPrototype checks against the screen edges.
 */
using UnityEngine;

public class WrappedObject : MonoBehaviour {

    public GameObject[] Points;

}
