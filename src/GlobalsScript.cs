/*
 * Holds game-wide state in static fields so other scripts can read it without a reference: sounds,
 * sprites, saved settings, cameras and ad flags. Awake runs first. It creates three AudioSources,
 * loads sprites through GetSprite, reads saved preferences and lines up the main, UI and particle
 * cameras. Start then takes sound clips and UI objects from the scene and sets the sound and music
 * buttons to match the saved settings. Update records mouse releases and, unless ads are removed,
 * hides the in-house promo image while a banner or the more-games screen is up and rotates its
 * sprite every ten seconds. RemoveAds switches that off and rearranges the menu UI.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GlobalsScript : MonoBehaviour
{
	/// <summary>
	/// Found by name in Start. LoadMoreGames calls its HideAd before opening the more-games screen.
	/// </summary>
	public static GoogleMobileAdsScript adMobPlugin;
	public static GameObject moreGamesScreen;

	/// <summary>
	/// These clips are copied in Start from AudioSource components on scene objects of the same
	/// name, so they stay null until Start has run.
	/// </summary>
	public static AudioClip CustomerGoodSound;
	public static AudioClip CustomerBadSound;
	public static AudioClip SignFlipSound;
	public static AudioClip BloopSound;
	public static AudioClip ClearedSound;
	public static AudioClip OinkSound;

	public static AudioClip FartLongSound;
	public static AudioClip PigFart1Sound;
	public static AudioClip PigFart2Sound;
	public static AudioClip PigFart3Sound;
	public static AudioClip PigFart4Sound;
	public static AudioClip PigFart5Sound;
	public static AudioClip PigFart6Sound;
	public static AudioClip PigFart7Sound;
	public static AudioClip PigFart8Sound;
	public static AudioClip PigFart9Sound;
	public static AudioClip PigFart10Sound;
	public static AudioClip PigFart11Sound;
	public static AudioClip PigFart12Sound;
	public static AudioClip PigFart13Sound;

	public static AudioClip PauseSound;
	public static AudioClip UnpauseSound;
	public static AudioClip GameThemeSound;
	public static AudioClip IntroGuitarSound;


	/// <summary>
	/// All three are added to this object in Awake, so they exist before any Start method in the
	/// scene reads them.
	/// </summary>
	public static AudioSource audio;
	public static AudioSource audio2;
	public static AudioSource musicSource;

	public static Vector2 screenOffset;

	/// <summary>
	/// Read from saved preferences in Awake, where a stored 1 means off; any other value, including
	/// the 0 returned for a missing key, means on.
	/// </summary>
	public static bool SFXOff { get; set; }

	public static bool MusicOff { get; set; }

	public static bool achievement1;
	public static bool achievement2;
	public static bool achievement3;
	public static bool achievement4;
	public static bool achievement5;

	public static Sprite SFXOff_Sprite;
	public static Sprite SFXOn_Sprite;
	public static Sprite MusicOn_Sprite;
	public static Sprite MusicOff_Sprite;
	public static Sprite Moon01_Sprite;
	public static Sprite Moon02_Sprite;
	public static Sprite Moon03_Sprite;
	public static Sprite Moon04_Sprite;
	public static Sprite rpig_Sprite;
	public static Sprite rpigBlink_Sprite;


	public static Sprite unlock1_Sprite;
	public static Sprite unlock2_Sprite;

	private static GameObject scorePanel;
	private static GameObject scoreObject;
	private static GameObject soundPanel;
	private static GameObject sfxButton;
	private static GameObject musicButton;
	private static GameObject sfxPauseButton;
	private static GameObject musicPauseButton;
	private static GameObject zallerexlogo;
	private static GameObject quatavexlogo;
	private static GameObject menuStuff;
	private static GameObject pauseButton;
	private static GameObject hateAdsButton;

	public static bool moreGamesOpen;
	public static Sprite moregames_loading_Sprite;
	public static Sprite moregames_error_Sprite;

	public static GameObject mainCamera;
	public static GameObject UICamera;
	public static GameObject particleCamera;

	public static Sprite burger_Sprite;
	public static Sprite fries_Sprite;
	public static Sprite drink_Sprite;
	public static Sprite icecream_Sprite;

	public static Sprite wordBubbleSingle_Sprite;
	public static Sprite wordBubbleDouble_Sprite;

	public static Sprite doorOpen_Sprite;
	public static Sprite doorClosed_Sprite;

	/// <summary>
	/// Awake sets the defaults: difficulty 1, with gameSpeed 1.4.
	/// </summary>
	public static int gameDifficulty { get; set; }

	public static bool signFlipped;

	public static float gameSpeed { get; set; }

	public static int currentlySelectedStore;

	public static int difficultyUnlocked;

	public static bool rpigUp { get; set; }

	public static bool pigIdle { get; set; }

	/// <summary>
	/// Only ever set true here, in Update, when the primary mouse button is released.
	/// </summary>
	public static bool canButtonDown { get; set; }

	//AD
	private static GameObject adImage;
	private static UnityEngine.UI.Image adImage_Image;
	/// <summary>
	/// Index of the promo sprite now shown. Update steps it from 1 to 6 and then wraps it back to
	/// 0.
	/// </summary>
	private static int adState = 0;
	/// <summary>
	/// Countdown in plain units. Update subtracts 10 per second, so the starting value of 100 keeps
	/// each promo image up for ten seconds.
	/// </summary>
	private static float adTimer;
	private static Sprite adImage0;
	private static Sprite adImage1;
	private static Sprite adImage2;
	private static Sprite adImage3;
	private static Sprite adImage4;
	private static Sprite adImage5;
	private static Sprite adImage6;

	/// <summary>
	/// Once true, Update skips all promo-image work. Awake resets it to false and RemoveAds sets it
	/// true.
	/// </summary>
	public static bool hideAds;
	/// <summary>
	/// Written every frame by GoogleMobileAdsScript.Update: true while that script holds a banner
	/// view, even a hidden one.
	/// </summary>
	public static bool adsShowing;

	//Sprite names are broken up by a dash (-) and suffix.
	//Ex: rocket-sd = rocket-hd = rocket-shd
	public static string[] suffixes = new string[] { "-sd", "-hd", "-shd" };

	/// <summary>
	/// Every object's Awake runs before any Start, so the statics set here are ready for the other
	/// scripts' Start methods.
	/// </summary>
	private void Awake()
	{
		audio = gameObject.AddComponent<AudioSource>();
		audio2 = gameObject.AddComponent<AudioSource>();
		musicSource = gameObject.AddComponent<AudioSource>();

		// Loads the whole Textures folder once; each lookup below scans this array through
		// GetSprite, and a name that isn't found leaves its field null.
		Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");

		SFXOff_Sprite = GetSprite("sfx_off", sprites);
		SFXOn_Sprite = GetSprite("sfx_on", sprites);
		MusicOn_Sprite = GetSprite("music_on", sprites);
		MusicOff_Sprite = GetSprite("music_off", sprites);
		Moon01_Sprite = GetSprite("groundstuffs-hd_moon01", sprites);
		Moon02_Sprite = GetSprite("groundstuffs-hd_moon02", sprites);
		Moon03_Sprite = GetSprite("groundstuffs-hd_moon03", sprites);
		Moon04_Sprite = GetSprite("groundstuffs-hd_moon04", sprites);
		rpig_Sprite = GetSprite("ace_rpig-hd_rpig", sprites);
		rpigBlink_Sprite = GetSprite("ace_rpig-hd_rpigBlink", sprites);

		unlock1_Sprite = GetSprite("ui3-hd_congrats", sprites);
		unlock2_Sprite = GetSprite("ui3-hd_ohwow", sprites);

		moreGamesOpen = false;
		moregames_loading_Sprite = GetSprite("loading_hd", sprites);
		moregames_error_Sprite = GetSprite("connectionerror_hd", sprites);

		// Found by exact name; if one of these cameras is missing from the scene, the particle and
		// UI setup below throws.
		mainCamera = GameObject.Find("Main Camera");
		UICamera = GameObject.Find("UICamera");
		particleCamera = GameObject.Find("ParticleCamera");


		burger_Sprite = GetSprite("food_sheet_burger", sprites);
		fries_Sprite = GetSprite("food_sheet_fries", sprites);
		drink_Sprite = GetSprite("food_sheet_drink", sprites);
		icecream_Sprite = GetSprite("food_sheet_icecream", sprites);

		wordBubbleSingle_Sprite = GetSprite("food_sheet_bubble_single", sprites);
		wordBubbleDouble_Sprite = GetSprite("food_sheet_bubble_double", sprites);

		doorOpen_Sprite = GetSprite("doorsopen", sprites);
		doorClosed_Sprite = GetSprite("doorsclosed", sprites);

		// Drops the local array, so only the sprites picked out above stay referenced by fields.
		sprites = null;

		signFlipped = false;

		// Looked up here while the image is still active, because GameObject.Find skips inactive
		// objects and Update may deactivate it later.
		adImage = GameObject.Find("adImage");
		adState = 0;
		adTimer = 100.0f;

		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run selects store 0, and
		// difficultyUnlocked below is also 0.
		currentlySelectedStore = PlayerPrefs.GetInt("com.zallerex.fastfastfood.selectedStore");

		Debug.Log("STORE:" + currentlySelectedStore);

		SFXOff = PlayerPrefs.GetInt("com.zallerex.fastfastfood.sfxoff") == 1;
		MusicOff = PlayerPrefs.GetInt("com.zallerex.fastfastfood.musicoff") == 1;

		hideAds = false;

		difficultyUnlocked = PlayerPrefs.GetInt("com.zallerex.fastfastfood.difficultyUnlocked");

		achievement1 = true;
		achievement2 = true;
		achievement3 = true;
		achievement4 = true;
		achievement5 = true;

		screenOffset = new Vector2(568, 320);

		adsShowing = false;

		gameSpeed = 1.4f;
		gameDifficulty = 1;

		Application.targetFrameRate = 60;

		// Logs the device resolution and aspect before the fixed resolution below is applied.
		Debug.Log("Screen RES:" + Screen.currentResolution.width + " x " + Screen.currentResolution.height + " ASPECT:" + Camera.main.aspect);

		Screen.SetResolution(960, 540, false);
		// An orthographic size of 320 shows 640 world units vertically, with the camera 240 units
		// below the origin.
		Camera.main.orthographicSize = 320;
		Camera.main.transform.position = new Vector3(0, -240, -10);

		// The particle and UI cameras copy the main camera's position and size so all three line
		// up, then start inactive.
		particleCamera.transform.position = Camera.main.transform.position;
		particleCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
		particleCamera.SetActive(false);

		UICamera.transform.position = Camera.main.transform.position;
		UICamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
		UICamera.SetActive(false);
	}

	/// <summary>
	/// Relies on Awake having already found adImage and read the sound settings that choose the
	/// button sprites below.
	/// </summary>
	private void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		adMobPlugin = GameObject.Find("AdMobPlugin").GetComponent<GoogleMobileAdsScript>();
		moreGamesScreen = GameObject.Find("MoreGamesScreen");
		adImage_Image = adImage.GetComponent<UnityEngine.UI.Image>();

		// Each lookup throws if the named object or its AudioSource is missing.
		CustomerGoodSound = GameObject.Find("CustomerGoodSound").GetComponent<AudioSource>().clip;
		CustomerBadSound = GameObject.Find("CustomerBadSound").GetComponent<AudioSource>().clip;
		SignFlipSound = GameObject.Find("SignFlipSound").GetComponent<AudioSource>().clip;
		PauseSound = GameObject.Find("PauseSound").GetComponent<AudioSource>().clip;
		UnpauseSound = GameObject.Find("UnpauseSound").GetComponent<AudioSource>().clip;

		BloopSound = GameObject.Find("BloopSound").GetComponent<AudioSource>().clip;
		ClearedSound = GameObject.Find("ClearedSound").GetComponent<AudioSource>().clip;
		OinkSound = GameObject.Find("OinkSound").GetComponent<AudioSource>().clip;

		FartLongSound = GameObject.Find("FartLongSound").GetComponent<AudioSource>().clip;
		PigFart1Sound = GameObject.Find("PigFart1Sound").GetComponent<AudioSource>().clip;
		PigFart2Sound = GameObject.Find("PigFart2Sound").GetComponent<AudioSource>().clip;
		PigFart3Sound = GameObject.Find("PigFart3Sound").GetComponent<AudioSource>().clip;
		PigFart4Sound = GameObject.Find("PigFart4Sound").GetComponent<AudioSource>().clip;
		PigFart5Sound = GameObject.Find("PigFart5Sound").GetComponent<AudioSource>().clip;
		PigFart6Sound = GameObject.Find("PigFart6Sound").GetComponent<AudioSource>().clip;
		PigFart7Sound = GameObject.Find("PigFart7Sound").GetComponent<AudioSource>().clip;
		PigFart8Sound = GameObject.Find("PigFart8Sound").GetComponent<AudioSource>().clip;
		PigFart9Sound = GameObject.Find("PigFart9Sound").GetComponent<AudioSource>().clip;
		PigFart10Sound = GameObject.Find("PigFart10Sound").GetComponent<AudioSource>().clip;
		PigFart11Sound = GameObject.Find("PigFart11Sound").GetComponent<AudioSource>().clip;
		PigFart12Sound = GameObject.Find("PigFart12Sound").GetComponent<AudioSource>().clip;
		PigFart13Sound = GameObject.Find("PigFart13Sound").GetComponent<AudioSource>().clip;

		IntroGuitarSound = GameObject.Find("IntroGuitarSound").GetComponent<AudioSource>().clip;
		GameThemeSound = GameObject.Find("GameThemeSound").GetComponent<AudioSource>().clip;

		// The promo sprites come from a fresh load of the folder. The rotation in Update shows
		// adImage1 after ten seconds and returns to adImage0 when the cycle wraps.
		Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");

		adImage0 = GetSprite("adimages1-hd_1", sprites);
		adImage1 = GetSprite("adimages1-hd_4", sprites);
		adImage2 = GetSprite("adimages1-hd_0", sprites);
		adImage3 = GetSprite("adimages2-hd_1", sprites);
		adImage4 = GetSprite("adimages1-hd_6", sprites);
		adImage5 = GetSprite("adimages1-hd_3", sprites);
		adImage6 = GetSprite("adimages1-hd_2", sprites);

		sprites = null;

		scorePanel = GameObject.Find("ScorePanel");
		scoreObject = GameObject.Find("Score");
		soundPanel = GameObject.Find("SoundPanel");
		sfxButton = GameObject.Find("SFXButton");
		musicButton = GameObject.Find("MusicButton");
		sfxPauseButton = GameObject.Find("SFXButton_Pause");
		musicPauseButton = GameObject.Find("MusicButton_Pause");
		zallerexlogo = GameObject.Find("zallerexlogo");
		quatavexlogo = GameObject.Find("quatavexlogo");
		menuStuff = GameObject.Find("MenuStuff");
		pauseButton = GameObject.Find("pauseButton");
		hateAdsButton = GameObject.Find("HateAdsButton");

		// The menu and pause-screen buttons get the same sprite, so both show the saved setting.
		if (SFXOff)
		{
			sfxPauseButton.GetComponent<UnityEngine.UI.Image>().sprite = SFXOff_Sprite;
			sfxButton.GetComponent<UnityEngine.UI.Image>().sprite = SFXOff_Sprite;
		}
		else
		{
			sfxPauseButton.GetComponent<UnityEngine.UI.Image>().sprite = SFXOn_Sprite;
			sfxButton.GetComponent<UnityEngine.UI.Image>().sprite = SFXOn_Sprite;
		}

		if (MusicOff)
		{
			musicPauseButton.GetComponent<UnityEngine.UI.Image>().sprite = MusicOff_Sprite;
			musicButton.GetComponent<UnityEngine.UI.Image>().sprite = MusicOff_Sprite;
		}
		else
		{
			musicPauseButton.GetComponent<UnityEngine.UI.Image>().sprite = MusicOn_Sprite;
			musicButton.GetComponent<UnityEngine.UI.Image>().sprite = MusicOn_Sprite;
		}

		// The intro guitar plays through the effects source at half volume, and only when music is
		// on.
		if (!MusicOff)
			audio.PlayOneShot(IntroGuitarSound, 0.5f);

		// Awake resets hideAds to false, so this runs only if another script set it before this
		// Start.
		if (hideAds)
		{
			RemoveAds();
		}

		// Clears these references; RemoveAds finds the score, logo, menu and button again by name
		// when it needs them.
		scoreObject = null;
		zallerexlogo = null;
		menuStuff = null;
		hateAdsButton = null;
	}

	/// <summary>
	/// Runs every frame. It first records mouse releases, then manages the promo image unless ads
	/// are removed.
	/// </summary>
	private void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			canButtonDown = true;
		}

		if (!hideAds)
		{
			// Hides the promo image while a banner view exists or the more-games screen is open,
			// and shows it otherwise; the activeInHierarchy checks make each change and its log
			// line happen once instead of every frame.
			if (adsShowing || moreGamesOpen)
			{
				if (adImage.activeInHierarchy)
				{
					Debug.Log("ADIMAGE HIDE");

					adImage.SetActive(false);
				}
			}
			else
			{
				if (!adImage.activeInHierarchy)
				{
					Debug.Log("ADIMAGE SHOW");

					adImage.SetActive(true);
				}
			}

			// The countdown keeps running while the image is hidden, so a later sprite may appear
			// when the image comes back.
			if (adTimer > 0.0f && !hideAds)
			{
				// Example: at 60 frames per second each frame subtracts about 0.167, so 100
				// reaches zero after about 600 frames.
				adTimer -= 10.0f * Time.deltaTime;

				if (adTimer <= 0.0f)
				{
					// States 1 to 5 show adImage1 to adImage5. At 6 the image shows adImage0 and
					// adState resets to 0, so the next step starts the cycle again.
					adState++;

					if (adState == 1)
					{
						adImage_Image.sprite = adImage1;
					}
					else if (adState == 2)
					{
						adImage_Image.sprite = adImage2;
					}
					else if (adState == 3)
					{
						adImage_Image.sprite = adImage3;
					}
					else if (adState == 4)
					{
						adImage_Image.sprite = adImage4;
					}
					else if (adState == 5)
					{
						adImage_Image.sprite = adImage5;
					}
					else if (adState == 6)
					{
						adImage_Image.sprite = adImage0;
						adState = 0;
					}

					// Restarts the countdown for the next ten-second image.
					adTimer = 100.0f;
				}
			}
		}
	}

	/// <summary>
	/// Shows a Unity Ads ad only when the SDK is initialised and ready; otherwise it does nothing.
	/// </summary>
	public static void ShowUnityAd()
	{
		if (Advertisement.isInitialized && Advertisement.isReady())
		{
			Advertisement.Show();
		}
	}

	/// <summary>
	/// Hides the banner through HideAd, which also marks it hidden, then opens the more-games
	/// screen.
	/// </summary>
	public static void LoadMoreGames()
	{
		adMobPlugin.HideAd();
		moreGamesScreen.GetComponent<MoreGamesScript>().OpenMoreGames();
	}

	public void AdImageClicked()
	{
	}

	/// <summary>
	/// Compares names with resolution suffixes stripped from both sides and returns the first
	/// match, or null. Example: "groundstuffs-hd_moon01" becomes "groundstuffs_moon01", which also
	/// matches a sprite named "groundstuffs-shd_moon01".
	/// </summary>
	public static Sprite GetSprite(string name, Sprite[] sprites)
	{
		//First remove the suffix to the given name.
		name = RemoveSuffix(name);

		//Find the sprite and return it.
		foreach (Sprite s in sprites)
		{
			string altName = RemoveSuffix(s.name);

			if (altName.Equals(name))
			{
				return s;
			}
		}

		return null;
	}

	//Removes all suffixes found in the suffixes array.
	private static string RemoveSuffix(string name)
	{
		// Each suffix is removed wherever it occurs, not only at the end. "-shd" survives the
		// "-sd" and "-hd" passes because neither is a substring of it.
		for (int i = 0; i < suffixes.Length; i++)
		{
			name = name.Replace(suffixes[i], "");
		}
		return name;
	}

	/// <summary>
	/// Sets hideAds for the session, saves a flag, moves the score and sound panels and repositions
	/// the menu UI.
	/// </summary>
	public static void RemoveAds()
	{
		GlobalsScript.hideAds = true;

		PlayerPrefs.SetInt("com.zallerex.fartypig.hideAds", 1);

		// Moves both panels to y = -50 on their anchors and keeps their x.
		scorePanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(scorePanel.GetComponent<RectTransform>().anchoredPosition.x, -50, 0);
		soundPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(soundPanel.GetComponent<RectTransform>().anchoredPosition.x, -50, 0);

		// Looks these objects up again because Start cleared the stored references.
		scoreObject = GameObject.Find("Canvas").transform.Find("Score").gameObject;
		zallerexlogo = GameObject.Find("zallerexlogo");
		menuStuff = GameObject.Find("MenuStuff");
		pauseButton = GameObject.Find("Canvas").transform.Find("pauseButton").gameObject;
		hateAdsButton = GameObject.Find("HateAdsButton");

		float zPosSc = scoreObject.transform.position.z;

		if (zallerexlogo != null)
		{
			// ScreenToWorldPoint returns a z taken from the near clip plane, so each object's
			// original z is saved and restored after it is placed.
			float zPosAC = zallerexlogo.transform.position.z;
			zallerexlogo.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.7f, Camera.main.nearClipPlane));
			zallerexlogo.transform.position = new Vector3(zallerexlogo.transform.position.x, zallerexlogo.transform.position.y, zPosAC);
		}

		float zPosMs = menuStuff.transform.position.z;
		// menuStuff goes to the screen centre and the pause button near the top-right corner, at
		// 94% of width and height.
		menuStuff.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
		menuStuff.transform.position = new Vector3(menuStuff.transform.position.x, menuStuff.transform.position.y, zPosMs);

		float zPosPb = pauseButton.transform.position.z;
		pauseButton.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.94f, Screen.height * 0.94f, Camera.main.nearClipPlane));
		pauseButton.transform.position = new Vector3(pauseButton.transform.position.x, pauseButton.transform.position.y, zPosPb);

		// Hides the promo image and the remove-ads button's renderer; with hideAds set, Update no
		// longer shows the image again.
		adImage.SetActive(false);
		hateAdsButton.GetComponent<Renderer>().enabled = false;

		// Clears the looked-up references again, as Start does.
		scoreObject = null;
		zallerexlogo = null;
		menuStuff = null;
		hateAdsButton = null;
	}
}
