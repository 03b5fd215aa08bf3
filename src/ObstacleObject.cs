/*
 * Places one reusable obstacle just past the right side of the view and shows one of three
 * arrangements picked by the caller: a hanging group at a random height with spikes a set distance
 * below it, spikes alone at a height set by difficulty, or acid. Start looks up the child parts by
 * name, so Reset only works once Start has run and those children exist. One scratch vector is
 * filled and assigned for each part, and since Vector3 is a struct each assignment copies it.
 * IsRendered reports whether any main part is showing.
 */
using UnityEngine;

public class ObstacleObject : MonoBehaviour {

	private GlobalsScript globalsScript;
	private Vector3 positionHolder = new Vector3(0,0,0);

	public Transform obstacle_spike;
	public Transform obstacle_top;
	public Transform obstacle_acid;
	public Transform stalagCover;
	public Transform acidCover;

	public bool cantCollide {get;set;}
	/// <summary>
	/// Records the arrangement Reset last chose (0, 1 or 2); any other module value leaves it
	/// unchanged.
	/// </summary>
	public int whichType {get;set;}
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		//grab components
		globalsScript = GameObject.Find("GlobalsObject").GetComponent<GlobalsScript> ();
		
		obstacle_spike = transform.Find ("obstacle_spike");
		obstacle_top = transform.Find ("obstacle_top");
		obstacle_acid = transform.Find ("obstacle_acid");
		stalagCover = transform.Find ("stalagCover");
		acidCover = transform.Find ("acidCover");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// All renderers are hidden first, so an unknown whichModule leaves the obstacle invisible but
	/// still moved.
	/// </summary>
	public void Reset(int whichModule)
	{
		obstacle_spike.GetComponent<Renderer>().enabled = false;
		obstacle_top.GetComponent<Renderer>().enabled = false;
		obstacle_acid.GetComponent<Renderer>().enabled = false;
		stalagCover.GetComponent<Renderer>().enabled = false;
		acidCover.GetComponent<Renderer>().enabled = false;
		
		//spot out of view
		positionHolder.x=760 - GlobalsScript.screenOffset.x;
		positionHolder.y=transform.position.y;
		positionHolder.z=transform.position.z;
		transform.position = positionHolder;
		
		cantCollide = false;
		
		//set up spikes
		if(whichModule == 0)
		{
			//choose stalag position
			int p;
			// Random.Range with int arguments returns 0 to 4, so p is one of 5, 55, 105, 155 or
			// 205.
			p = (int)(50 * Mathf.Floor(Random.Range(0, 5)) + 5);
			
			//top group
			positionHolder.x=obstacle_top.position.x;
			// Puts the top part's centre half its height above p + 340, so p + 340 becomes its
			// lower edge; for p = 105 and a part 200 tall the centre lands at 545 minus the
			// vertical offset.
			positionHolder.y=((p + 340)) + (obstacle_top.GetComponent<Renderer>().bounds.max.y - obstacle_top.GetComponent<Renderer>().bounds.min.y)/2 - GlobalsScript.screenOffset.y;
			positionHolder.z=obstacle_top.position.z;
			obstacle_top.position = positionHolder;
			obstacle_top.GetComponent<Renderer>().enabled = true;
			
			positionHolder.x=obstacle_top.position.x;
			positionHolder.y=-530;
			positionHolder.z=acidCover.position.z;
			acidCover.position = positionHolder;
			acidCover.GetComponent<Renderer>().enabled = true;
			
			//bottom group
			positionHolder.x=obstacle_spike.position.x;
			
			// The spikes keep a fixed distance below the top part, so the gap moves with the
			// random height; with a difficulty outside 1 to 3, y keeps the -530 set for the acid
			// cover.
			if(GlobalsScript.gameDifficulty==1){
				positionHolder.y=obstacle_top.position.y - 830;
			}else if(GlobalsScript.gameDifficulty==2){
				positionHolder.y=obstacle_top.position.y - 800;
			}else if(GlobalsScript.gameDifficulty==3){
				positionHolder.y=obstacle_top.position.y - 800;
			}
			
			positionHolder.z=obstacle_spike.position.z;
			obstacle_spike.position = positionHolder;
			obstacle_spike.GetComponent<Renderer>().enabled = true;

			positionHolder.x=obstacle_top.position.x;
			positionHolder.y=stalagCover.position.y;
			positionHolder.z=stalagCover.position.z;
			stalagCover.position = positionHolder;
			stalagCover.GetComponent<Renderer>().enabled = true;
			
			whichType = 0;
		}
		//choose spike position
		else if(whichModule == 1)
		{
			positionHolder.x=obstacle_spike.position.x;
			
			// Here the height depends only on difficulty, and at levels 2 and 3 the spikes sit 80
			// units lower.
			if(GlobalsScript.gameDifficulty==1){
				positionHolder.y=750 - GlobalsScript.screenOffset.y;
			}else if(GlobalsScript.gameDifficulty==2){
				positionHolder.y=670 - GlobalsScript.screenOffset.y;
			}else if(GlobalsScript.gameDifficulty==3){
				positionHolder.y=670 - GlobalsScript.screenOffset.y;
			}
			
			positionHolder.z=obstacle_spike.position.z;
			obstacle_spike.position = positionHolder;
			obstacle_spike.GetComponent<Renderer>().enabled = true;
			
			positionHolder.x=obstacle_top.position.x;
			positionHolder.y=stalagCover.position.y;
			positionHolder.z=stalagCover.position.z;
			stalagCover.position = positionHolder;
			stalagCover.GetComponent<Renderer>().enabled = true;
			
			whichType = 1;
		}
		//choose SLIME position
		else if(whichModule == 2)
		{
			// The acid part stays where it is; only its cover moves, to y -500 at the top part's
			// x.
			obstacle_acid.GetComponent<Renderer>().enabled = true;
			positionHolder.x=obstacle_top.position.x;
			positionHolder.y=-500;
			positionHolder.z=acidCover.position.z;
			acidCover.position = positionHolder;
			acidCover.GetComponent<Renderer>().enabled = true;
			whichType = 2;
		}
	}
	
	public bool IsRendered()
	{
		// Covers are not checked, so an obstacle showing only a cover counts as not rendered.
		if(obstacle_spike.GetComponent<Renderer>().enabled == false && obstacle_top.GetComponent<Renderer>().enabled == false && obstacle_acid.GetComponent<Renderer>().enabled == false)
		 return false;
		else 
		 return true;
	}	
}
