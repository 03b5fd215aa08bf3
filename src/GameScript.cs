/*
 * Runs a timed food-ordering round in which a line of eight reused customer objects is served by
 * pressing one of four item buttons, through the Q, W, O and P keys or UI calls into
 * ButtonPressed. Start caches the scene objects by name and hides the menus. Update counts down
 * the timer, slides customers toward their target slots, animates the pig, and runs the fall and
 * splash sequence that ends in ShowGameOver. A correct press goes through PullNextColor, which
 * scores, refills the timer and recycles a slot to the back of the line; a wrong press or an empty
 * timer sets rpigHit, which freezes the round. Difficulty, speed, sound flags and sprites are
 * shared through static GlobalsScript fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every object this script looks up by name must exist in the scene and be active when Start runs,
/// because GameObject.Find does not return inactive objects.
/// </summary>
public class GameScript : MonoBehaviour {

/// <summary>
/// Seconds on a full timer, and also the cap after refills. The timer bar moves 28.2 units left per
/// second lost, so an empty timer puts the bar at x = -282.
/// </summary>
public const double STARTING_TIMER = 10;

 	private GameObject theCanvas;

	private GameObject scoreObject;

	private GameObject scoreText;
	private GameObject lastScoreNumber;
	private GameObject bestScoreNumber;

	/// <summary>
	/// Set by StartGame. When true, PullFirstColor and PullNextColor may give a customer two items,
	/// which ButtonPressed then checks as a pair.
	/// </summary>
	bool doublesMode = false;
	/// <summary>
	/// Window for the second press of a two-item order. It is set to 3 on the first correct press
	/// and drained at 10 per second, which gives about 0.3 seconds.
	/// </summary>
	double doublesModeTimer = 0;
	/// <summary>
	/// The two buttons pressed so far for a two-item order; -1 means not pressed yet. PullNextColor
	/// and ResetGame reset both to -1.
	/// </summary>
	int doublesMode_button1 = -1;
	int doublesMode_button2 = -1;

	private ScrollObjects scrollObjects;
	Color defaultColor = new Color(1, 1, 1, 1);
	Vector3 defaultScale = new Vector3(100, 100, 1);
	Vector3 fartDefaultScale = new Vector3(25, 25, 1);

	Vector2 rpig_collisionPoint = new Vector2(0, 0);
	Vector3 bubble_spawnPosition = new Vector2(0, 0);

	/// <summary>
	/// Scratch value for the random item picks in PullFirstColor and PullNextColor; the picked item
	/// is stored on the customer, not kept here.
	/// </summary>
	int whichColor = 0;

	GameObject foodButtons = null;
	GameObject color1;
	GameObject color2;
	GameObject color3;
	GameObject color4;

	private GameObject employee;
	/// <summary>
	/// Ring of eight customer slots. whichCustomer is the slot at the counter; the six slots from
	/// whichCustomer onward, wrapping, are the ones moved and re-targeted, and slot whichCustomer+6
	/// is the one recycled to the back of the line.
	/// </summary>
	private GameObject[] customers;
	private int whichCustomer = 0;

	/// <summary>
	/// Counts down by Time.deltaTime * timerTickSpeed while the round is live; when it reaches 0,
	/// Update ends the round through TimeUp.
	/// </summary>
	private double timer = STARTING_TIMER;
	/// <summary>
	/// Countdown rate multiplier. It rises by 0.4 every 20 points, so after 40 points the timer
	/// drains 1.8 seconds per real second.
	/// </summary>
	private double timerTickSpeed = 1;
	private GameObject timerImage;
	private GameObject timerMask;
	private GameObject timerFlash;
	/// <summary>
	/// Set to 1 on each correct serve and drained at 16 per second, so the timer flash shows for
	/// about 1/16 of a second.
	/// </summary>
	private double timerFlashTimer = 0;


	private GameObject theDoor;

	ParticleSystem cashExplode;

	private GameObject storeMenu;
	private GameObject displayedStore;
	private GameObject displayedSign;
	private GameObject previousStoreButton;
	private GameObject nextStoreButton;
	private GameObject storeBackButton;

	private GameObject logo;
	public GameObject mainMenu;
	private GameObject menuStuff;
	private GameObject pauseMenu;
	private GameObject gameOverMenu;
	private GameObject menuBackground;
	private GameObject quitButton;
	private GameObject replayButton;
	private GameObject shareButton;
	private GameObject scoreButton;
	private GameObject SFXButton;
	private GameObject MusicButton;
	private GameObject pausedWords;
	private GameObject quitPauseButton;
	private GameObject resumeButton;
	private GameObject SFXPauseButton;
	private GameObject MusicPauseButton;

	private GameObject rpig;
	private SpriteRenderer rpig_spriteRenderer;
	private GameObject jumpTip;
	private GameObject boostTip;
	private GameObject pauseButton;
	private Vector3 MoveObstacle_position = new Vector3(0, 0, 0);
	private Vector3 MoveBubble_position = new Vector3(0, 0, 0);

	AnimatorStateInfo currentBaseState;

	private GlobalsScript globalsScript;

	bool nextPulled = false;

	public bool gameStarted {
		set; get;
	}
	/// <summary>
	/// True once the round has ended by a wrong order, a timeout or the pig leaving its bounds. It
	/// stops the countdown, customer movement, scrolling and input, and lets the fall sequence run.
	/// </summary>
	private bool rpigHit = false;
	/// <summary>
	/// Delay before the pig starts falling. It is drained at 2.5 per second, so a value of 1 holds
	/// for 0.4 seconds.
	/// </summary>
	private double rPigHitPauseTimer = 0;
	/// <summary>
	/// Delay between the pig reaching the floor and ShowGameOver. It is drained at 5 per second, so
	/// 3.0 lasts 0.6 seconds.
	/// </summary>
	private double rPigSplashTimer = 0;
	private GameObject screenFlash;
	private double flashTimer = 0;
	/// <summary>
	/// Set by ResetGame; while true, Update fades out the jump and boost tips.
	/// </summary>
	private bool firstAction = false;
	private Vector3 rpig_position;
	/// <summary>
	/// Horizontal slide phase: 1 moves the pig right toward x = 265 while it widens and flattens, 2
	/// waits until it is back at x = 160, and 0 is at rest.
	/// </summary>
	private int slideState = 0;

	/// <summary>
	/// Added to the pig's y once per frame during the fall, without deltaTime scaling, and reduced
	/// by 60 per second. Outside the fall it tilts the pig by 1.5 degrees per unit.
	/// </summary>
	private float pigYVelocity = 0;

	/// <summary>
	/// Positive values count down to a blink. Values between 0 and -1 keep the blink sprite for
	/// about 0.1 seconds, and below -1 it is reset to a whole number from 10 to 26, which is 1.0 to
	/// 2.6 seconds at 10 per second.
	/// </summary>
	private float rPigBlinkTimer = 0;
	bool gamePaused = false;
	private GameObject unlockResumeButton;

	private int displayedScore = 0;
	private int score = 0;
	private int highScore = 0;

	// Use this for initialization
	void Awake () {
		nextPulled = false;
	}

	/// <summary>
	/// All lookups come before the SetActive(false) calls at the end. A later Find on an object
	/// hidden earlier would return null, so keep that order when adding objects.
	/// </summary>
	void Start () {
		scrollObjects = GameObject.Find("ScrollObject").GetComponent<ScrollObjects>();

		whichColor = 0;

		lastScoreNumber = GameObject.Find ("LastScoreNumber");
		bestScoreNumber = GameObject.Find ("BestScoreNumber");

		foodButtons = GameObject.Find("foodButtons");
		color1 = GameObject.Find("color1");
		color1.GetComponent<Button>().enabled = false;
		color2 = GameObject.Find("color2");
		color2.GetComponent<Button>().enabled = false;
		color3 = GameObject.Find("color3");
		color3.GetComponent<Button>().enabled = false;
		color4 = GameObject.Find("color4");
		color4.GetComponent<Button>().enabled = false;

		foodButtons.SetActive (false);

		employee = GameObject.Find ("employee");
		customers = new GameObject[8];
		customers[0] = GameObject.Find ("customer1");
		customers[1] = GameObject.Find ("customer2");
		customers[2] = GameObject.Find ("customer3");
		customers[3] = GameObject.Find ("customer4");
		customers[4] = GameObject.Find ("customer5");
		customers[5] = GameObject.Find ("customer6");
		customers[6] = GameObject.Find ("customer7");
		customers[7] = GameObject.Find ("customer8");

		// Hides all eight customers at load; the round setup in PullFirstColor positions them
		// again.
		RemoveCustomers ();
		whichCustomer = 0;

		timerMask = GameObject.Find ("timerMask");
		timerImage = GameObject.Find ("timerImage");
		timerFlash = GameObject.Find ("timerFlash");

		theDoor = GameObject.Find ("theDoor");

		screenFlash = GameObject.Find ("screenflash");
		screenFlash.SetActive(false);

		cashExplode = GameObject.Find ("CashExplode").GetComponent<ParticleSystem>();

		// Get the menu stuff
		menuBackground = GameObject.Find ("MenuBackground");
		quitButton = GameObject.Find ("QuitButton_GameOver");
		replayButton = GameObject.Find ("ReplayButton");
		shareButton = GameObject.Find ("ShareButton");
		scoreButton = GameObject.Find ("HighScoreButton");
		logo = GameObject.Find ("Logo");
		pausedWords = GameObject.Find ("PausedWords");
		resumeButton = GameObject.Find ("ResumeButton");
		quitPauseButton = GameObject.Find ("QuitButton_Pause");

		storeMenu = GameObject.Find ("StoreMenu");
		displayedStore = GameObject.Find ("displayedStore");
		displayedSign = GameObject.Find ("displayedSign");
		previousStoreButton = GameObject.Find ("previousStoreButton");
		nextStoreButton = GameObject.Find ("nextStoreButton");
		storeBackButton = GameObject.Find ("storeBackButton");

		mainMenu = GameObject.Find ("MainMenu");
		menuStuff = GameObject.Find ("MenuStuff");
		pauseMenu = GameObject.Find ("PauseMenu");

		// Modify the pause sprites with the right color & stuff
		Component[] components = pauseMenu.GetComponentsInChildren (typeof(Renderer));
		Renderer thisRenderer;
		foreach (Component comp in components) {
			thisRenderer = comp as Renderer;
			thisRenderer.sortingLayerName = "UIContent";
		}

		gameOverMenu = GameObject.Find ("GameOver");
		
		// Modify the game over sprites
		components = gameOverMenu.GetComponentsInChildren (typeof(Renderer));
		foreach (Component comp in components) {
			thisRenderer = comp as Renderer;
			thisRenderer.sortingLayerName = "UIContent";
		}
		
		timerMask.SetActive (false);

		SFXButton = GameObject.Find ("SFXButton");
		MusicButton = GameObject.Find ("MusicButton");
		SFXPauseButton = GameObject.Find ("SFXButton_Pause");
		MusicPauseButton = GameObject.Find("MusicButton_Pause");

		rpig = GameObject.Find("rpig");
		rpig_spriteRenderer = rpig.GetComponent<SpriteRenderer>();

		rpig_position = new Vector3(rpig.transform.position.x, rpig.transform.position.y, rpig.transform.position.z);
		jumpTip = GameObject.Find("jumpTip");
		boostTip = GameObject.Find("boostTip");

		pauseButton = GameObject.Find("pauseButton");
		pauseButton.SetActive (false);

		globalsScript = GameObject.Find("GlobalsObject").GetComponent<GlobalsScript>();

		theCanvas = GameObject.Find ("Canvas");

		scoreObject = GameObject.Find ("Score");
		// The score is placed at (390, -193), corrected by the camera's y. It is then moved under
		// the Canvas as the first child, so it draws before and therefore behind the other canvas
		// elements.
		Vector3 newScoreObject_pos = new Vector3 (390, -193, scoreObject.transform.position.z);

		newScoreObject_pos.y -= GlobalsScript.mainCamera.transform.position.y;
		scoreObject.transform.position = newScoreObject_pos;
		scoreObject.transform.parent = theCanvas.transform;
		scoreObject.transform.SetAsFirstSibling();

		scoreText = GameObject.Find ("ScoreText");
		scoreObject.SetActive(false);

		score = 0;
		scoreText.GetComponent<Text>().text = score.ToString();
		
		// Get the high score
		if (GlobalsScript.gameDifficulty == 1) {
			highScore = PlayerPrefs.GetInt( "com.zallerex.fartypig.highscore");
		} else if( GlobalsScript.gameDifficulty == 2 ) {
			highScore = PlayerPrefs.GetInt( "com.zallerex.fartypig.highscorehard");
		} else if( GlobalsScript.gameDifficulty == 3 ) {
			highScore = PlayerPrefs.GetInt( "com.zallerex.fartypig.highscoreinsane");
		}

		unlockResumeButton = GameObject.Find ("UnlockResumeButton");

		gameStarted = false;
		// The integer overload of Random.Range(0, 17) returns 0 to 16, so the first blink comes
		// after 10 to 26 units, which is 1.0 to 2.6 seconds.
		rPigBlinkTimer = Mathf.Floor(Random.Range(0, 17)) + 10;

		// These buttons are hidden only after both they and HighScoreButton, also stored as
		// scoreButton, have been found.
		GameObject.Find("MoreGamesButton").SetActive( false );
		GameObject.Find("RateButton").SetActive( false );
		GameObject.Find("StoreButton").SetActive(false);
		GameObject.Find("HighScoreButton").SetActive(false);
		mainMenu.SetActive (false);
		pauseMenu.SetActive (false);
		gameOverMenu.SetActive (false);
		menuBackground.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		// Each touch that began this frame is converted to a world point and hit-tested in
		// InputScript.
		if (Input.touchCount > 0)
		{
			for (uint i = 0; i < Input.touchCount; ++i)
			{
				if (Input.touches[i].phase == TouchPhase.Began) {
					Vector2 point = Camera.main.ScreenToWorldPoint(
						new Vector3(Input.touches[i].position.x, Input.touches[i].position.y, 0));
					InputScript(point);
				}
			}
		}
		// The mouse is read only when there are no touches, so a tap that Unity also reports as a
		// mouse click is not handled twice.
		if( Input.GetMouseButtonDown(0) && Input.touchCount == 0 ) {
			Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			InputScript(point);
		}

		// Key map: Q is 0, W is 3, O is 1 and P is 2, matching the button numbering in
		// ButtonPressed.
		if( Input.GetKeyDown(KeyCode.Q) ) {
			ButtonPressed(0);
		}
		if( Input.GetKeyDown(KeyCode.W) ) {
			ButtonPressed(3);
		}
		if( Input.GetKeyDown(KeyCode.O) ) {
			ButtonPressed(1);
		}
		if( Input.GetKeyDown(KeyCode.P) ) {
			ButtonPressed(2);
		}


		if ( !rpigHit && !gamePaused && gameStarted) {
			// Update the timer
			timer -= Time.deltaTime*timerTickSpeed;
			// The bar's x is -28.2 times the seconds lost. For example, timer = 4 gives -28.2 * 6
			// = -169.2.
			timerImage.transform.localPosition = new Vector3( (float)(-(28.2)*(STARTING_TIMER - timer)), timerImage.transform.localPosition.y, timerImage.transform.localPosition.z);
			timerFlash.transform.localPosition = timerImage.transform.localPosition;
			// With a 10-second timer the bar is red below 3.33, yellow below 6.67 and green
			// otherwise.
			if (timer < (STARTING_TIMER/3)) {
				timerImage.GetComponent<Image>().color = new Color(1, 0, 0);
			} else if( timer < ((STARTING_TIMER/3) * 2) ) {
				timerImage.GetComponent<Image>().color = new Color(1, 1, 0);
			}else{
				timerImage.GetComponent<Image>().color = new Color(0, 1, 0);
			}

			if( timer <= 0 ) {
				rpigHit = true;
				TimeUp();
			}

			// This only runs after the first correct press of a two-item order. If the second
			// press does not arrive before the window drains, the order counts as wrong.
			if( doublesModeTimer > 0 && doublesMode_button1 > -1 ) {
				doublesModeTimer -= (Time.deltaTime)*10;
				if( doublesModeTimer <= 0 ) {
					OrderWrong();
					rpigHit = true;
				}
			}

			// Moves the six active slots right at 800 units per second and clamps each one to its
			// target. A slot already right of its target snaps to it in one frame.
			for( int i = 0; i < 6; i++ ) {
				int wCustomerSlot = (i + whichCustomer)%customers.Length;

				if( customers[wCustomerSlot].transform.position.x != customers[wCustomerSlot].GetComponent<CustomerScript>().targetPosition.x ) {
					customers[wCustomerSlot].transform.position = new Vector3(customers[wCustomerSlot].transform.position.x + (800)*Time.deltaTime, customers[wCustomerSlot].transform.position.y, customers[wCustomerSlot].transform.position.z);

					if( customers[wCustomerSlot].transform.position.x > customers[wCustomerSlot].GetComponent<CustomerScript>().targetPosition.x ) {
						customers[wCustomerSlot].transform.position = new Vector3(customers[wCustomerSlot].GetComponent<CustomerScript>().targetPosition.x, customers[wCustomerSlot].transform.position.y, customers[wCustomerSlot].transform.position.z);
					}
				}
			}

			// The flag ends false as soon as any customer's customerServed equals 1, and in that
			// case the door shows open; otherwise it shows closed.
			bool isAnyCustomerServed = true;
			for( int i = 0; i < customers.Length; i++ ) {
				if( customers[i].GetComponent<CustomerScript>().customerServed == 1 ) {
					isAnyCustomerServed = false;
					break;
				}
			}

			if( !isAnyCustomerServed ) {
				theDoor.GetComponent<SpriteRenderer>().sprite = GlobalsScript.doorOpen_Sprite;
			} else {
				theDoor.GetComponent<SpriteRenderer>().sprite = GlobalsScript.doorClosed_Sprite;
			}
		}

		// Idle bob between y = 420 and y = 480, shifted by the screen offset, at 75 units per
		// second. rpigUp true means the pig is moving up, and it flips at each end.
		if ( GlobalsScript.pigIdle ) {
			if (rpig.transform.position.y > 420 - GlobalsScript.screenOffset.y && !GlobalsScript.rpigUp) {
				rpig.transform.position = new Vector3(rpig.transform.position.x, rpig.transform.position.y - (75)*Time.deltaTime, rpig.transform.position.z);
				if( rpig.transform.position.y <= 420 - GlobalsScript.screenOffset.y ) {
					GlobalsScript.rpigUp = true;
				}
			}
			if (rpig.transform.position.y < (480 - GlobalsScript.screenOffset.y) && GlobalsScript.rpigUp) {
				rpig.transform.position = new Vector3(rpig.transform.position.x, rpig.transform.position.y + (75)*Time.deltaTime, rpig.transform.position.z);
				if( rpig.transform.position.y >= 480  - GlobalsScript.screenOffset.y) {
					GlobalsScript.rpigUp = false;
				}
			}
		}

		if( gameStarted ) {
			if (!rpigHit && !gamePaused) {
				// Going above y = 790 ends the round and starts the 0.4-second hold before the
				// fall.
				if( rpig.transform.position.y > 790 - GlobalsScript.screenOffset.y ) {
					rpigHit = true;
					rPigHitPauseTimer = 1;
					pigYVelocity = 0;
					flashTimer = 1;
				}
			}

			// Fades both tips together from jumpTip's alpha, 1 to 0 over one second, and then
			// turns both renderers off.
			if( firstAction ) {
				if( jumpTip.GetComponent<Renderer>().enabled) {
					if( jumpTip.GetComponent<Renderer>().material.color.a > 0 ) {
						Color tColor = jumpTip.GetComponent<Renderer>().material.color;
						tColor.a = Mathf.MoveTowards(tColor.a, 0, Time.deltaTime);
						jumpTip.GetComponent<Renderer>().material.color = tColor;
						boostTip.GetComponent<Renderer>().material.color = tColor;
					} else {
						jumpTip.GetComponent<Renderer>().enabled = false;
						boostTip.GetComponent<Renderer>().enabled = false;
					}
				}
			}

			if (!rpigHit && !gamePaused) {
				// Touching the floor at y = 160 skips the fall and starts the splash timer
				// directly.
				if (rpig.transform.position.y <= 160 - GlobalsScript.screenOffset.y) {
					rPigSplashTimer = 3.0;
					rpigHit = true;
					pigYVelocity = 0;
				}

				if (slideState == 1) {
					if(rpig.transform.position.x < 265 - GlobalsScript.screenOffset.x ) {
						rpig.transform.position = new Vector3(rpig.transform.position.x + (300)*Time.deltaTime, rpig.transform.position.y, rpig.transform.position.z);

						rpig.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

						if( rpig.transform.localScale.x < 125 ) {
							rpig.transform.localScale = new Vector3(rpig.transform.localScale.x + (150)*Time.deltaTime, rpig.transform.localScale.y, rpig.transform.localScale.z);
						}
						
						if( rpig.transform.localScale.y > 80 ) {
							rpig.transform.localScale = new Vector3(rpig.transform.localScale.x, rpig.transform.localScale.y - (150)*Time.deltaTime, rpig.transform.localScale.z);
						}
						if( rpig.transform.position.x >= 265 - GlobalsScript.screenOffset.x ) {
							slideState = 2;
						}
					}
				} else if (slideState == 2) {
					if(rpig.transform.position.x <= 160 - GlobalsScript.screenOffset.x ) {
						rpig.transform.position = new Vector3(160 - GlobalsScript.screenOffset.x, rpig.transform.position.y, rpig.transform.position.z);
						slideState = 0;
					}
				}

				// Outside the slide-right phase, the pig is drawn back to x = 160 at 300 units per
				// second, its scale eases back to 100 on both axes, and it tilts with its vertical
				// velocity.
				if (slideState != 1) {
					if (rpig.transform.position.x > 160 - GlobalsScript.screenOffset.x ) {
						rpig.transform.position = new Vector3(rpig.transform.position.x - (300)*Time.deltaTime, rpig.transform.position.y, rpig.transform.position.z);
					}
					if (rpig.transform.localScale.x > 100) {
						rpig.transform.localScale = new Vector3(rpig.transform.localScale.x - (150)*Time.deltaTime, rpig.transform.localScale.y, rpig.transform.localScale.z);
						if( rpig.transform.localScale.x < 100 ) {
							rpig.transform.localScale = new Vector3(100, rpig.transform.localScale.y, rpig.transform.localScale.z);
						}
					}
					if (rpig.transform.localScale.y < 100) {
						rpig.transform.localScale = new Vector3(rpig.transform.localScale.x, rpig.transform.localScale.y + (150)*Time.deltaTime, rpig.transform.localScale.z);
						if( rpig.transform.localScale.y > 100 ) {
							rpig.transform.localScale = new Vector3(rpig.transform.localScale.x, 100, rpig.transform.localScale.z);
						}
					}

					rpig.transform.rotation = Quaternion.Euler(new Vector3(0, 0, pigYVelocity*1.5f));
				}
			}
		}

		if( rPigHitPauseTimer > 0 ) {
			rPigHitPauseTimer -= (2.5)*Time.deltaTime;
		}
		// The fall starts once the hold has run out, or at once after OrderWrong or TimeUp, which
		// leave the hold at 0. The pig spins 500 degrees per second, and it is hidden when it
		// reaches the floor, which also starts the splash timer.
		if( rPigHitPauseTimer <= 0 && rpigHit ) {
			if (rpig.transform.position.y > 160 - GlobalsScript.screenOffset.y) {
					rpig.transform.position = new Vector3(rpig.transform.position.x, rpig.transform.position.y + (pigYVelocity), rpig.transform.position.z);
					pigYVelocity -= (Time.deltaTime)*60;
					rpig.transform.Rotate(0, 0, (500)*Time.deltaTime);
					if (rpig.transform.position.y <= 160 - GlobalsScript.screenOffset.y) {
						rPigSplashTimer = 3.0;
						rpig.GetComponent<Renderer>().enabled = false;
					}
				}
		}

		// The splash countdown pauses while menuBackground is shown, for example by PauseGame, and
		// when it finishes it ends the round and shows the game-over data.
		if( rPigSplashTimer > 0 && !menuBackground.activeInHierarchy ) {
				rPigSplashTimer -= 5.0f*Time.deltaTime;
				if( rPigSplashTimer <= 0 ) {
					menuBackground.SetActive (true);

					gameStarted = false;

					ShowGameOver ();
				}
			}

		// Screen flash from OrderWrong and TimeUp: 1 drained at 16 per second, so about 1/16 of a
		// second, and it holds while the game is paused.
		if ( flashTimer > 0 & !gamePaused) {
			flashTimer -= 16*Time.deltaTime;
			if( flashTimer <= 0 ) {
				screenFlash.SetActive(false);
			}
		}

		if ( timerFlashTimer > 0 & !gamePaused) {
			timerFlashTimer -= 16*Time.deltaTime;
			if( timerFlashTimer <= 0 ) {
				timerFlash.SetActive(false);
			}
		}

		// Scrolling depends only on rpigHit and gamePaused, not on gameStarted, so it also runs on
		// the menu.
		if (!rpigHit && !gamePaused) {
			// Move Obstacles
			scrollObjects.UpdateScroll();
		}
		
		// Three-phase blink cycle: count down, show the blink sprite until -1, then restore the
		// normal sprite and pick a new delay.
		if (rPigBlinkTimer > 0) {
			rPigBlinkTimer -= 10 * Time.deltaTime;
			if( rPigBlinkTimer <= 0 ) {
				rpig_spriteRenderer.sprite = GlobalsScript.rpigBlink_Sprite;
			}
		} else {
			if (rPigBlinkTimer > -1) {
				rPigBlinkTimer -= 10 * Time.deltaTime;
			} else {
				rpig_spriteRenderer.sprite = GlobalsScript.rpig_Sprite;
				rPigBlinkTimer = Mathf.Floor(Random.Range(0, 17)) + 10;
			}
		}
	}

	/// <summary>
	/// Called once from Update when the splash timer finishes. It writes the last score, stores a
	/// new best under the current difficulty's key, shows the best, reports the score and closes
	/// the store.
	/// </summary>
	void ShowGameOver()
	{
		Debug.Log ("SHOW GAME OVER");

		foodButtons.SetActive (false);

		lastScoreNumber.GetComponent<Text>().text = score.ToString();

		// Only a strictly higher score replaces the best, so tying the best writes nothing.
		if( score > highScore ) {
			highScore = score;
			if( GlobalsScript.gameDifficulty == 1 ) {
				PlayerPrefs.SetInt( "com.zallerex.fartypig.highscore", highScore );
			} else if( GlobalsScript.gameDifficulty == 2 ) {
				PlayerPrefs.SetInt( "com.zallerex.fartypig.highscorehard", highScore );
			} else if( GlobalsScript.gameDifficulty == 3 ) {
				PlayerPrefs.SetInt( "com.zallerex.fartypig.highscoreinsane", highScore );
			}
		}

		bestScoreNumber.GetComponent<Text>().text = highScore.ToString();

		// Submitted a single score.
		KongregateAPI.Submit ("High Score", score);
		
		KongregateAPI.Submit ("Total Employees Served", score);

		GameObject.Find ("Canvas").GetComponent<StoreMenuFunction>().CloseTheStore();
	}
	
	/// <summary>
	/// Does nothing unless the game is paused. Hiding menuBackground here also lets a stalled
	/// splash countdown in Update resume.
	/// </summary>
	public void UnpauseGame()
	{
		if (gamePaused) {
			gamePaused = false;
			
			pauseMenu.SetActive (false);
			menuBackground.SetActive (false);

			if (!GlobalsScript.SFXOff) {
				GlobalsScript.audio2.PlayOneShot(GlobalsScript.UnpauseSound);
			}
		}
	}

	/// <summary>
	/// Only clears the shared canButtonDown flag.
	/// </summary>
	public void OpenHighScores()
	{
		GlobalsScript.canButtonDown = false;
	}
	
	/// <summary>
	/// Does nothing if the game is already paused. The pause and main-menu sound icons are both set
	/// from the global flags, so they match whatever was toggled elsewhere.
	/// </summary>
	public void PauseGame(){
		Debug.Log ("PRESSED!");
		if (!gamePaused) {
			
			pauseMenu.SetActive (true);
			menuBackground.SetActive (true);
			gamePaused = true;
			if (!GlobalsScript.SFXOff) {
				GlobalsScript.audio2.PlayOneShot(GlobalsScript.PauseSound);
			}

			// Set the SFX buttons
			if (GlobalsScript.SFXOff) {
				SFXPauseButton.GetComponent<Image>().sprite = GlobalsScript.SFXOff_Sprite;
				SFXButton.GetComponent<Image>().sprite = GlobalsScript.SFXOff_Sprite;
			} else {
				SFXPauseButton.GetComponent<Image>().sprite = GlobalsScript.SFXOn_Sprite;
				SFXButton.GetComponent<Image>().sprite = GlobalsScript.SFXOn_Sprite;
			}

			// Set the Music buttons
			if (GlobalsScript.MusicOff) {
				MusicPauseButton.GetComponent<Image>().sprite = GlobalsScript.MusicOff_Sprite;
				MusicButton.GetComponent<Image>().sprite = GlobalsScript.MusicOff_Sprite;
			} else {
				MusicPauseButton.GetComponent<Image>().sprite = GlobalsScript.MusicOn_Sprite;
				MusicButton.GetComponent<Image>().sprite = GlobalsScript.MusicOn_Sprite;
			}
		}

	}
	/// <summary>
	/// Hit-tests a world-space point against the pig and the sprite buttons. Only renderers that
	/// are enabled count, so hidden buttons ignore taps.
	/// </summary>
	private void InputScript(Vector2 inputPosition)
	{
		Collider2D inputPoint = Physics2D.OverlapPoint (inputPosition);

		// During a live round, taps on the pig do nothing; outside one, a pig tap cycles the
		// difficulty.
		if (gameStarted && !gamePaused && !rpigHit) {
		} else {

			bool rpigInput = rpig.GetComponent<Collider2D>().OverlapPoint (inputPosition);
			if (rpigInput) {
			
				// Difficulty cycle: 1 becomes 2 if difficultyUnlocked >= 1; 2 becomes 3 only if
				// difficultyUnlocked == 2 and otherwise goes back to 1; 3 goes back to 1. With
				// difficultyUnlocked = 0, a pig tap on difficulty 1 changes nothing.
				if (GlobalsScript.gameDifficulty == 1 && GlobalsScript.difficultyUnlocked >= 1 ) {
					GlobalsScript.gameDifficulty = 2;
					GlobalsScript.gameSpeed = 1.6f;

					// Loads every sprite under Resources/Textures and picks the pig and blink
					// sprites for the new difficulty by name through GetSprite. The pig shows the
					// new sprite at once.
					Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");
					GlobalsScript.rpigBlink_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_46", sprites);
					GlobalsScript.rpig_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_45", sprites);
					rpig_spriteRenderer.sprite = GlobalsScript.rpig_Sprite;
					
					sprites = null;
				} else if( GlobalsScript.gameDifficulty == 2 ) {
					if( GlobalsScript.difficultyUnlocked == 2 ) {
						GlobalsScript.gameDifficulty = 3;
						GlobalsScript.gameSpeed = 2.6f;
						
						Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");
						GlobalsScript.rpigBlink_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_43", sprites);
						GlobalsScript.rpig_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_44", sprites);
						rpig_spriteRenderer.sprite = GlobalsScript.rpig_Sprite;
						
						sprites = null;
					} else {
						GlobalsScript.gameDifficulty = 1;
						GlobalsScript.gameSpeed = 1.4f;
						
						Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");
						GlobalsScript.rpigBlink_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_rpigBlink", sprites);
						GlobalsScript.rpig_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_rpig", sprites);
						rpig_spriteRenderer.sprite = GlobalsScript.rpig_Sprite;
						
						sprites = null;
					}

				} else if( GlobalsScript.gameDifficulty == 3 ) {
					GlobalsScript.gameDifficulty = 1;
					GlobalsScript.gameSpeed = 1.4f;

					Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");
					GlobalsScript.rpigBlink_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_rpigBlink", sprites);
					GlobalsScript.rpig_Sprite = GlobalsScript.GetSprite("ace_rpig-hd_rpig", sprites);
					rpig_spriteRenderer.sprite = GlobalsScript.rpig_Sprite;
					
					sprites = null;
				}

				// Reloads the best score for whichever difficulty is now set, so the next
				// game-over compares against the right key.
				if( GlobalsScript.gameDifficulty == 1 ) {
					highScore = PlayerPrefs.GetInt( "com.zallerex.fartypig.highscore");
				} else if( GlobalsScript.gameDifficulty == 2 ) {
					highScore = PlayerPrefs.GetInt( "com.zallerex.fartypig.highscorehard");
				} else if( GlobalsScript.gameDifficulty == 3 ) {
					highScore = PlayerPrefs.GetInt( "com.zallerex.fartypig.highscoreinsane");
				}

			}
		}


		// Check buttons
		if( unlockResumeButton.GetComponent<Renderer>().enabled ) {
			// Hides every renderer under UnlockMenu, which also disables this button's own
			// hit-test on later taps.
			bool unlockResumeInput = unlockResumeButton.GetComponent<Collider2D>().OverlapPoint (inputPosition);
			if (unlockResumeInput) {
				
				Component[] components = GameObject.Find ("UnlockMenu").GetComponentsInChildren (typeof(Renderer));
				Renderer thisRenderer;
				foreach (Component comp in components) {
					thisRenderer = comp as Renderer;
					thisRenderer.enabled = false;
				}
			}
		}

		// The quit, replay and share checks run even during a live round whenever their renderers
		// are enabled.
		if (quitButton.GetComponent<Renderer>().enabled) {
			bool quitInput = quitButton.GetComponent<Collider2D>().OverlapPoint (inputPosition);
			if (quitInput) {
				GlobalsScript.canButtonDown = false;
				BackToMenu();
			}
		}
			
		if (replayButton.GetComponent<Renderer>().enabled) {
			bool replayInput = replayButton.GetComponent<Collider2D>().OverlapPoint (inputPosition);
			if (replayInput) {
				ResetGame();
			}
		}

		if (shareButton.GetComponent<Renderer>().enabled) {
			bool shareInput = shareButton.GetComponent<Collider2D>().OverlapPoint (inputPosition);
			if (shareInput) {

				Texture2D logoTexture = GameObject.Find ("Icon").GetComponent<GUITexture>().texture as Texture2D;
				GlobalsScript.canButtonDown = false;
			}
		}
	}

	/// <summary>
	/// Flips the global SFX flag, updates both SFX icons to match, and stores the new state as 1 or
	/// 0.
	/// </summary>
	public void ToggleSFX(){
		GlobalsScript.SFXOff = !GlobalsScript.SFXOff;

		if (GlobalsScript.SFXOff) {
			SFXPauseButton.GetComponent<Image>().sprite = GlobalsScript.SFXOff_Sprite;
			SFXButton.GetComponent<Image>().sprite = GlobalsScript.SFXOff_Sprite;
		} else {
			SFXPauseButton.GetComponent<Image>().sprite = GlobalsScript.SFXOn_Sprite;
			SFXButton.GetComponent<Image>().sprite = GlobalsScript.SFXOn_Sprite;
		}
		
		PlayerPrefs.SetInt("com.zallerex.fastfastfood.sfxoff", GlobalsScript.SFXOff == true ? 1 : 0);
	}

	/// <summary>
	/// Music is turned off by setting the source volume to 0 and back on at 0.5, and the state is
	/// stored as 1 or 0.
	/// </summary>
	public void ToggleMusic(){
		GlobalsScript.MusicOff = !GlobalsScript.MusicOff;

		if (GlobalsScript.MusicOff) {
			GlobalsScript.musicSource.volume = 0.0f;
			MusicPauseButton.GetComponent<Image>().sprite = GlobalsScript.MusicOff_Sprite;
			MusicButton.GetComponent<Image>().sprite = GlobalsScript.MusicOff_Sprite;
		} else {
			GlobalsScript.musicSource.volume = 0.5f;
			MusicPauseButton.GetComponent<Image>().sprite = GlobalsScript.MusicOn_Sprite;
			MusicButton.GetComponent<Image>().sprite = GlobalsScript.MusicOn_Sprite;
		}
		
		PlayerPrefs.SetInt("com.zallerex.fastfastfood.musicoff", GlobalsScript.MusicOff == true ? 1 : 0);
	}
	
	/// <summary>
	/// Ignored unless a round is live, not paused and not ended. Button numbers are items: 0
	/// burger, 1 drink, 2 ice cream, 3 fries, matching the sprites set in PullFirstColor.
	/// </summary>
	public void ButtonPressed (int whichButton) {

		if( gameStarted && !rpigHit && !gamePaused ) {
			// The pair check is used only when doubles mode is on and the customer at the counter
			// has a two-item order; otherwise the single-item check below is used.
			if( doublesMode && customers[whichCustomer].GetComponent<CustomerScript>().doubles ) {
				// Doubles mode

				bool didPressSomething = false;
			
				// 0 is q
				// 1 is o
				// 2 is p
				// 3 is w

				if( whichButton != -1 ) {
					didPressSomething = true;
				}

				if( didPressSomething ) {
					// Any button that is neither of the customer's two items ends the round.
					// Because whichColor is 0 or 3 and whichColor2 is 1 or 2, the two items are
					// never the same button.
					if (customers[whichCustomer].GetComponent<CustomerScript>().whichColor != whichButton && customers[whichCustomer].GetComponent<CustomerScript>().whichColor2 != whichButton) {
						// Muffed up!
						OrderWrong();
						rpigHit = true;
					} else if (!rpigHit) {
						// Toggle the buttons!
						if( doublesMode_button1 == -1 ) {
							// The first correct press is stored and starts the 3-unit window in
							// Update; a repeat press of the first button is ignored.
							doublesMode_button1 = whichButton;
							doublesModeTimer = 3;
						} else if( doublesMode_button2 == -1 && whichButton != doublesMode_button1 ) {
							doublesMode_button2 = whichButton;
						}

						if( doublesMode_button1 > -1 && doublesMode_button2 > -1) {
							// The pair can be pressed in either order. For example, whichColor 3
							// and whichColor2 1 accept W then O, or O then W.
							if( customers[whichCustomer].GetComponent<CustomerScript>().whichColor == doublesMode_button1 &&
							    customers[whichCustomer].GetComponent<CustomerScript>().whichColor2 == doublesMode_button2 ||
							    customers[whichCustomer].GetComponent<CustomerScript>().whichColor == doublesMode_button2 &&
							    customers[whichCustomer].GetComponent<CustomerScript>().whichColor2 == doublesMode_button1 ) {
								PullNextColor(true);
							}
						}
					}
				}
			} else {
				// Regular Single Mode
				if (whichButton == 0) {
					if (customers[whichCustomer].GetComponent<CustomerScript>().whichColor == 0) {
						// Next customer!
						Debug.Log("CORRECT");
						PullNextColor(false);
					} else {
						OrderWrong ();
						rpigHit = true;
					}
					
				} else if (whichButton == 1) {
					if (customers[whichCustomer].GetComponent<CustomerScript>().whichColor == 1) {
						// Next customer!
						PullNextColor(false);
					} else {
						OrderWrong ();
						rpigHit = true;
					}
				} else if (whichButton == 2) {
					if (customers[whichCustomer].GetComponent<CustomerScript>().whichColor == 2) {
						// Next customer!
						PullNextColor(false);
					} else {
						OrderWrong ();
						rpigHit = true;
					}
				} else if (whichButton == 3) {
					if (customers[whichCustomer].GetComponent<CustomerScript>().whichColor == 3) {
						// Next customer!
						PullNextColor(false);
					} else {
						OrderWrong ();
						rpigHit = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the round and returns to the main menu. gameStarted is cleared before ResetEnvironment,
	/// so Update's round logic stops while the pig is moved off to x = -300 minus the screen
	/// offset.
	/// </summary>
	public void BackToMenu(){
		GlobalsScript.canButtonDown = false;

		scoreObject.SetActive(false);

		RemoveCustomers ();

		gameStarted = false;
		ResetEnvironment ();
		mainMenu.SetActive (true);
		gameOverMenu.SetActive (false);
		pauseMenu.SetActive (false);
		gamePaused = false;

		menuBackground.SetActive (false);
		timerMask.SetActive (false);

		GlobalsScript.pigIdle = true;
		GlobalsScript.rpigUp = false;

		jumpTip.GetComponent<Renderer>().enabled = false;
		boostTip.GetComponent<Renderer>().enabled = false;

		pauseButton.SetActive (false);
		foodButtons.SetActive (false);

		GameObject.Find ("Canvas").GetComponent<StoreMenuFunction>().CloseTheStore();
	}

	public void MoveObstacle(ObstacleObject obstacle) {
	}
	
	/// <summary>
	/// While visible, moves the bubble left at gameSpeed * 180 units per second (252 at 1.4). It
	/// hides the bubble once its Animator's layer 0 is in the state hashed from "Base Layer.New
	/// State".
	/// </summary>
	private void MoveBubble( GameObject theBubble ) {

		if (theBubble.GetComponent<Renderer>().enabled) {
				MoveBubble_position.x = theBubble.transform.position.x - GlobalsScript.gameSpeed*180.0f*Time.deltaTime;
				MoveBubble_position.y = theBubble.transform.position.y;
				MoveBubble_position.z = theBubble.transform.position.z;
				theBubble.transform.position = MoveBubble_position;
			
			int baseLayer = Animator.StringToHash("Base Layer.New State");
			
			
			currentBaseState = theBubble.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			if(currentBaseState.nameHash == baseLayer)
			{
				theBubble.GetComponent<Renderer> ().enabled = false;
			}
		}
	}
	/// <summary>
	/// doublesMode has to be set before ResetGame, because PullFirstColor reads it when it builds
	/// the orders.
	/// </summary>
	public void StartGame(bool _doublesMode){
		pauseButton.SetActive (true);

		doublesMode = _doublesMode;
	
		ResetGame ();
	}
	
	/// <summary>
	/// Restores the pig's look, position and round flags, but leaves gameStarted alone; callers set
	/// it.
	/// </summary>
	public void ResetEnvironment(){
		screenFlash.SetActive(false);

		rpig.GetComponent<Renderer>().enabled = true;
		rpig.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		rpig.transform.localScale = defaultScale;
		rpig.transform.position = new Vector3(-300 - GlobalsScript.screenOffset.x, -88 , rpig.transform.position.z);
		rpigHit = false;
		firstAction = false;
		slideState = 0;
		pigYVelocity = 0;
		gamePaused = false;
	}

	/// <summary>
	/// Starts a fresh round. Doubles state, score, pig and timer are reset, PullFirstColor builds
	/// the line, and only then is gameStarted set, so Update's first live frame sees the new
	/// targets.
	/// </summary>
	public void ResetGame(){
		foodButtons.SetActive (true);

		scoreObject.SetActive(true);

		doublesModeTimer = 0;
		doublesMode_button1 = -1;
		doublesMode_button2 = -1;

		score = 0;
		scoreText.GetComponent<Text>().text = score.ToString();
		
		ResetEnvironment ();

		gameOverMenu.SetActive (false);
		menuBackground.SetActive (false);
		mainMenu.SetActive (false);
		timerMask.SetActive (true);
		timer = STARTING_TIMER;
		timerTickSpeed = 1;

		timerImage.transform.position = new Vector3(0, timerImage.transform.position.y, timerImage.transform.position.z);
		timerFlash.transform.position = timerImage.transform.position;
		timerFlash.SetActive(false);
		timerFlashTimer = 0;

		// With firstAction set and alpha restored to 1 below, the tips begin fading on the next
		// frame.
		firstAction = true;
		
		PullFirstColor ();

		theDoor.GetComponent<SpriteRenderer>().sprite = GlobalsScript.doorClosed_Sprite;

		gameStarted = true;

		jumpTip.GetComponent<Renderer>().enabled = true;
		boostTip.GetComponent<Renderer>().enabled = true;
		GlobalsScript.pigIdle = true;
		GlobalsScript.rpigUp = false;

		Color tColor = jumpTip.GetComponent<Renderer>().material.color;
		tColor.a = 1;
		jumpTip.GetComponent<Renderer>().material.color = tColor;
		boostTip.GetComponent<Renderer>().material.color = tColor;

		nextPulled = false;
	}

	public void RemoveCustomers(){
		for (int i = 0; i < customers.Length; i++) {
			customers[i].SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds all eight slots with counter slot 0. Slot i starts at x = -580 - i*130 and targets
	/// 200 - i*130, so slot 0 slides from -580 to 200 and slot 7 waits at -710.
	/// </summary>
	public void PullFirstColor(){
		employee.transform.Find("Worker").gameObject.GetComponent<WorkerControl>().NewRandomPerson ();
		whichCustomer = 0;

		for (int i = 0; i < customers.Length; i++) {
		
			customers[i].GetComponent<CustomerScript>().Reset ();

			customers[i].GetComponent<CustomerScript>().customer.GetComponent<CustomerControl>().NewRandomPerson ();
			
			customers[i].transform.position = new Vector3( -580 - i*130, -300, customers[i].transform.position.z );
			customers[i].GetComponent<CustomerScript>().targetPosition = new Vector3( 200 - i*130, -300, customers[i].transform.position.z );
			customers[i].GetComponent<CustomerScript>().customerServed = 0;
			
			// Integer Random.Range(0, 2) yields 0 or 1, so in doubles mode about half the
			// customers get two items.
			bool isDouble = Mathf.Floor(Random.Range(0, 2)) == 0;
			int color2 = 0;
			
			if( doublesMode && isDouble ) {
				customers[i].GetComponent<CustomerScript>().doubles = true;
				// Two-item orders always pair burger or fries (0 or 3) with drink or ice cream (1
				// or 2), and the two item icons are shifted apart.
				whichColor = (int)Mathf.Floor (Random.Range(0, 2));
				if( whichColor == 0 ) {
					customers[i].GetComponent<CustomerScript>().whichColor = 0;
				} else {
					customers[i].GetComponent<CustomerScript>().whichColor = 3;
				}
				color2 = (int)Mathf.Floor (Random.Range(0, 2));
				if( color2 == 0 ) {
					customers[i].GetComponent<CustomerScript>().whichColor2 = 1;
				} else {
					customers[i].GetComponent<CustomerScript>().whichColor2 = 2;
				}
				
				customers[i].GetComponent<CustomerScript>().foodItem2.SetActive(true);
				customers[i].GetComponent<CustomerScript>().foodItem1.transform.localPosition = new Vector3(-0.1f, 0.0f, customers[i].GetComponent<CustomerScript>().foodItem1.transform.localPosition.z);
				customers[i].GetComponent<CustomerScript>().foodItem2.transform.localPosition = new Vector3(0.14f, 0.1f, customers[i].GetComponent<CustomerScript>().foodItem2.transform.localPosition.z);
				customers[i].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GlobalsScript.wordBubbleDouble_Sprite;
			} else {
				customers[i].GetComponent<CustomerScript>().doubles = false;
				
				// Single orders pick any of the four items, 0 to 3, and hide the second icon.
				whichColor = (int)Mathf.Floor (Random.Range(0, 4));
				customers[i].GetComponent<CustomerScript>().whichColor = whichColor;
				customers[i].GetComponent<CustomerScript>().foodItem2.SetActive(false);

				customers[i].GetComponent<CustomerScript>().foodItem1.transform.localPosition = new Vector3(0.0f, 0.0f, customers[i].transform.GetChild(0).transform.FindChild("foodItem1").gameObject.transform.localPosition.z);
				customers[i].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GlobalsScript.wordBubbleSingle_Sprite;
			}

			// Set the food sprite
			if (customers[i].GetComponent<CustomerScript>().whichColor == 0) {
				customers[i].GetComponent<CustomerScript>().foodItem1.GetComponent<SpriteRenderer>().sprite = GlobalsScript.burger_Sprite;
			} else if (customers[i].GetComponent<CustomerScript>().whichColor == 1) {
				customers[i].GetComponent<CustomerScript>().foodItem1.GetComponent<SpriteRenderer>().sprite = GlobalsScript.drink_Sprite;
			} else if (customers[i].GetComponent<CustomerScript>().whichColor == 2) {
				customers[i].GetComponent<CustomerScript>().foodItem1.GetComponent<SpriteRenderer>().sprite = GlobalsScript.icecream_Sprite;
			} else if (customers[i].GetComponent<CustomerScript>().whichColor == 3) {
				customers[i].GetComponent<CustomerScript>().foodItem1.GetComponent<SpriteRenderer>().sprite = GlobalsScript.fries_Sprite;
			}
			
			if( doublesMode && isDouble ) {
				if (customers[i].GetComponent<CustomerScript>().whichColor2 == 0) {
					customers[i].GetComponent<CustomerScript>().foodItem2.GetComponent<SpriteRenderer>().sprite = GlobalsScript.burger_Sprite;
				} else if (customers[i].GetComponent<CustomerScript>().whichColor2 == 1) {
					customers[i].GetComponent<CustomerScript>().foodItem2.GetComponent<SpriteRenderer>().sprite = GlobalsScript.drink_Sprite;
				} else if (customers[i].GetComponent<CustomerScript>().whichColor2 == 2) {
					customers[i].GetComponent<CustomerScript>().foodItem2.GetComponent<SpriteRenderer>().sprite = GlobalsScript.icecream_Sprite;
				} else if (customers[i].GetComponent<CustomerScript>().whichColor2 == 3) {
					customers[i].GetComponent<CustomerScript>().foodItem2.GetComponent<SpriteRenderer>().sprite = GlobalsScript.fries_Sprite;
				}
			}
		}
	}

	/// <summary>
	/// Handles a correct serve. It clears the pair state, adds one point, refills the timer, serves
	/// the counter customer, gives a new order to the slot six behind, and advances the counter
	/// while re-targeting the six active slots.
	/// </summary>
	public void PullNextColor(bool _wasDouble){
		doublesModeTimer = 0;
		doublesMode_button1 = -1;
		doublesMode_button2 = -1;

		if( !GlobalsScript.SFXOff ) {
			GlobalsScript.audio2.PlayOneShot(GlobalsScript.CustomerGoodSound);
		}

		score++;
		scoreText.GetComponent<Text>().text = score.ToString();
		// Speeds up the countdown at 20, 40, 60 and so on; for example, at 40 points
		// timerTickSpeed is 1.8.
		if( score % 20 == 0 ) {
			timerTickSpeed += 0.4;
		}

		// A two-item serve refills 1.75 seconds and a single 1.5, capped at STARTING_TIMER. For
		// example, 9.0 plus 1.5 is capped at 10.
		if( _wasDouble ) {
			timer += (1.75);
		} else {
			timer += (1.5);
		}
		if( timer > STARTING_TIMER ) {
			timer = STARTING_TIMER;
		}

		timerFlash.SetActive(true);
		timerFlashTimer = 1;

		Debug.Log("WHich: " + whichCustomer);
		cashExplode.Emit(3);
		// Must run before whichCustomer advances, so it acts on the customer just served.
		customers[whichCustomer].GetComponent<CustomerScript>().CustomerServed();

		// With eight slots, the slot six ahead is the one that just entered the active window. For
		// example, whichCustomer 3 gives slot 1.
		int nextCustomerSlot = (whichCustomer+6)%customers.Length;
		Debug.Log("DBL: " + Random.Range(0, 2));
		// Integer overload, so 0 or 1 with equal odds.
		bool isDouble = Random.Range(0, 2) == 0;
		int color2 = 0;
		
		if( doublesMode && isDouble ) {
			customers[nextCustomerSlot].GetComponent<CustomerScript>().doubles = true;
			whichColor = Random.Range(0, 2);
			if( whichColor == 0 ) {
				customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor = 0;
			} else {
				customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor = 3;
			}
			color2 = Random.Range(0, 2);
			if( color2 == 0 ) {
				customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor2 = 1;
			} else {
				customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor2 = 2;
			}

			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").gameObject.SetActive(true);
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem1").gameObject.transform.localPosition = new Vector3(-0.1f, 0.0f, customers[whichCustomer].transform.GetChild(0).transform.FindChild("foodItem1").gameObject.transform.localPosition.z);
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").gameObject.transform.localPosition = new Vector3(0.14f, 0.1f, customers[whichCustomer].transform.GetChild(0).transform.FindChild("foodItem2").gameObject.transform.localPosition.z);
			customers[nextCustomerSlot].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GlobalsScript.wordBubbleDouble_Sprite;
		} else {
			customers[nextCustomerSlot].GetComponent<CustomerScript>().doubles = false;
			
			whichColor = (int)Mathf.Floor (Random.Range(0, 4));
			customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor = whichColor;
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").gameObject.SetActive(false);
			customers[nextCustomerSlot].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = GlobalsScript.wordBubbleSingle_Sprite;
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem1").gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, customers[whichCustomer].transform.GetChild(0).transform.FindChild("foodItem1").gameObject.transform.localPosition.z);
		}

		// Set the food sprite
		if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor == 0) {
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem1").GetComponent<SpriteRenderer>().sprite = GlobalsScript.burger_Sprite;
		} else if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor == 1) {
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem1").GetComponent<SpriteRenderer>().sprite = GlobalsScript.drink_Sprite;
		} else if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor == 2) {
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem1").GetComponent<SpriteRenderer>().sprite = GlobalsScript.icecream_Sprite;
		} else if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor == 3) {
			customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem1").GetComponent<SpriteRenderer>().sprite = GlobalsScript.fries_Sprite;
		}
		
		if( doublesMode && isDouble ) {
			if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor2 == 0) {
				customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").GetComponent<SpriteRenderer>().sprite = GlobalsScript.burger_Sprite;
			} else if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor2 == 1) {
				customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").GetComponent<SpriteRenderer>().sprite = GlobalsScript.drink_Sprite;
			} else if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor2 == 2) {
				customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").GetComponent<SpriteRenderer>().sprite = GlobalsScript.icecream_Sprite;
			} else if (customers[nextCustomerSlot].GetComponent<CustomerScript>().whichColor2 == 3) {
				customers[nextCustomerSlot].transform.GetChild(0).transform.FindChild("foodItem2").GetComponent<SpriteRenderer>().sprite = GlobalsScript.fries_Sprite;
			}
		}

		int currentCustomer = (whichCustomer+1)%customers.Length;

		// Example with whichCustomer 3: the counter moves to 4 and slots 4, 5, 6, 7, 0, 1 get
		// targets 200, 70, -60, -190, -320, -450. Slot 1 is reset and restarts at -580, and slots
		// 2 and 3 fall outside the loop, so Update stops moving them.
		whichCustomer = (whichCustomer+1)%customers.Length;
		for( int i = 0; i < 6; i++ ) {
			int wCustomerSlot = (i + whichCustomer)%customers.Length;

			customers [wCustomerSlot].GetComponent<CustomerScript> ().targetPosition = new Vector3 (200 - 130*((customers.Length + (wCustomerSlot - currentCustomer)) % customers.Length), -300, customers [wCustomerSlot].transform.position.z);

			if( nextCustomerSlot == wCustomerSlot ) {
				customers [wCustomerSlot].GetComponent<CustomerScript> ().Reset ();
				customers[wCustomerSlot].GetComponent<CustomerScript>().customer.GetComponent<CustomerControl>().NewRandomPerson ();
				
				customers [wCustomerSlot].transform.position = new Vector3 (-580, -300, customers [wCustomerSlot].transform.position.z);
			}
			customers[wCustomerSlot].GetComponent<CustomerScript>().customer.GetComponent<CustomerControl>().PlayMoveAnim ();
		}
	}

	/// <summary>
	/// Ends the round on a wrong order. rPigHitPauseTimer is not set here, so with it at 0 the fall
	/// begins on the next frame.
	/// </summary>
	private void OrderWrong() {
		rpigHit = true;

		customers[whichCustomer].GetComponent<CustomerScript>().CustomerOrderMessedUp();

		screenFlash.SetActive(true);
		flashTimer = 1;

		if( !GlobalsScript.SFXOff ) {
			GlobalsScript.audio2.PlayOneShot( GlobalsScript.CustomerBadSound );
		}

		pauseButton.SetActive (false);
	}

	/// <summary>
	/// Same ending as OrderWrong, but all eight customers are marked as messed up.
	/// </summary>
	private void TimeUp(){
		rpigHit = true;

		for (int i = 0; i < customers.Length; i++) {
			customers[i].GetComponent<CustomerScript>().CustomerOrderMessedUp();
		}
		
		screenFlash.SetActive(true);
		flashTimer = 1;

		if( !GlobalsScript.SFXOff ) {
			GlobalsScript.audio2.PlayOneShot( GlobalsScript.CustomerBadSound );
		}

		pauseButton.SetActive (false);
	}

	/* Store functions */
	private void OpenStoreMenu(){
		storeMenu.SetActive (true);
		DisplayStore (GlobalsScript.currentlySelectedStore);
	}

	private void DisplayStore( int _whichStore ) {
	
	}
}
