/*
 * Plays a two-logo intro, a white fade into the main menu, and food sprites flying across the
 * screen behind the intro. Awake caches scene objects by name, and Start places and hides them.
 * Update then steps introState from 0 to 3: it fades both logos in, holds them, fades them out and
 * destroys them. It then fades white, tears down the DreamSequence, shows the menu and starts
 * looping music. A tap while the logos still exist skips straight to the white fade. Once the menu
 * is up, taps are hit-tested against the store's back button.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	GameObject rpig;
	GameObject rpigShadow;

	GameObject zallerexlogo;
	GameObject quatavexlogo;
	
	GameObject jumpTip;
	GameObject boostTip;
	
	/// <summary>
	/// Seconds the logos stay fully opaque before fading out; it only counts down in state 1 while
	/// alpha is exactly 1.
	/// </summary>
	float timer;

	/// <summary>
	/// 0 fades the logos in, 1 holds and fades them out, 2 fades to white, and 3 means the menu is
	/// shown, which no branch handles further.
	/// </summary>
	int introState;
	
	GameObject whiteFade;
	
	GameObject introFood1;
	GameObject introFood2;
	/// <summary>
	/// Countdown before the second food joins. The int overload of Random.Range excludes the max,
	/// so this is 8 to 19; drained at 10 per second, that is 0.8 to 1.9 seconds.
	/// </summary>
	float introFood2Delay;

	GameObject startButton;
	GameObject startText;
	/// <summary>
	/// Blink countdown for the start text. It drains at 4 per second, so the text toggles every
	/// 0.25 seconds.
	/// </summary>
	float startTextTimer;

	GameObject storeButton;
	GameObject scoresButton;
	GameObject SFXButton;
	GameObject MusicButton;
	GameObject ShareButton;
	GameObject Logo;
	GameObject ScoreObject;
	GameObject hateAdsButton;
	GameObject RateButton;
	GameObject storeMenu;
	
	GameObject displayedStore;
	GameObject displayedSign;
	GameObject previousStoreButton;
	GameObject nextStoreButton;
	GameObject storeBackButton;

	GameObject mainMenu;

	GameScript mainGameObject;
	

	// Use this for initialization
	void Awake () {
		
		// transform.Find also reaches inactive children. GameObject.Find, used below, returns only
		// active objects, so each named object must be active when Awake runs; the store menu is
		// hidden later, in Start.
		startButton = GameObject.Find("Canvas").transform.Find("Button").gameObject;
		startText = startButton.transform.Find("StartText").gameObject;
		startTextTimer = 1;
		
		rpig = GameObject.Find("rpig");
		rpigShadow = GameObject.Find("shadow");

		zallerexlogo = GameObject.Find("zallerexlogo");
		quatavexlogo = GameObject.Find("quatavexlogo");
		jumpTip = GameObject.Find("jumpTip");
		boostTip = GameObject.Find("boostTip");
		
		jumpTip.GetComponent<Renderer>().enabled = false;
		boostTip.GetComponent<Renderer>().enabled = false;
		
		storeButton = GameObject.Find("StoreButton");
		scoresButton = GameObject.Find("HighScoreButton");
		
		SFXButton = GameObject.Find("SFXButton");
		MusicButton = GameObject.Find("MusicButton");
		
		ShareButton = GameObject.Find("ShareButton");
		Logo = GameObject.Find("Logo");
		ScoreObject = GameObject.Find("Score");
		hateAdsButton = GameObject.Find("HateAdsButton");
		RateButton = GameObject.Find("RateButton");
		
		storeMenu	= GameObject.Find("StoreMenu");
		
		displayedStore			= GameObject.Find("displayedStore");
		displayedSign			= GameObject.Find("displayedSign");
		previousStoreButton		= GameObject.Find("previousStoreButton");
		nextStoreButton			= GameObject.Find("nextStoreButton");
		storeBackButton			= GameObject.Find("storeBackButton");
		
		whiteFade = GameObject.Find("whiteFade");
		
		introFood1 = GameObject.Find("introFood1");
		introFood2 = GameObject.Find("introFood2");
		introFood2Delay = Random.Range(8, 20);
		
		mainMenu = GameObject.Find("MainMenu");
		
		mainGameObject = GameObject.Find("MainGameObject").GetComponent<GameScript>();
		
		// Stays hidden until the intro reaches state 3.
		startButton.SetActive(false);
	}
	void Start () {
		
		// Centres the dream sequence on x 0 at the camera's height, keeping its own depth.
		GameObject.Find("DreamSequence").transform.position = new Vector3(0,Camera.main.transform.position.y,GameObject.Find("DreamSequence").transform.position.z);
		
		// Converts screen points (25% width, 66% height here; 75%, 33% below) at the near clip
		// plane, then restores the sprite's original z so only x and y move.
		float tempPosZ = zallerexlogo.transform.position.z;
		zallerexlogo.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.25f, Screen.height*0.66f, Camera.main.nearClipPlane));
		zallerexlogo.transform.position = new Vector3(zallerexlogo.transform.position.x,zallerexlogo.transform.position.y, tempPosZ);
		
		tempPosZ = quatavexlogo.transform.position.z;
		quatavexlogo.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.75f, Screen.height*0.33f, Camera.main.nearClipPlane));
		quatavexlogo.transform.position = new Vector3(quatavexlogo.transform.position.x,quatavexlogo.transform.position.y, tempPosZ);
		
		// The white fade and both logos start fully transparent.
		whiteFade.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		introFood1.SetActive(false);
		introFood2.SetActive(false);

		zallerexlogo.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		quatavexlogo.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		
		introState = 0;
		timer = 2;
		
		GlobalsScript.pigIdle = true;
		
		storeMenu.SetActive(false);
	}
	
	/// <summary>
	/// Only blocks the tap handling in Update by clearing canButtonDown.
	/// </summary>
	public void OpenRate(){
		GlobalsScript.canButtonDown = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(introState == 0){
			if(zallerexlogo != null){
				
				// MoveTowards at 0.25 per second takes alpha from 0 to 1 in 4 seconds. It clamps
				// at the target, so the exact == 1 test is reached. The second logo copies the
				// colour, so both logos fade together.
				zallerexlogo.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.MoveTowards(zallerexlogo.GetComponent<SpriteRenderer>().color.a, 1.0f, Time.deltaTime * (1 / 4.0f)));
				quatavexlogo.GetComponent<SpriteRenderer>().color = zallerexlogo.GetComponent<SpriteRenderer>().color;
				if(zallerexlogo.GetComponent<SpriteRenderer>().color.a == 1){
					introState = 1;
				}
				
			}
		}else if(introState == 1){

			if(zallerexlogo != null){
				
				if(zallerexlogo.GetComponent<SpriteRenderer>().color.a == 1){
					timer -= Time.deltaTime;
				}
				
				// After the 2-second hold, alpha falls at 0.25 per second over 4 seconds; at
				// exactly 0, both logos are destroyed.
				if(timer <= 0){
					zallerexlogo.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.MoveTowards(zallerexlogo.GetComponent<SpriteRenderer>().color.a, 0.0f, Time.deltaTime * (1 / 4.0f)));
					quatavexlogo.GetComponent<SpriteRenderer>().color = zallerexlogo.GetComponent<SpriteRenderer>().color;
					if(zallerexlogo.GetComponent<SpriteRenderer>().color.a == 0){
						
						Destroy(zallerexlogo);
						zallerexlogo = null;
						Destroy(quatavexlogo);
						quatavexlogo = null;
						
						introState = 2;
					}
				}
			}
			
		}else if(introState == 2){
			// Alpha rises at 0.5 per second, so the white fade covers the screen in 2 seconds.
			whiteFade.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.MoveTowards(whiteFade.GetComponent<SpriteRenderer>().color.a, 1.0f, Time.deltaTime * (1 / 2.0f)));

			if(whiteFade.GetComponent<SpriteRenderer>().color.a == 1){
				
				introState = 3;
				whiteFade.SetActive(false);
			
				// Null checks are needed because a tap can enter state 2 while the logos still
				// exist.
				if(zallerexlogo != null){
					Destroy(zallerexlogo);
					zallerexlogo = null;
				}
				if(quatavexlogo != null){
					Destroy(quatavexlogo);
					quatavexlogo = null;
				}
				
				Destroy(GameObject.Find("DreamSequence"));
				// Nulling introFood1 switches off the food block further down for good.
				introFood1 = null;
				introFood2 = null;
				whiteFade = null;

				
				GlobalsScript.UICamera.SetActive(true);
				GlobalsScript.particleCamera.SetActive(true);

				startButton.SetActive(true);

				mainMenu.SetActive(true);
				
				// The mode label is hidden while difficultyUnlocked is 0.
				if(GlobalsScript.difficultyUnlocked == 0){
					GameObject.Find("ModeText").GetComponent<Renderer>().enabled = false;
				}

				GlobalsScript.audio.Stop();
				GlobalsScript.musicSource.clip = GlobalsScript.GameThemeSound;
				GlobalsScript.musicSource.loop = true;
				
				// With music off, the theme still starts playing, only at volume 0.
				if(GlobalsScript.MusicOff){
					GlobalsScript.musicSource.volume = 0;
				}else{
					GlobalsScript.musicSource.volume = 0.5f;	
				}

				GlobalsScript.musicSource.Play();
			}
		}
		
		if(startButton.activeInHierarchy){
			
			// A flipped sign hides the start text; otherwise the text blinks.
			if(GlobalsScript.signFlipped){
				startText.SetActive(false);
			}else{

				startTextTimer -= (2 * 2) * Time.deltaTime;
				if(startTextTimer <= 0 ){
					startText.SetActive(!startText.activeInHierarchy);
					startTextTimer = 1;
				}
			}
		}
		
		//intro food stuff
		if(introFood1 != null){
			
			// Only the first food flies until its delay runs out; after that, both foods are moved
			// or respawned each frame.
			int howManyIntroFood = 1;
			if(introFood2Delay <= 0){
				howManyIntroFood = 2;
			}else{
				introFood2Delay -= 2 * 5 * Time.deltaTime;
			}
			//start up the second intro food if needed
			
			for(int k=0; k<howManyIntroFood; k++){
			
				GameObject whichFood = introFood1;
				if(k == 1){
					whichFood = introFood2;
				}
			
				if(whichFood.activeInHierarchy){
				
					// Position advances by twice the flickVector per second. The food spins
					// clockwise when moving right and counter-clockwise when moving left. It
					// deactivates once past ±600 on x, after starting at ±700: at an x speed of
					// 300, the crossing takes about 4.3 seconds.
					whichFood.transform.position = new Vector3(whichFood.transform.position.x + ( whichFood.GetComponent<IntroFoodScript>().flickVector.x * Time.deltaTime * 2 ), whichFood.transform.position.y + (whichFood.GetComponent<IntroFoodScript>().flickVector.y * Time.deltaTime * 2), whichFood.transform.position.z);
				
					if(whichFood.GetComponent<IntroFoodScript>().flickVector.x > 0){
						whichFood.transform.eulerAngles = new Vector3(whichFood.transform.eulerAngles.x, whichFood.transform.eulerAngles.y, whichFood.transform.eulerAngles.z - (Time.deltaTime * 300));
						if(whichFood.transform.position.x > 600){
							whichFood.SetActive(false);
						}
					}else{
						whichFood.transform.eulerAngles = new Vector3(whichFood.transform.eulerAngles.x, whichFood.transform.eulerAngles.y, whichFood.transform.eulerAngles.z + (Time.deltaTime * 300));
						if(whichFood.transform.position.x < -600){
							whichFood.SetActive(false);
						}
					}
				}else{
				
					// Inactive food is respawned only while the menu is hidden, so flights stop
					// once the menu appears.
					if(!mainMenu.activeInHierarchy){
						newIntroFood(whichFood);	
					}
				}
			}
		}
		
		// Keeps the tap that skips the intro from also pressing a menu button in the same frame.
		bool logoTappedSkip = false;
		if(Input.GetMouseButtonDown(0)){
			
			if(zallerexlogo != null){
				introState = 2;
				logoTappedSkip = true;					
			}
		}
		
		if(mainMenu.activeInHierarchy){
			if(Input.GetMouseButtonDown(0)){
				
				// The world point is truncated to a Vector2 so it can be used with
				// Collider2D.OverlapPoint.
				Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				if(!logoTappedSkip){
					if(GlobalsScript.canButtonDown){
						
						if(hateAdsButton.activeInHierarchy){
						
							bool didHitQuad = hateAdsButton.GetComponent<Collider2D>().OverlapPoint(mousePos);
							
							if(didHitQuad){
							}
						}
						
						if(storeMenu.activeInHierarchy){
							
							Debug.Log("STORE");
							
							bool didHitPSB = previousStoreButton.GetComponent<Collider2D>().OverlapPoint(mousePos);
							
							if(didHitPSB){
							}
							
							bool didHitNSB = nextStoreButton.GetComponent<Collider2D>().OverlapPoint(mousePos);
							
							if(didHitNSB){
							}
							
							// Closes the store when the tap lands on the store's back button
							// collider.
							bool didHitSBB = storeBackButton.GetComponent<Collider2D>().OverlapPoint(mousePos);
							
							if(didHitSBB){
								Debug.Log("STORE CLOSE");

								storeMenu.SetActive(false);
							}
						}
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Picks one of four sprites (Random.Range(0,4) gives 0 to 3) and a side. The height is step ×
	/// 25 − 250 relative to the camera, for steps 0 to 19, which gives −250 to +225. Speeds are 150
	/// to 188 on x and 20 to 58 on y, in steps of 2.
	/// </summary>
	void newIntroFood(GameObject whichFood){
		
		int newFoodNum = Random.Range(0,4);
		
		Sprite newFoodSprite = GlobalsScript.burger_Sprite;
		
		if(newFoodNum == 0){
			newFoodSprite = GlobalsScript.burger_Sprite;
		}else if(newFoodNum == 1){
			newFoodSprite = GlobalsScript.fries_Sprite;
		}else if(newFoodNum == 2){
			newFoodSprite = GlobalsScript.drink_Sprite;
		}else if(newFoodNum == 3){
			newFoodSprite = GlobalsScript.icecream_Sprite;
		}
		
		whichFood.GetComponent<SpriteRenderer>().sprite = newFoodSprite; 
		
		int lOrR = Random.Range(0,2);
		
		int yPos = Random.Range(0,20) * 25 - 250 + Mathf.FloorToInt(Camera.main.transform.position.y);
		
		if(lOrR == 0){
			whichFood.transform.position = new Vector3(-700, yPos, whichFood.transform.position.z);
			
			// Food spawned below the camera flies upward, and food at or above it flies downward.
			// For example, step 4 gives −150, so the y speed is positive.
			if(yPos - Mathf.FloorToInt(Camera.main.transform.position.y) < 0){
				whichFood.GetComponent<IntroFoodScript>().flickVector = new Vector2(Random.Range(0,20) * 2 + 150, Random.Range(0,20) * 2 + 20);
			}else{
	
				whichFood.GetComponent<IntroFoodScript>().flickVector = new Vector2(Random.Range(0,20) * 2 + 150, -(Random.Range(0,20) * 2 + 20));
			}
			
		}else{
			whichFood.transform.position = new Vector3(700, yPos, whichFood.transform.position.z);
			
			if(yPos - Mathf.FloorToInt(Camera.main.transform.position.y) < 0){
				whichFood.GetComponent<IntroFoodScript>().flickVector = new Vector2((Random.Range(0,20) * 2 + 150) * -1, Random.Range(0,20) * 2 + 20);
			}else{
				whichFood.GetComponent<IntroFoodScript>().flickVector = new Vector2((Random.Range(0,20) * 2 + 150) * -1, -(Random.Range(0,20) * 2 + 20));
			}
		}
		
		// Activated last, so next frame's Update sees it as in flight and moves it.
		whichFood.SetActive(true);
	}	
}
