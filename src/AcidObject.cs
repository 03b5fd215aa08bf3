/*
 * Holds an acidUp flag that Awake clears before any Start runs.
 */
using UnityEngine;

public class AcidObject : MonoBehaviour {

	public bool acidUp {get; set;}
	
	void Awake()
	{
		acidUp = false;
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
