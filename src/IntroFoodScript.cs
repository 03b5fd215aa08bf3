/*
 * An intro food item that, once canEat is true, records the tag of any trigger it enters.
 */
using UnityEngine;

public class IntroFoodScript : MonoBehaviour
{
	public int candyType;

	public Vector2 flickVector;

	public bool canEat;

	public bool introCandy;

	public string triggerTag;

	// Use this for initialization
	void Start()
	{
		introCandy = false;
		canEat = false;
		triggerTag = "";
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Keeps only the latest tag; Start resets it to empty with canEat false.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (canEat)
			triggerTag = other.tag;
	}
}
