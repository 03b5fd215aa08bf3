/*
 * What the tests share: a fresh scene through the example's set-up, from empty prefs, with the
 * log captured; helpers to reach the menu, open the shop and serve the front customer. The engine
 * stand-in is static, so the tests run one at a time. A script error logged during a test fails it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly KeyCode[] FoodKeys = { KeyCode.Q, KeyCode.O, KeyCode.P, KeyCode.W };

	readonly StringWriter log = new StringWriter();
	readonly StringWriter errors = new StringWriter();
	readonly TextWriter oldOut = Console.Out;
	readonly TextWriter oldError = Console.Error;

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		KongregateAPI.Submissions.Clear();
		UnityEngine.Random.InitState(11);
		Console.SetOut(log);
		Console.SetError(errors);
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		Console.SetError(oldError);
		Assert.Equal("", errors.ToString());
	}

	/// <summary>
	/// What the game printed since the last call.
	/// </summary>
	protected string Log()
	{
		string text = log.ToString();
		log.GetStringBuilder().Clear();
		return text;
	}

	protected static GameObject Named(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == name);
	}

	protected static string SpriteOf(string name)
	{
		GameObject target = Named(name);
		Image image = target.GetComponent<Image>();
		return image != null ? image.sprite.name : target.GetComponent<SpriteRenderer>().sprite.name;
	}

	protected static string TextOf(string name)
	{
		return Named(name).GetComponent<Text>().text;
	}

	protected static void ToMenu()
	{
		GameScene.Load();
		GameScene.Run(12.5f);
	}

	/// <summary>
	/// From the menu: taps the sign and runs until the opening clip has started the shift.
	/// </summary>
	protected static void OpenShop()
	{
		GameScene.Press("Button");
		GameScene.Run(1.05f);
	}

	protected static CustomerScript[] Customers()
	{
		return Enumerable.Range(1, 8).Select(i => Named("customer" + i).GetComponent<CustomerScript>()).ToArray();
	}

	/// <summary>
	/// The customer being served: at the counter and still showing an order.
	/// </summary>
	protected static CustomerScript Front()
	{
		return Customers().Single(c => c.targetPosition.x == 200 && c.thoughtBubble.activeSelf && c.gameObject.activeSelf);
	}

	protected static void Serve(CustomerScript customer)
	{
		GameScene.Key(FoodKeys[customer.whichColor]);
		if (customer.doubles)
			GameScene.Key(FoodKeys[customer.whichColor2]);
	}

	protected static KeyCode WrongKey(CustomerScript customer)
	{
		return FoodKeys.Where((key, i) => i != customer.whichColor && !(customer.doubles && i == customer.whichColor2)).First();
	}
}
