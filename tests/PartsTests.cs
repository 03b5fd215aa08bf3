/*
 * Parts no shift reaches, run through the engine stand-in: the obstacle's arrangements and the
 * intro food's triggers.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Builds objects by hand and steps single frames to check parts that no shift reaches: the
/// obstacle's three arrangements and the intro food's trigger. Part gives each object a sprite and
/// a scale of 100, so its renderer has real bounds, and Shown reads that renderer's enabled flag.
/// The obstacle test loads the scene first for its globals, while the intro food test clears the
/// scene and loads only its two objects.
/// </summary>
public class PartsTests : GameTest
{
	static GameObject Part(string name, GameObject parent, int height)
	{
		GameObject part = new GameObject(name);
		// A null parent leaves the part at the root.
		part.transform.parent = parent == null ? null : parent.transform;
		part.transform.localScale = new Vector3(100, 100, 1);
		part.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(64, height, TextureFormat.ARGB32, false), new Rect(0, 0, 64, height), new Vector2(0.5f, 0.5f));
		return part;
	}

	static bool Shown(ObstacleObject obstacle, string part)
	{
		// Finds the child by name, so the part must have been parented under the obstacle.
		return obstacle.transform.Find(part).GetComponent<Renderer>().enabled;
	}

	[Fact]
	public void TheObstaclePlacesEachArrangementByDifficulty()
	{
		GameScene.Load();
		GameObject holder = new GameObject("obstacle");
		holder.transform.position = new Vector3(0, 7, 2);
		foreach (string name in new[] { "obstacle_spike", "obstacle_top", "obstacle_acid", "stalagCover", "acidCover" })
			Part(name, holder, name == "obstacle_top" ? 200 : 64);
		ObstacleObject obstacle = holder.AddComponent<ObstacleObject>();
		// One frame lets the obstacle start up before Reset is called.
		Engine.Frame(GameScene.FrameTime);

		foreach (int difficulty in new[] { 1, 2 })
		{
			GlobalsScript.gameDifficulty = difficulty;
			// Reset(0) moves the holder to x 192 and keeps y and z; it shows the top, the spike
			// and both covers, and hides the acid.
			obstacle.Reset(0);
			Assert.Equal(new Vector3(192, 7, 2), holder.transform.position);
			float top = obstacle.obstacle_top.position.y;
			// The top part's lower edge sits at 5, 55, 105, 155 or 205, plus 340, less the offset.
			Assert.Equal(0, (top - 100 - 340 - 5 + 320) % 50);
			// Together with the modulo check, this leaves five heights, 125 to 325 in steps of 50.
			Assert.InRange(top, 125, 325);
			// The spike sits 830 below the top at difficulty 1 and 800 at 2: a top at 225 puts it
			// at -605 or -575.
			Assert.Equal(top - (difficulty == 1 ? 830 : 800), obstacle.obstacle_spike.position.y);
			Assert.Equal(-530, obstacle.acidCover.position.y);
			Assert.Equal(obstacle.obstacle_top.position.x, obstacle.stalagCover.position.x);
			Assert.True(Shown(obstacle, "obstacle_top") && Shown(obstacle, "obstacle_spike") && Shown(obstacle, "stalagCover") && Shown(obstacle, "acidCover"));
			Assert.False(Shown(obstacle, "obstacle_acid"));
			Assert.Equal(0, obstacle.whichType);

			// Reset(1) shows the spike and its cover alone, at a fixed 430 or 350 depending on
			// difficulty.
			obstacle.Reset(1);
			Assert.Equal(difficulty == 1 ? 430 : 350, obstacle.obstacle_spike.position.y);
			Assert.True(Shown(obstacle, "obstacle_spike") && Shown(obstacle, "stalagCover"));
			Assert.False(Shown(obstacle, "obstacle_top") || Shown(obstacle, "acidCover"));
			Assert.Equal(1, obstacle.whichType);

			// Reset(2) shows only the acid and its cover, raising the cover from -530 to -500.
			obstacle.Reset(2);
			Assert.Equal(-500, obstacle.acidCover.position.y);
			Assert.True(Shown(obstacle, "obstacle_acid") && Shown(obstacle, "acidCover"));
			Assert.False(Shown(obstacle, "obstacle_spike") || Shown(obstacle, "obstacle_top"));
			Assert.True(obstacle.IsRendered());
		}
		// Moving the holder away first shows that Reset(7) still places it at x 192; the check
		// then expects whichType 2 with nothing rendered.
		holder.transform.position = new Vector3(0, 7, 2);
		obstacle.Reset(7);
		Assert.Equal(192, holder.transform.position.x);
		Assert.False(obstacle.IsRendered());
		Assert.Equal(2, obstacle.whichType);
	}

	[Fact]
	public void IntroFoodRecordsTheTagOfATriggerOnlyOnceItCanEat()
	{
		// Clears every object so that only the food and the mouth take part.
		Engine.Clear();
		GameObject food = Part("introFood", null, 64);
		food.AddComponent<BoxCollider2D>();
		IntroFoodScript script = food.AddComponent<IntroFoodScript>();
		GameObject mouth = Part("mouth", null, 64);
		mouth.tag = "Mouth";
		mouth.transform.position = new Vector3(500, 0, 0);
		mouth.AddComponent<BoxCollider2D>().isTrigger = true;
		Engine.Load();

		food.transform.position = new Vector3(450, 0, 0);
		Engine.Frame(GameScene.FrameTime);
		// At 450 the food reaches the mouth trigger, but while canEat is unset the tag stays
		// empty.
		Assert.Equal("", script.triggerTag);

		// Moving the food away for a frame first makes its return to 450 a fresh contact once
		// canEat is set.
		food.transform.position = new Vector3(0, 0, 0);
		Engine.Frame(GameScene.FrameTime);
		script.canEat = true;
		food.transform.position = new Vector3(450, 0, 0);
		Engine.Frame(GameScene.FrameTime);
		Assert.Equal("Mouth", script.triggerTag);
	}
}
