/*
 * A MonoBehaviour whose Start and Update callbacks have no bodies.
 */
using UnityEngine;

public class bulletTemp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
