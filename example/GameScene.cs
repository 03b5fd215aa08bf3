/*
 * The engine's part of the start, shared with the tests: builds the objects the game's scripts
 * look up by name (what the scene, its prefabs and its animation controllers would hold),
 * attaches the real scripts, fills the public fields the scene would fill and wires its button
 * taps and animation events. Art and sounds are blank placeholders; nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Length of one frame in seconds; Run divides by it, so two seconds make Math.Round(2 /
	/// (1/60)) = 120 frames.
	/// </summary>
	public const float FrameTime = 1f / 60;

	/// <summary>
	/// Every sprite under the Textures resource folder, reloaded by each Build and searched by name
	/// in Texture.
	/// </summary>
	static Sprite[] textures;

	/// <summary>
	/// Empties the scene, builds it anew and loads it (Awake, then Start).
	/// </summary>
	public static void Load()
	{
		// Clear must come first: without it the previous run's objects would stay in
		// Engine.Objects and be woken again beside the new copies. Build must come before
		// Engine.Load, since Awake and Start run only on the objects that exist when Load is
		// called.
		Engine.Clear();
		Build();
		Engine.Load();
	}

	static void Build()
	{
		textures = Resources.LoadAll<Sprite>("Textures");

		// The engine wakes and starts components in the order their objects were made, so
		// GlobalsScript and the ad script get Awake and Start before the game's other scripts.
		Make("GlobalsObject").AddComponent<GlobalsScript>();
		Make("AdMobPlugin").AddComponent<GoogleMobileAdsScript>();
		GameObject mainCamera = Make("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		Make("UICamera").AddComponent<Camera>();
		Make("ParticleCamera").AddComponent<Camera>();
		// Eleven named sounds plus PigFart1Sound to PigFart13Sound make 24 objects, each holding a
		// one-second mono clip (44100 samples at 44100 Hz) named after its object.
		List<string> sounds = new List<string> { "CustomerGoodSound", "CustomerBadSound", "SignFlipSound", "PauseSound", "UnpauseSound", "BloopSound", "ClearedSound", "OinkSound", "FartLongSound", "IntroGuitarSound", "GameThemeSound" };
		for (int i = 1; i <= 13; i++)
			sounds.Add("PigFart" + i + "Sound");
		foreach (string sound in sounds)
			Make(sound).AddComponent<AudioSource>().clip = AudioClip.Create(sound, 44100, 1, 44100, false);

		// The sign and the menu's animation controllers, with the events their clips call.
		GameObject canvas = Ui("Canvas", null);
		StoreMenuFunction store = canvas.AddComponent<StoreMenuFunction>();
		Animator menuAnimator = canvas.AddComponent<Animator>();
		// A menuState of 0, 1 or 2 picks the Idle, OpenStore or CloseStore state.
		menuAnimator.AddTransition("menuState", 0, "Idle");
		menuAnimator.AddTransition("menuState", 1, "OpenStore");
		menuAnimator.AddClip("OpenStore", At(1, "StartTheGame"));
		menuAnimator.AddTransition("menuState", 2, "CloseStore");
		menuAnimator.AddClip("CloseStore", At(0.5f, "RemoveTheCustomers"), At(0.5f, "ShowMainMenu"), At(1, "ResetTheStore"));
		// The sign is a UI object with an Image; its Animator goes into the store script's
		// butAnim, and Tap gives it a Button that runs ActivateButton.
		GameObject sign = Picture(Ui("Button", canvas), null);
		store.butAnim = sign.AddComponent<Animator>();
		store.butAnim.AddClip("SwingSign", At(1, "DisableSign"));
		ButtonInteraction interaction = sign.AddComponent<ButtonInteraction>();
		Tap(sign, interaction.ActivateButton);
		Words(Make("StartText", sign), "TAP TO OPEN");

		// The ad image is the only UI picture with a real texture; the others get blank
		// placeholders.
		Picture(Ui("adImage", canvas), "adimages1-hd_1");
		GameObject scorePanel = Ui("ScorePanel", canvas);
		Words(Ui("LastScoreNumber", scorePanel), "0");
		Words(Ui("BestScoreNumber", scorePanel), "0");
		GameObject soundPanel = Ui("SoundPanel", canvas);
		GameObject sfxButton = Picture(Ui("SFXButton", soundPanel), null);
		GameObject musicButton = Picture(Ui("MusicButton", soundPanel), null);
		GameObject pauseButton = Picture(Ui("pauseButton", canvas), null);
		GameObject foodButtons = Ui("foodButtons", canvas);
		// The four food buttons, color1 to color4, get a Button each, but no listener is added
		// here.
		for (int i = 1; i <= 4; i++)
			Picture(Ui("color" + i, foodButtons), null).AddComponent<Button>();
		GameObject timerMask = Ui("timerMask", canvas);
		Picture(Ui("timerImage", timerMask), null);
		Picture(Ui("timerFlash", timerMask), null);
		GameObject pauseMenu = Ui("PauseMenu", canvas);
		Words(Ui("PausedWords", pauseMenu), "PAUSED");
		GameObject resumeButton = Picture(Ui("ResumeButton", pauseMenu), null);
		GameObject quitPauseButton = Picture(Ui("QuitButton_Pause", pauseMenu), null);
		GameObject sfxPauseButton = Picture(Ui("SFXButton_Pause", pauseMenu), null);
		GameObject musicPauseButton = Picture(Ui("MusicButton_Pause", pauseMenu), null);

		Words(Make("ScoreText", Make("Score")), "0");
		// Hit gives world-space objects a BoxCollider2D; the UI buttons instead get a Button
		// through Tap.
		Hit(Art(Make("HateAdsButton"), null));
		GameObject mainMenu = Art(Make("MainMenu"), null);
		foreach (string name in new[] { "ModeText", "MoreGamesButton", "RateButton", "StoreButton", "HighScoreButton" })
			Art(Make(name, mainMenu), null);
		foreach (string name in new[] { "MenuStuff", "Logo", "MenuBackground" })
			Art(Make(name), null);
		GameObject gameOver = Make("GameOver");
		foreach (string name in new[] { "QuitButton_GameOver", "ReplayButton", "ShareButton" })
			Hit(Art(Make(name, gameOver), null));
		// The unlock button's renderer starts disabled, so Show leaves it out until a script turns
		// it on.
		Hit(Art(Make("UnlockResumeButton", Make("UnlockMenu")), null)).GetComponent<Renderer>().enabled = false;
		Make("Icon").AddComponent<GUITexture>().texture = new Texture2D(64, 64, TextureFormat.ARGB32, false);
		GameObject storeMenu = Make("StoreMenu");
		foreach (string name in new[] { "displayedStore", "displayedSign", "previousStoreButton", "nextStoreButton", "storeBackButton" })
			Hit(Art(Make(name, storeMenu), null));
		// A top-level object's position is its local position at 100x scale, so the door sits at
		// (400, -250).
		Art(Make("theDoor", null, 400, -250), "doorsclosed");
		Art(Make("screenflash"), null);
		Make("CashExplode").AddComponent<ParticleSystem>();

		Dress(Make("Worker", Make("employee")).AddComponent<WorkerControl>());
		// Eight customers, customer1 to customer8, each get a thought bubble one unit above them,
		// holding Angry, foodItem1 and foodItem2, and a Customer child dressed like the worker.
		// The child names repeat in every customer.
		for (int i = 1; i <= 8; i++)
		{
			GameObject customer = Make("customer" + i);
			customer.AddComponent<CustomerScript>();
			GameObject bubble = Art(Make("thoughtBubble", customer, 0, 1), "food_sheet_bubble_single");
			foreach (string name in new[] { "Angry", "foodItem1", "foodItem2" })
				Art(Make(name, bubble), null);
			GameObject person = Make("Customer", customer);
			Dress(person.AddComponent<CustomerControl>());
			person.AddComponent<Animator>();
		}

		Hit(Art(Make("rpig", null, -400, -300), "ace_rpig-hd_rpig"));
		foreach (string name in new[] { "shadow", "jumpTip", "boostTip" })
			Art(Make(name), null);
		GameObject dream = Make("DreamSequence");
		Art(Make("whiteFade", dream), null);
		Art(Make("introFood1", dream), "food_sheet_burger").AddComponent<IntroFoodScript>();
		Art(Make("introFood2", dream), "food_sheet_drink").AddComponent<IntroFoodScript>();
		Art(Make("zallerexlogo"), null);
		Art(Make("quatavexlogo"), null);

		// Ui sets this top-level UI object's scale back to 1, after Make had given it 100.
		GameObject moreGamesScreen = Ui("MoreGamesScreen", null);
		MoreGamesScript moreGames = moreGamesScreen.AddComponent<MoreGamesScript>();
		// Texture throws if either sprite is missing from Textures, so Build stops there.
		moreGames.moregames_loading_Sprite = Texture("loading_hd");
		moreGames.moregames_error_Sprite = Texture("connectionerror_hd");
		GameObject holder = Ui("MoreGamesHolder", moreGamesScreen);
		Ui("Scrollbar", holder).AddComponent<Scrollbar>();
		Ui("MoreGamesHolderContent", holder);
		foreach (string name in new[] { "moreGamesBackground", "moreGamesBackgroundBar", "moreGamesStatus", "moreGamesLogo" })
			Picture(Ui(name, moreGamesScreen), null);
		GameObject moreGamesBackButton = Picture(Ui("moreGamesBackButton", moreGamesScreen), null);
		Words(Ui("moreGamesText", moreGamesScreen), "MORE GAMES");

		Make("ScrollObject").AddComponent<ScrollObjects>();
		Art(Make("moon", null, -451, 200), "groundstuffs-hd_moon01");

		// The main game object is made last, so its scripts get Awake and Start after every other
		// object's.
		GameObject main = Make("MainGameObject");
		GameScript game = main.AddComponent<GameScript>();
		main.AddComponent<MainMenuScript>();

		// The taps the scene wires to the scripts' public methods.
		Tap(sfxButton, game.ToggleSFX);
		// The main screen's buttons and the pause menu's buttons share ToggleSFX and ToggleMusic,
		// so either one toggles the same setting.
		Tap(sfxPauseButton, game.ToggleSFX);
		Tap(musicButton, game.ToggleMusic);
		Tap(musicPauseButton, game.ToggleMusic);
		Tap(pauseButton, game.PauseGame);
		Tap(resumeButton, game.UnpauseGame);
		Tap(quitPauseButton, game.BackToMenu);
		Tap(moreGamesBackButton, moreGames.CloseMoreGames);
	}

	/// <summary>
	/// One clip event: the time into the clip in seconds, and the name of the method it calls.
	/// </summary>
	static KeyValuePair<float, string> At(float seconds, string method)
	{
		return new KeyValuePair<float, string>(seconds, method);
	}

	/// <summary>
	/// Only a null parent gives the object the 100x scale; a child keeps scale 1 and takes x and y
	/// in its parent's units, so the thought bubble's (0, 1) is one parent unit up.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent == null ? null : parent.transform;
		made.transform.localPosition = new Vector3(x, y, 0);
		// Top-level art is scaled so that a sprite's pixels are world units.
		if (parent == null)
			made.transform.localScale = new Vector3(100, 100, 1);
		return made;
	}

	/// <summary>
	/// The scale of 1 undoes Make's 100 for top-level UI such as Canvas. A child already has scale
	/// 1, so for a child this changes nothing.
	/// </summary>
	static GameObject Ui(string name, GameObject parent)
	{
		GameObject made = Make(name, parent);
		made.transform.localScale = new Vector3(1, 1, 1);
		made.AddComponent<RectTransform>();
		return made;
	}

	/// <summary>
	/// First throws InvalidOperationException when no sprite has that name, so a misspelled texture
	/// name stops Build.
	/// </summary>
	static Sprite Texture(string name)
	{
		return textures.First(s => s.name == name);
	}

	/// <summary>
	/// A blank sprite named after what it stands for.
	/// </summary>
	static Sprite Placeholder(string name)
	{
		// Each call makes a fresh 64x64 texture with its pivot at the centre. The name is what
		// Show prints for it.
		Sprite sprite = Sprite.Create(new Texture2D(64, 64, TextureFormat.ARGB32, false), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static GameObject Art(GameObject target, string texture)
	{
		// With no texture name, the placeholder is named after the object, so Show prints for
		// example "MainMenu/ModeText: ModeText".
		target.AddComponent<SpriteRenderer>().sprite = texture == null ? Placeholder(target.name) : Texture(texture);
		return target;
	}

	static GameObject Picture(GameObject target, string texture)
	{
		target.AddComponent<Image>().sprite = texture == null ? Placeholder(target.name) : Texture(texture);
		return target;
	}

	static void Words(GameObject target, string text)
	{
		target.AddComponent<Text>().text = text;
	}

	static GameObject Hit(GameObject target)
	{
		target.AddComponent<BoxCollider2D>();
		return target;
	}

	/// <summary>
	/// An existing Button is reused, so tapping the same object twice adds a second listener to the
	/// same Button rather than a second Button.
	/// </summary>
	static void Tap(GameObject target, UnityAction action)
	{
		(target.GetComponent<Button>() ?? target.AddComponent<Button>()).onClick.AddListener(action);
	}

	/// <summary>
	/// A worker's or customer's face (with its Animator), head, body and legs, and a placeholder
	/// in every sprite array, as the prefab fills them.
	/// </summary>
	static void Dress(MonoBehaviour person)
	{
		// Each part's renderer goes into the public field named after it (facerend, headrend,
		// bodyrend, legsrend). If the script lacks one of these fields, GetField returns null and
		// SetValue throws.
		foreach (string part in new[] { "face", "head", "body", "legs" })
		{
			GameObject child = Art(Make(part, person.gameObject), null);
			if (part == "face")
				child.AddComponent<Animator>();
			person.GetType().GetField(part + "rend").SetValue(person, child.GetComponent<SpriteRenderer>());
		}
		// Every public Sprite[] field gets a one-element array holding a placeholder named after
		// the field.
		foreach (FieldInfo field in person.GetType().GetFields().Where(f => f.FieldType == typeof(Sprite[])))
			field.SetValue(person, new[] { Placeholder(field.Name) });
	}

	/// <summary>
	/// Runs frames of 1/60 s for that long; in real time, the frames keep to the clock.
	/// </summary>
	public static void Run(float seconds, bool realTime = false)
	{
		// Frame i should end i/60 s after the start; when realTime is set and the frames run
		// early, the loop sleeps the difference. For example, frame 1 aims at (int)16.67 = 16 ms,
		// so after 3 ms it sleeps 13. Without realTime the frames run back to back, but game time
		// still moves 1/60 s per frame. Any time under 1/120 s rounds to no frame at all.
		Stopwatch clock = Stopwatch.StartNew();
		int frames = (int)Math.Round(seconds / FrameTime);
		for (int i = 1; i <= frames; i++)
		{
			Engine.Frame(FrameTime);
			int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (realTime && ahead > 0)
				Thread.Sleep(ahead);
		}
	}

	/// <summary>
	/// Input takes in queued keys at the start of the next frame, so GetKeyDown is true in the
	/// first frame and GetKeyUp in the second.
	/// </summary>
	public static void Key(KeyCode key)
	{
		Engine.KeyDown(key);
		Engine.Frame(FrameTime);
		Engine.KeyUp(key);
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// The coordinates are screen pixels with their origin at the bottom-left. As with Key, the
	/// press and the release each get their own frame.
	/// </summary>
	public static void Click(float x, float y)
	{
		Engine.MouseDown(new Vector2(x, y));
		Engine.Frame(FrameTime);
		Engine.MouseUp(new Vector2(x, y));
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Taps the enabled UI button on the active object of that name, then runs a frame.
	/// </summary>
	public static bool Press(string name)
	{
		// A missing object, a missing Button or a disabled one all print a note and return false
		// without running a frame.
		GameObject target = GameObject.Find(name);
		Button button = target == null ? null : target.GetComponent<Button>();
		if (button == null || !button.enabled)
		{
			Console.WriteLine("no button to tap: " + name);
			return false;
		}
		// Invoke runs the listeners at once; the following frame lets Update react to what they
		// changed.
		button.onClick.Invoke();
		Engine.Frame(FrameTime);
		return true;
	}

	/// <summary>
	/// What the screen shows: each active object with an enabled renderer, image or text.
	/// </summary>
	public static void Show()
	{
		// Objects print in creation order, and one object can print up to three lines. A sprite
		// with alpha below 1 shows it with two decimals, for example "(alpha 0.50)".
		foreach (GameObject shown in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			SpriteRenderer art = shown.GetComponent<SpriteRenderer>();
			Image image = shown.GetComponent<Image>();
			Text text = shown.GetComponent<Text>();
			if (art != null && art.enabled)
				Console.WriteLine(Path(shown) + ": " + art.sprite?.name + (art.color.a < 1 ? " (alpha " + art.color.a.ToString("0.00") + ")" : ""));
			if (image != null && image.enabled)
				Console.WriteLine(Path(shown) + ": " + image.sprite?.name);
			if (text != null && text.enabled)
				Console.WriteLine(Path(shown) + ": \"" + text.text + "\"");
		}
	}

	/// <summary>
	/// Builds the path from the root down, for example "customer3/thoughtBubble/Angry".
	/// </summary>
	static string Path(GameObject shown)
	{
		Transform parent = shown.transform.parent;
		return parent == null ? shown.name : Path(parent.gameObject) + "/" + shown.name;
	}
}
