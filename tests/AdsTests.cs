/*
 * The banner, the promo image, the more-games screen (against a small HTTP server on 127.0.0.1
 * that the WWW stand-in reaches as its proxy) and removing ads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : GameTest
{
	const string ListAddress = "http://www.studio.example/development/adimages/fartypig_moregames.plist";

	[Fact]
	public void TheBannerIsRequestedAtStartAndHidesThePromoImage()
	{
		GameScene.Load();
		GameScene.Run(0.05f);

		Assert.Contains("HandleFailedToReceiveAd event received with message: No ad network", Log());
		Assert.True(GlobalsScript.adsShowing);
		Assert.False(Named("adImage").activeSelf);
		GlobalsScript.adMobPlugin.HideAd();
		Assert.True(GlobalsScript.adMobPlugin.adHidden);
		GlobalsScript.adMobPlugin.ShowAd();
		Assert.False(GlobalsScript.adMobPlugin.adHidden);
		Assert.Contains("Dummy banner view: show", Log());
	}

	[Fact]
	public void ThePromoImageTurnsEveryTenSeconds()
	{
		GameScene.Load();
		Image promo = Named("adImage").GetComponent<Image>();
		// The sprite names expected on each turn, in order; the promo's first sprite is read
		// before the loop, so seven turns are checked.
		foreach (string sprite in new[] { "adimages1-hd_4", "adimages1-hd_0", "adimages2-hd_1", "adimages1-hd_6", "adimages1-hd_3", "adimages1-hd_1", "adimages1-hd_4" })
		{
			Sprite before = promo.sprite;
			int frames = 0;
			// The 700-frame cap stops a promo that never turns from looping forever; the range
			// check after it then fails.
			while (promo.sprite == before && frames < 700)
			{
				Engine.Frame(GameScene.FrameTime);
				frames++;
			}
			Assert.InRange(frames, 599, 602);
			Assert.Equal(sprite, promo.sprite.name);
		}
	}

	[Fact]
	public void MoreGamesListsEachGameAndTheBackButtonClearsThem()
	{
		using (Web web = new Web())
		{
			string list = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict>"
				+ "<key>One</key><array><string>http://img.test/one.png</string><string>http://games.test/one</string></array>"
				+ "<key>Two</key><array><string>http://img.test/two.png</string><string>http://games.test/two</string></array>"
				+ "</dict></plist>";
			// Pages are keyed by the full address, because a client talking to a proxy sends the
			// absolute address in its request line.
			web.pages[ListAddress] = Encoding.UTF8.GetBytes(list);
			// Png gives only the header that Texture.PngSize reads, enough for
			// LoadImageIntoTexture to size the texture to 336 by 71.
			web.pages["http://img.test/one.png"] = Png(336, 71);
			web.pages["http://img.test/two.png"] = Png(336, 71);
			GameScene.Load();
			GameScene.Run(0.05f);
			GlobalsScript.LoadMoreGames();

			Assert.True(GlobalsScript.adMobPlugin.adHidden);
			Assert.True(Named("MoreGamesScreen").activeSelf);
			Assert.True(GlobalsScript.moreGamesOpen);
			// WWW downloads on a thread-pool task, so frames must keep running until the downloads
			// finish before the status goes inactive.
			RunUntil(() => !Named("moreGamesStatus").activeSelf);

			// The list is fetched first, then each image in the list's order.
			Assert.Equal(new[] { ListAddress, "http://img.test/one.png", "http://img.test/two.png" }, web.asked);
			Transform content = Named("MoreGamesHolderContent").transform;
			Assert.Equal(2, content.childCount);
			Image entry = content.GetChild(0).GetComponent<Image>();
			Assert.True(entry.enabled);
			Assert.Equal(336, entry.sprite.texture.width);
			Assert.False(Named("adImage").activeSelf);
			Log();
			content.GetChild(1).GetComponent<Button>().onClick.Invoke();
			Assert.Contains("open: http://games.test/two", Log());
			Assert.True(GameScene.Press("moreGamesBackButton"));

			Assert.False(Named("MoreGamesScreen").activeSelf);
			Assert.False(GlobalsScript.moreGamesOpen);
			Assert.Equal(0, content.childCount);
			Assert.Empty(MoreGamesScript.moreGames);
		}
	}

	[Fact]
	public void AListThatFailsToLoadMakesNoEntries()
	{
		using (Web web = new Web())
		{
			GameScene.Load();
			GlobalsScript.LoadMoreGames();
			// Web has no pages, so the list request gets a 404; the extra half second lets the
			// game handle that failed response.
			RunUntil(() => web.asked.Count > 0);
			GameScene.Run(0.5f);

			Assert.Equal(0, Named("MoreGamesHolderContent").transform.childCount);
			Assert.True(Named("moreGamesStatus").activeSelf);
			Assert.True(GameScene.Press("moreGamesBackButton"));
			Assert.False(Named("MoreGamesScreen").activeSelf);
		}
	}

	[Fact]
	public void RemovingAdsRearrangesTheUiAndStopsThePromo()
	{
		ToMenu();
		RectTransform scorePanel = Named("ScorePanel").GetComponent<RectTransform>();
		// These values are set before RemoveAds so the checks show what it replaces and what it
		// keeps: x stays 12 while y becomes -50, and MenuStuff keeps z 4.
		scorePanel.anchoredPosition = new Vector2(12, 30);
		Named("MenuStuff").transform.position = new Vector3(5, 5, 4);
		Named("pauseButton").transform.position = new Vector3(5, 5, 3);
		Image promo = Named("adImage").GetComponent<Image>();
		GlobalsScript.RemoveAds();

		Assert.True(GlobalsScript.hideAds);
		Assert.Equal(1, PlayerPrefs.GetInt("com.zallerex.fartypig.hideAds"));
		Assert.Equal(12, scorePanel.anchoredPosition.x);
		Assert.Equal(-50, scorePanel.anchoredPosition.y);
		Assert.Equal(-50, Named("SoundPanel").GetComponent<RectTransform>().anchoredPosition.y);
		Assert.Equal(new Vector3(0, -240, 4), Named("MenuStuff").transform.position);
		Vector3 pause = Named("pauseButton").transform.position;
		Assert.Equal(3, pause.z);
		Assert.InRange(pause.x, 500, 501);
		Assert.InRange(pause.y, 41, 42);
		Assert.False(Named("adImage").activeSelf);
		Assert.False(Named("HateAdsButton").GetComponent<Renderer>().enabled);
		Sprite shown = promo.sprite;
		// Eleven seconds covers more than one ten-second turn, so an unchanged sprite shows the
		// promo has stopped.
		GameScene.Run(11);

		Assert.False(Named("adImage").activeSelf);
		Assert.Same(shown, promo.sprite);
	}

	static void RunUntil(Func<bool> done)
	{
		Stopwatch clock = Stopwatch.StartNew();
		// Polls for at most ten seconds of wall time; the 1 ms sleep gives the HTTP task time to
		// run between frames.
		while (!done() && clock.ElapsedMilliseconds < 10000)
		{
			Engine.Frame(GameScene.FrameTime);
			Thread.Sleep(1);
		}
		// Fails the test when the condition never held within the time limit.
		Assert.True(done());
	}

	static byte[] Png(int width, int height)
	{
		// 33 bytes: the 8-byte PNG signature, the IHDR length and type, 13 bytes of header data
		// and a zero CRC.
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
		// HostToNetworkOrder makes the width big-endian at byte 16, the order Texture.BigEndian
		// reads back.
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
		return png;
	}

	/// <summary>
	/// Answers each GET, as the proxy of the WWW stand-in's HttpClient, with its page or 404, and
	/// records the addresses asked for.
	/// </summary>
	sealed class Web : IDisposable
	{
		public readonly Dictionary<string, byte[]> pages = new Dictionary<string, byte[]>();
		public readonly List<string> asked = new List<string>();
		/// <summary>
		/// Port 0 lets the system pick a free port, which the constructor reads back for the proxy
		/// address.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		/// <summary>
		/// Saved so Dispose can restore the proxy for later tests.
		/// </summary>
		readonly IWebProxy oldProxy = HttpClient.DefaultProxy;

		public Web()
		{
			listener.Start();
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			Task.Run(Serve);
		}

		async Task Serve()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					// Stopping the listener in Dispose makes this accept throw, which ends the
					// loop.
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				using (client)
				using (NetworkStream stream = client.GetStream())
				{
					StreamReader reader = new StreamReader(stream);
					string address = reader.ReadLine().Split(' ')[1];
					// Skips the headers up to the blank line; a GET carries no body to read.
					while (reader.ReadLine() != "")
					{
					}
					lock (asked)
						asked.Add(address);
					bool found = pages.TryGetValue(address, out byte[] body);
					body = body ?? new byte[0];
					// Content-Length and Connection: close tell the client where the body ends;
					// each connection serves one request.
					byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(body, 0, body.Length);
				}
			}
		}

		public void Dispose()
		{
			listener.Stop();
			HttpClient.DefaultProxy = oldProxy;
		}
	}
}
