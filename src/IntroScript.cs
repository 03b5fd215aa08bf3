/*
 * Awake, Start and Update are all empty, so this component has no effect.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
	
	}

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
