/*
 * Moves background art to the left and a moon across the sky. UpdateScroll drifts the moon down
 * and to the right, and when it sinks below the view it jumps back to a start point and takes the
 * next of four phase sprites. MoveRepeater keeps either a pair of pieces butted together so they
 * tile without end, or a single piece that wraps alone, both scaled by the shared game speed.
 * Every object is found by name in Start, so scroll calls need Start to have run.
 */
using UnityEngine;

public class ScrollObjects : MonoBehaviour {

	GameObject camera;
	GameObject roof_1;
	GameObject roof_2;
	GameObject wisp_1;
	GameObject wisp_2;
	GameObject hill_1;
	GameObject hill_2;
	GameObject floor_1;
	GameObject floor_2;
	GameObject mountain_1;
	GameObject mountain_2;
	GameObject mountain_3;
	GameObject building_1;
	GameObject building_2;
	GameObject back1_1;
	GameObject back1_2;
	GameObject back2_1;
	GameObject back2_2;
	GameObject cloud_1;
	GameObject cloud_2;
	GameObject moon;
	
	/// <summary>
	/// Phase counter that picks the next sprite and start point; it runs 0 to 3 and is reset as
	/// soon as it reaches 4.
	/// </summary>
	int moonState;
	
	Vector3 MoveRepeater_position = new Vector3(0,0,0);
	
	void Awake () {
	}
	
	void Start () {
		//grabs components
		camera = GameObject.Find("Main Camera");

		roof_1 = GameObject.Find("roof_1");
		roof_2 = GameObject.Find("roof_2");
		wisp_1 = GameObject.Find("wisp_1");
		wisp_2 = GameObject.Find("wisp_2");
		hill_1 = GameObject.Find("hill_1");
		hill_2 = GameObject.Find("hill_2");
		floor_1 = GameObject.Find("floor_1");
		floor_2 = GameObject.Find("floor_2");
		back1_1 = GameObject.Find("back1_1");
		back1_2 = GameObject.Find("back1_2");
		back2_1 = GameObject.Find("back2_1");
		back2_2 = GameObject.Find("back2_2");
		cloud_1 = GameObject.Find("cloud_1");
		cloud_2 = GameObject.Find("cloud_2");
		mountain_1 = GameObject.Find("mountain1");
		mountain_2 = GameObject.Find("mountain2");
		mountain_3 = GameObject.Find("mountain3");
		building_1 = GameObject.Find("station");
		building_2 = GameObject.Find("station_blk");
		moon = GameObject.Find("moon");
	}
	
	void Update () {
	}
	
