/*
 * Boot, the intro and the menu: settings, sprites, cameras, sound toggles, difficulty, the moon.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Drives a freshly loaded scene through the intro into the menu, advancing time, clicking and
/// pressing buttons, then checks globals, sprites and logged sound lines. Prefs are written before
/// GameScene.Load, so boot reads them, and any key a test leaves unset starts from the empty prefs
/// of the shared set-up. The timed waits depend on the fixed random seed and on how far Run
/// advances, so changing the intro or menu durations shifts the checks below.
/// </summary>
public class MenuTests : GameTest
{
	[Fact]
	public void SpriteLookupsIgnoreTheResolutionSuffixes()
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>("Textures");
		// The plain name, with no resolution suffix, still finds the hd sprite loaded from
		// Textures.
		Sprite moon = GlobalsScript.GetSprite("groundstuffs_moon01", sprites);

		Assert.Equal("groundstuffs-hd_moon01", moon.name);
		// The hd, sd and shd names all return the very same object, so the suffix is ignored when
		// matching.
		Assert.Same(moon, GlobalsScript.GetSprite("groundstuffs-hd_moon01", sprites));
		Assert.Same(moon, GlobalsScript.GetSprite("groundstuffs-sd_moon01", sprites));
		Assert.Same(moon, GlobalsScript.GetSprite("groundstuffs-shd_moon01", sprites));
		// A name matching no sprite gives null rather than an error.
		Assert.Null(GlobalsScript.GetSprite("groundstuffs_moon05", sprites));
	}

	[Fact]
	public void BootReadsTheSettingsFindsTheSpritesAndLinesUpTheCameras()
	{
		// Only the effects key is set, so effects boot off while music, left unset, boots on.
		PlayerPrefs.SetInt("com.zallerex.fastfastfood.sfxoff", 1);
		GameScene.Load();

		Assert.True(GlobalsScript.SFXOff);
		Assert.False(GlobalsScript.MusicOff);
		Assert.Equal("sfx_off", SpriteOf("SFXButton"));
		Assert.Equal("sfx_off", SpriteOf("SFXButton_Pause"));
		Assert.Equal("music_on", SpriteOf("MusicButton"));
		Assert.Equal("music_on", SpriteOf("MusicButton_Pause"));
		Assert.Equal("food_sheet_bubble_double", GlobalsScript.wordBubbleDouble_Sprite.name);
		Assert.Equal("doorsopen", GlobalsScript.doorOpen_Sprite.name);
		// All three cameras share one height and one orthographic size, so world and UI
		// coordinates line up.
		foreach (string camera in new[] { "Main Camera", "UICamera", "ParticleCamera" })
		{
			Assert.Equal(-240, Named(camera).transform.position.y);
			Assert.Equal(320, Named(camera).GetComponent<Camera>().orthographicSize);
		}
		// The UI camera starts inactive.
		Assert.False(Named("UICamera").activeSelf);
	}

	[Fact]
	public void TheIntroFadesTheLogosInAndOutThenShowsTheMenuWithItsMusic()
	{
		GameScene.Load();
		SpriteRenderer logo = Named("zallerexlogo").GetComponent<SpriteRenderer>();
		// Two seconds in, the logo is about half faded in; at five it is fully opaque; at eight it
		// is partway faded out.
		GameScene.Run(2);
		Assert.InRange(logo.color.a, 0.45f, 0.55f);
		Assert.True(Named("introFood1").activeSelf);
		GameScene.Run(3);
		Assert.Equal(1, logo.color.a);
		GameScene.Run(3);
		Assert.InRange(logo.color.a, 0.1f, 0.9f);
		GameScene.Run(2.5f);

		Assert.Null(GameObject.Find("zallerexlogo"));
		Assert.True(Named("whiteFade").GetComponent<SpriteRenderer>().color.a > 0);
		Assert.False(Named("MainMenu").activeSelf);
		// Clears the log so the theme line checked below comes from the menu's start and not from
		// the intro.
		Log();
		GameScene.Run(2);

		Assert.True(Named("MainMenu").activeSelf);
		Assert.True(Named("Button").activeSelf);
		Assert.Null(Named("DreamSequence"));
		Assert.False(Named("ModeText").GetComponent<Renderer>().enabled);
		Assert.Same(GlobalsScript.GameThemeSound, GlobalsScript.musicSource.clip);
		Assert.True(GlobalsScript.musicSource.isPlaying && GlobalsScript.musicSource.loop);
		// The theme loops at volume 0.5.
		Assert.Equal(0.5f, GlobalsScript.musicSource.volume);
		Assert.Contains("GameThemeSound at volume 0.5", Log());
		// StartText blinks: a quarter second later its visibility has flipped.
		bool shown = Named("StartText").activeSelf;
		GameScene.Run(0.26f);
		Assert.NotEqual(shown, Named("StartText").activeSelf);
	}

	[Fact]
	public void ATapSkipsTheLogosAndMusicOffKeepsTheThemeSilent()
	{
		PlayerPrefs.SetInt("com.zallerex.fastfastfood.musicoff", 1);
		GameScene.Load();
		GameScene.Run(1);
		// A click one second in skips the logos, so 2.1 more seconds reach the menu, far sooner
		// than the 12.5 that ToMenu waits.
		GameScene.Click(480, 270);
		GameScene.Run(2.1f);

		Assert.True(Named("MainMenu").activeSelf);
		Assert.Null(GameObject.Find("zallerexlogo"));
		// With music off, the theme is set to volume 0 and the intro guitar is never logged.
		Assert.Equal(0, GlobalsScript.musicSource.volume);
		Assert.DoesNotContain("IntroGuitarSound", Log());
	}

	[Fact]
	public void TheSoundButtonsToggleEffectsAndMusic()
	{
		ToMenu();
		Assert.True(GameScene.Press("SFXButton"));
		Assert.True(GameScene.Press("MusicButton"));

		// Each press flips its setting, and both the menu copy and the pause copy of the button
		// change sprite.
		Assert.Equal("sfx_off", SpriteOf("SFXButton"));
		Assert.Equal("sfx_off", SpriteOf("SFXButton_Pause"));
		Assert.Equal("music_off", SpriteOf("MusicButton"));
		Assert.Equal("music_off", SpriteOf("MusicButton_Pause"));
		Assert.Equal(0, GlobalsScript.musicSource.volume);
		Log();
		// After the log is cleared, serving with effects off must log neither the sign flip nor
		// the customer sound.
		OpenShop();
		Serve(Front());
		string log = Log();
		Assert.DoesNotContain("SignFlipSound", log);
		Assert.DoesNotContain("CustomerGoodSound", log);

		GameScene.Press("pauseButton");
		// The pause menu's copies toggle the same settings back, the menu buttons follow, and
		// music returns to 0.5.
		Assert.True(GameScene.Press("SFXButton_Pause"));
		Assert.True(GameScene.Press("MusicButton_Pause"));
		Assert.Equal("sfx_on", SpriteOf("SFXButton"));
		Assert.Equal("music_on", SpriteOf("MusicButton"));
		Assert.Equal(0.5f, GlobalsScript.musicSource.volume);
	}

	[Fact]
	public void SoundSettingsAreKeptAcrossARestart()
	{
		GameScene.Load();
		GameScene.Press("SFXButton");
		GameScene.Press("MusicButton");
		// Reloading after the presses shows the settings are kept in prefs; toggling again and
		// reloading checks that the on state is kept too.
		GameScene.Load();

		Assert.True(GlobalsScript.SFXOff);
		Assert.True(GlobalsScript.MusicOff);
		foreach (string button in new[] { "SFXButton", "SFXButton_Pause" })
			Assert.Equal("sfx_off", SpriteOf(button));
		foreach (string button in new[] { "MusicButton", "MusicButton_Pause" })
			Assert.Equal("music_off", SpriteOf(button));
		GameScene.Press("SFXButton");
		GameScene.Press("MusicButton");
		GameScene.Load();

		Assert.False(GlobalsScript.SFXOff);
		Assert.False(GlobalsScript.MusicOff);
		Assert.Equal("sfx_on", SpriteOf("SFXButton_Pause"));
		Assert.Equal("music_on", SpriteOf("MusicButton_Pause"));
	}

	[Fact]
	public void ClickingThePigCyclesTheUnlockedDifficulties()
	{
		// The hard high score is seeded under its own key, apart from the normal high score.
		PlayerPrefs.SetInt("com.zallerex.fastfastfood.difficultyUnlocked", 2);
		PlayerPrefs.SetInt("com.zallerex.fartypig.highscorehard", 7);
		ToMenu();
		Assert.True(Named("ModeText").GetComponent<Renderer>().enabled);
		// From level 1, each click steps to the next level, wrapping from 3 back to 1, and sets
		// the speed and the pig sprite with it.
		int[] levels = { 2, 3, 1, 2 };
		float[] speeds = { 1.6f, 2.6f, 1.4f, 1.6f };
		string[] sprites = { "ace_rpig-hd_45", "ace_rpig-hd_44", "ace_rpig-hd_rpig", "ace_rpig-hd_45" };
		for (int i = 0; i < 4; i++)
		{
			// The pig stands at (-400, -300): this pixel of the 960x540 screen.
			GameScene.Click(142.5f, 219.4f);
			Assert.Equal(levels[i], GlobalsScript.gameDifficulty);
			Assert.Equal(speeds[i], GlobalsScript.gameSpeed);
			Assert.Equal(sprites[i], GlobalsScript.rpig_Sprite.name);
		}
		OpenShop();
		// Four clicks leave level 2; losing at once with score 0 shows best 7, the value seeded
		// under the hard key.
		GameScene.Key(WrongKey(Front()));
		GameScene.Run(1.5f);

		Assert.Equal("7", TextOf("BestScoreNumber"));
	}

	[Fact]
	public void TheMoonDriftsAndTakesTheNextSpriteEachTimeItLeavesTheView()
	{
		ToMenu();
		OpenShop();
		Transform moon = Named("moon").transform;
		Vector3 start = moon.position;
		GameScene.Run(1);
		// After one second the moon has moved right and down.
		Assert.True(moon.position.x > start.x && moon.position.y < start.y);
		foreach (string sprite in new[] { "groundstuffs-hd_moon02", "groundstuffs-hd_moon03", "groundstuffs-hd_moon04", "groundstuffs-hd_moon01" })
		{
			// Just above -320, a tenth of a second carries it out of view; each exit takes the
			// next numbered sprite, wrapping from 04 to 01.
			moon.position = new Vector3(0, -319.9f, moon.position.z);
			GameScene.Run(0.1f);
			Assert.Equal(sprite, SpriteOf("moon"));
		}
		// Leaving the view also puts the moon back at about (-527.5, 234.5).
		Assert.InRange(moon.position.x, -528, -527);
		Assert.InRange(moon.position.y, 234, 235);
	}
}
