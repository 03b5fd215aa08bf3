/*
 * Drives one customer: Start finds the Customer body and the thought bubble's Angry, foodItem1 and
 * foodItem2 children by name, and customerServed selects the behaviour. CustomerServed hides the
 * bubble and starts the spin-and-shrink that Update plays each frame until the body is hidden,
 * while CustomerOrderMessedUp shows the angry face instead. Reset restores scale, rotation and
 * visibility for reuse, and relies on Start having filled the references first.
 */
using UnityEngine;

public class CustomerScript : MonoBehaviour {

	public GameObject customer;
	public GameObject thoughtBubble;
	public GameObject angry;
	public GameObject foodItem1;
	public GameObject foodItem2;
	
	public int whichColor{ get; set; }
	public int whichColor2 {get; set;}
	
	public bool doubles {get;set;}
	public Vector3 targetPosition{get;set;}
	
	/// <summary>
	/// 0 means idle, 1 means the served animation is running, and 2 means the order went wrong;
	/// Update reacts only to 1.
	/// </summary>
	public int customerServed {get;set;}
	private bool rotateRight;
	
	// Use this for initialization
	void Start () {
		this.customer = this.transform.Find("Customer").gameObject;
		this.thoughtBubble = this.transform.Find("thoughtBubble").gameObject;
		this.angry = this.transform.Find("thoughtBubble").transform.Find("Angry").gameObject;
		this.foodItem1 = this.transform.Find("thoughtBubble").transform.Find("foodItem1").gameObject;
		this.foodItem2 = this.transform.Find("thoughtBubble").transform.Find("foodItem2").gameObject;
		this.customerServed = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (this.customerServed == 1)
		{
			if (rotateRight == false)
			{
				this.gameObject.transform.Rotate(0f,0f,-5f);
			}
			else
			{
				this.gameObject.transform.Rotate(0f,0f,5f);
			}
			// Shrinks by 100 units a second and drifts up-left, so going from Reset's scale of 100
			// down to 25 takes about 0.75 seconds.
			if (this.gameObject.transform.localScale.x > 25f)
			{
				this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x - (100 * Time.deltaTime), this.gameObject.transform.localScale.y -(100 * Time.deltaTime),this.gameObject.transform.localScale.z);
				this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x - (100 * Time.deltaTime), this.gameObject.transform.position.y + (100 * Time.deltaTime),this.gameObject.transform.position.z); 
			}
			else
			{
				this.customerServed = 0;
				this.customer.SetActive(false);
			}
		}
	}
	
	public void Reset()
	{
		this.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		this.transform.localScale = new Vector3(100f,100f,this.transform.localScale.z);
		this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,1f);
		this.customerServed = 0;
		this.gameObject.SetActive(true);
		this.customer.SetActive(true);
		this.thoughtBubble.SetActive(true);
		this.angry.SetActive(false);
		this.foodItem1.SetActive(true);
	}
	
	public void CustomerServed()
	{
		this.customerServed = 1;
		this.thoughtBubble.SetActive(false);
		this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,3f);
		// Integer Range excludes its upper bound, so dir is 0 or 1, which picks the spin direction
		// evenly.
		int dir = UnityEngine.Random.Range(0,2);
		if (dir == 0)
			rotateRight = false;
		else
			rotateRight = true;
			
	}
	
	public void CustomerOrderMessedUp()
	{
		this.customerServed = 2;
		this.angry.gameObject.SetActive(true);
		this.foodItem1.SetActive(false);
		this.foodItem2.SetActive(false);
	}
}
