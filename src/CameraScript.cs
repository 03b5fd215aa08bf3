/*
 * A camera behaviour whose Start and FixedUpdate callbacks have empty bodies.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
	
	}
}
