/*
 * A shift: opening the shop, serving, wrong orders and time running out, the timer, pausing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays shifts started from the menu sign, with keys Q, O, P and W mapped by index to the four
/// foods, and checks customers, score, timer, sounds and saved scores. FoodSprites uses the same
/// index order, so whichColor picks both the key to press and the sprite to expect. Each test
/// reaches an open shop through ToMenu and then OpenShop and relies on the fixed seed for the same
/// customers. A wrong key, running out of time or quitting returns to the menu after a short wait.
/// </summary>
public class ShiftTests : GameTest
{
	static readonly string[] FoodSprites = { "food_sheet_burger", "food_sheet_drink", "food_sheet_icecream", "food_sheet_fries" };

	[Fact]
	public void TappingTheSignOpensTheShopForAShiftOfEightCustomers()
	{
		ToMenu();
		Log();
		// Food keys pressed on the menu before the sign is tapped must serve nobody and submit
		// nothing.
		foreach (KeyCode key in FoodKeys)
			GameScene.Key(key);
		GameScene.Run(3);

		Assert.DoesNotContain("sound: Customer", Log());
		Assert.Empty(KongregateAPI.Submissions);
		Assert.True(GameScene.Press("Button"));

		Assert.True(Named("Button").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SwingSign"));
		Assert.False(Named("MainMenu").activeSelf);
		Assert.Contains("SignFlipSound", Log());
		// 1.05 s lets the sign's clip finish: the sign is disabled, and all eight customers are
		// active with their orders drawn.
		GameScene.Run(1.05f);

		Assert.True(Named("Button").GetComponent<Animator>().GetBool("isDisabled"));
		foreach (CustomerScript customer in Customers())
		{
			Assert.True(customer.gameObject.activeSelf);
			Assert.Equal(FoodSprites[customer.whichColor], customer.foodItem1.GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(customer.doubles, customer.foodItem2.activeSelf);
			if (customer.doubles)
				Assert.Equal(FoodSprites[customer.whichColor2], customer.foodItem2.GetComponent<SpriteRenderer>().sprite.name);
		}
		Assert.True(Named("pauseButton").activeSelf);
		Assert.True(Named("foodButtons").activeSelf);
		Assert.True(Named("timerMask").activeSelf);
		// The timer starts at most a tenth of a 28.2 step left of zero.
		Assert.InRange(Named("timerImage").transform.localPosition.x, -28.2f * 0.1f, 0);
		Assert.Equal("0", TextOf("ScoreText"));
	}

	[Fact]
	public void TheRightKeysServeSinglesAndDoublesForScoreAndTime()
	{
		ToMenu();
		OpenShop();
		// Waiting three seconds first lets the timer run down, so the refill from the first serve
		// shows as more than one 28.2 step.
		GameScene.Run(3);
		bool sawSingle = false, sawDouble = false;
		for (int served = 1; served <= 8; served++)
		{
			CustomerScript customer = Front();
			sawSingle |= !customer.doubles;
			sawDouble |= customer.doubles;
			float timerBefore = Named("timerImage").transform.localPosition.x;
			Serve(customer);

			Assert.Equal(served.ToString(), TextOf("ScoreText"));
			Assert.Equal(1, customer.customerServed);
			Assert.False(customer.thoughtBubble.activeSelf);
			// Each serve hands the front to another customer.
			Assert.NotSame(customer, Front());
			if (served == 1)
				Assert.True(Named("timerImage").transform.localPosition.x > timerBefore + 28.2f);
		}
		Assert.True(sawSingle && sawDouble);
		// Eight serves leave 24 cash particles.
		Assert.Equal(24, Named("CashExplode").GetComponent<ParticleSystem>().particleCount);

		// The first customer served is hidden once a second has passed.
		CustomerScript last = Customers().First(c => c.customerServed == 1);
		GameScene.Run(1);
		Assert.False(last.customer.activeSelf);
	}

	[Fact]
	public void EveryOrderIsDrawnInTheBubbleOfItsKind()
	{
		ToMenu();
		OpenShop();
		// Two rounds of eight serves check the bubbles of the first customers and of those shown
		// after them.
		for (int round = 0; round < 2; round++)
		{
			foreach (CustomerScript customer in Customers().Where(c => c.thoughtBubble.activeSelf))
				Assert.Equal(customer.doubles ? "food_sheet_bubble_double" : "food_sheet_bubble_single", customer.thoughtBubble.GetComponent<SpriteRenderer>().sprite.name);
			for (int i = 0; i < 8; i++)
				Serve(Front());
		}
	}

	[Fact]
	public void AWrongKeyAngersTheCustomerAndEndsTheShiftWithANewBest()
	{
		ToMenu();
		OpenShop();
		// One correct serve first, so the score is 1 when the wrong key ends the shift.
		Serve(Front());
		CustomerScript customer = Front();
		Log();
		GameScene.Key(WrongKey(customer));

		Assert.True(customer.angry.activeSelf);
		Assert.False(customer.foodItem1.activeSelf);
		Assert.True(Named("screenflash").activeSelf);
		Assert.False(Named("pauseButton").activeSelf);
		Assert.Contains("CustomerBadSound", Log());
		// 1.5 s later the game-over screen shows 1 as both the last and the best score, saves it
		// and submits two stats; another 1.5 s brings back the menu, with the customers hidden and
		// the sign reset.
		GameScene.Run(1.5f);

		Assert.Contains("SHOW GAME OVER", Log());
		Assert.Equal("1", TextOf("LastScoreNumber"));
		Assert.Equal("1", TextOf("BestScoreNumber"));
		Assert.Equal(1, PlayerPrefs.GetInt("com.zallerex.fartypig.highscore"));
		Assert.Equal(new[] { "High Score=1", "Total Employees Served=1" }, KongregateAPI.Submissions.Select(s => s.Key + "=" + s.Value));
		GameScene.Run(1.5f);

		Assert.True(Named("MainMenu").activeSelf);
		Assert.All(Customers(), c => Assert.False(c.gameObject.activeSelf));
		Assert.False(GlobalsScript.signFlipped);
		Assert.Equal(0, Named("Canvas").GetComponent<Animator>().GetInteger("menuState"));
	}

	[Fact]
	public void WhenTimeRunsOutEveryCustomerIsAngryAndTheOldBestStays()
	{
		// A saved best of 5 beats this shift's 0, so it stays.
		PlayerPrefs.SetInt("com.zallerex.fartypig.highscore", 5);
		ToMenu();
		OpenShop();
		// Ten seconds without serving runs the timer out, and every customer turns angry.
		GameScene.Run(10);

		Assert.All(Customers(), c => Assert.True(c.angry.activeSelf));
		Assert.Contains("CustomerBadSound", Log());
		GameScene.Run(3);

		Assert.Equal("0", TextOf("LastScoreNumber"));
		Assert.Equal("5", TextOf("BestScoreNumber"));
		Assert.Equal(5, PlayerPrefs.GetInt("com.zallerex.fartypig.highscore"));
		Assert.True(Named("MainMenu").activeSelf);
	}

	[Fact]
	public void ADoubleOrderMustBeFinishedWithinItsTime()
	{
		ToMenu();
		OpenShop();
		// Serves singles until a double reaches the front; then only the first of its two keys is
		// pressed.
		while (!Front().doubles)
			Serve(Front());
		CustomerScript customer = Front();
		GameScene.Key(FoodKeys[customer.whichColor]);
		Log();
		// Half a second with the second item still missing is enough to anger the customer.
		GameScene.Run(0.5f);

		Assert.True(customer.angry.activeSelf);
		Assert.Contains("CustomerBadSound", Log());
	}

	[Fact]
	public void TheTimerTurnsYellowThenRed()
	{
		ToMenu();
		OpenShop();
		Image timer = Named("timerImage").GetComponent<Image>();
		Assert.Equal(new Color(0, 1, 0), timer.color);
		// At 3.4 s the timer is yellow, and at 6.8 s it is red, having moved 6.6 to 7 steps of
		// 28.2 to the left.
		GameScene.Run(3.4f);
		Assert.Equal(new Color(1, 1, 0), timer.color);
		GameScene.Run(3.4f);
		Assert.Equal(new Color(1, 0, 0), timer.color);
		Assert.InRange(Named("timerImage").transform.localPosition.x, -28.2f * 7, -28.2f * 6.6f);
	}

	[Fact]
	public void PauseStopsTheTimerUntilResumedAndQuitGoesBackToTheMenu()
	{
		ToMenu();
		OpenShop();
		Log();
		Assert.True(GameScene.Press("pauseButton"));
		float timer = Named("timerImage").transform.localPosition.x;
		GameScene.Run(1);

		Assert.True(Named("PauseMenu").activeSelf);
		Assert.True(Named("MenuBackground").activeSelf);
		// A paused second leaves the timer where it was.
		Assert.Equal(timer, Named("timerImage").transform.localPosition.x);
		Assert.Contains("PauseSound", Log());
		Assert.True(GameScene.Press("ResumeButton"));
		GameScene.Run(0.5f);

		Assert.False(Named("PauseMenu").activeSelf);
		Assert.Contains("UnpauseSound", Log());
		// After resuming, half a second moves the timer left again.
		Assert.True(Named("timerImage").transform.localPosition.x < timer);
		GameScene.Press("pauseButton");
		// Quitting from pause returns straight to the menu and hides the pause menu, food buttons
		// and score; the customers are hidden 1.5 s later and the sign is reset.
		Assert.True(GameScene.Press("QuitButton_Pause"));

		Assert.True(Named("MainMenu").activeSelf);
		Assert.False(Named("PauseMenu").activeSelf);
		Assert.False(Named("pauseButton").activeSelf);
		Assert.False(Named("foodButtons").activeSelf);
		Assert.False(Named("Score").activeSelf);
		GameScene.Run(1.5f);
		Assert.All(Customers(), c => Assert.False(c.gameObject.activeSelf));
		Assert.False(GlobalsScript.signFlipped);
	}
}