	public void UpdateScroll ()
	{
		// The moon has left the view once its y drops below the negative vertical offset.
		if(moon.transform.position.y < -GlobalsScript.screenOffset.y)
		{
			moon.transform.rotation = Quaternion.Euler(0 , 0 , 0);
			// When the moon is about to return to the first sprite, it starts from a different
			// point than in the other phases.
			if(moonState == 3)
			{ 
				moon.transform.position = new Vector3(-528,235, moon.transform.position.z);
			}
			else
			{
				moon.transform.position = new Vector3(-451,200, moon.transform.position.z);
			}
			
			// Traced cycle: 0 becomes 1 with Moon02, 1 becomes 2 with Moon03, 2 becomes 3 with
			// Moon04, and 3 becomes 4, which shows Moon01 and drops back to 0.
			moonState ++;
			
			if(moonState == 1)  { moon.GetComponent<SpriteRenderer>().sprite = GlobalsScript.Moon02_Sprite; 
			}
			else if(moonState == 2)
			{ 
				moon.GetComponent<SpriteRenderer>().sprite = GlobalsScript.Moon03_Sprite; 
			}
			else if(moonState == 3)
			{ 
				moon.GetComponent<SpriteRenderer>().sprite = GlobalsScript.Moon04_Sprite; 
			}
			else if(moonState == 4)
			{ 
				moon.GetComponent<SpriteRenderer>().sprite = GlobalsScript.Moon01_Sprite; 
				moonState = 0;
			} 
		}
		else 
		{
			// Moves 10 units right and 10 down per second, a 45 degree path that does not depend
			// on frame rate.
			moon.transform.position = new Vector3(moon.transform.position.x + Time.deltaTime*10, moon.transform.position.y - Time.deltaTime*10, moon.transform.position.z);
			// Spins clockwise at 10 degrees per second, only while the third sprite is showing.
			if(moonState==2)
			{
				moon.transform.Rotate(0 , 0 , -10* Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Whichever piece lies further left leads: it moves left by gameSpeed * speed * deltaTime, and
	/// the other is placed one bounds width to its right at the leader's height, so no gap opens;
	/// with gameSpeed 2, speed 50 and deltaTime 0.02 the leader moves 2 units.
	/// </summary>
	void MoveRepeater(GameObject repeater_1, GameObject repeater_2, float speed)
	{
		
		
		//determine order of bg art
		if(repeater_1.transform.position.x < repeater_2.transform.position.x )
		{
			//shift first layer
			MoveRepeater_position.x = repeater_1.transform.position.x - GlobalsScript.gameSpeed * speed * Time.deltaTime;
			MoveRepeater_position.y = repeater_1.transform.position.y;
			MoveRepeater_position.z = repeater_1.transform.position.z;
			repeater_1.transform.position = MoveRepeater_position;
			
			//position second layer 
			MoveRepeater_position.x = repeater_1.transform.position.x + repeater_1.GetComponent<Renderer>().bounds.size.x;
			MoveRepeater_position.y = repeater_1.transform.position.y;
			MoveRepeater_position.z =  repeater_2.transform.position.z;
			repeater_2.transform.position = MoveRepeater_position;
			
		}
		else
		{
			//shift first layer
			repeater_2.transform.position = new Vector3(repeater_2.transform.position.x - GlobalsScript.gameSpeed * speed*Time.deltaTime, repeater_2.transform.position.y, repeater_2.transform.position.z);
			
			//position second layer
			repeater_1.transform.position = new Vector3(repeater_2.transform.position.x + repeater_2.GetComponent<Renderer>().bounds.size.x, repeater_2.transform.position.y, repeater_1.transform.position.z);
		}
		
		
		
		//reset roof
		if(repeater_1.transform.position.x + repeater_1.GetComponent<Renderer>().bounds.size.x * 0.5f < -GlobalsScript.screenOffset.x)
		{
			// Once a piece has passed beyond the left edge given by the offset, it jumps so that
			// its left edge sits at x 640; next frame the other piece leads and this one is
			// attached behind it.
			repeater_1.transform.position = new Vector3(640 + repeater_1.GetComponent<Renderer>().bounds.size.x*0.5f, repeater_1.transform.position.y, repeater_1.transform.position.z);
		}
		if(repeater_2.transform.position.x + repeater_2.GetComponent<Renderer>().bounds.size.x * 0.5f < -GlobalsScript.screenOffset.x)
		{
			repeater_2.transform.position = new Vector3(640 + repeater_2.GetComponent<Renderer>().bounds.size.x*0.5f, repeater_2.transform.position.y, repeater_2.transform.position.z);
		}
	}
	
	/// <summary>
	/// Single-piece version: in a frame where the piece wraps it does not also move, and no partner
	/// is positioned.
	/// </summary>
	void MoveRepeater(GameObject repeater_1, float speed)
	{
		//reset roof
		if(repeater_1.transform.position.x + repeater_1.GetComponent<Renderer>().bounds.size.x * 0.5f < -GlobalsScript.screenOffset.x)
		{
			MoveRepeater_position.x = 640 + repeater_1.GetComponent<Renderer>().bounds.size.x*0.5f;
			MoveRepeater_position.y = repeater_1.transform.position.y;
			MoveRepeater_position.z = repeater_1.transform.position.z;
			repeater_1.transform.position = MoveRepeater_position;
		}
		else
		{
			//shift first layer
			MoveRepeater_position.x = repeater_1.transform.position.x - GlobalsScript.gameSpeed * speed * Time.deltaTime;
			MoveRepeater_position.y = repeater_1.transform.position.y;
			MoveRepeater_position.z = repeater_1.transform.position.z;
			repeater_1.transform.position = MoveRepeater_position;
		}
	}
}
