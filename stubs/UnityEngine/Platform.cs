/*
 * Stand-in for the Unity engine's platform services (not the engine itself): saved preferences in
 * a plain file, sprites loaded from the Resources folder beside the program, the log, opening an
 * address (printed), the network state, and WWW as a real HTTP GET through HttpClient, which
 * honours the standard http_proxy setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Ints kept as key=value lines in PlayerPrefs.txt beside the program, read and written at
	/// each call, so they survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Read()
		{
			if (!File.Exists(path))
				return new Dictionary<string, int>();
			return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key)
		{
			return Read().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> all = Read();
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll()
		{
			File.Delete(path);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Sprite[]> loaded = new Dictionary<string, Sprite[]>();

		/// <summary>
		/// A Sprite per PNG in Resources/path beside the program, named by its file and sized from
		/// its header; the same objects on every call.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (!loaded.TryGetValue(path, out Sprite[] sprites))
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				sprites = Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(Load).ToArray();
				loaded[path] = sprites;
			}
			return sprites.OfType<T>().ToArray();
		}

		static Sprite Load(string file)
		{
			int[] size = Texture.PngSize(File.ReadAllBytes(file));
			Sprite sprite = Sprite.Create(new Texture2D(size[0], size[1], TextureFormat.ARGB32, false), new Rect(0, 0, size[0], size[1]), new Vector2(0.5f, 0.5f));
			sprite.name = Path.GetFileNameWithoutExtension(file);
			return sprite;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Starts the GET when made; a coroutine that yields it resumes once it is done.
	/// </summary>
	public class WWW
	{
		readonly Task<KeyValuePair<string, byte[]>> request;

		public WWW(string url)
		{
			request = Task.Run(() => Get(url));
		}

		static async Task<KeyValuePair<string, byte[]>> Get(string url)
		{
			try
			{
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					return new KeyValuePair<string, byte[]>(error, body);
				}
			}
			catch (Exception e)
			{
				return new KeyValuePair<string, byte[]>(e.Message, new byte[0]);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return request.Result.Key; } }
		public byte[] bytes { get { return request.Result.Value; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string data { get { return text; } }

		/// <summary>
		/// Sizes the texture from the PNG downloaded; other bytes leave it as it is.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			int[] size = Texture.PngSize(bytes);
			if (size == null)
				return;
			texture.width = size[0];
			texture.height = size[1];
		}
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// There is no ad service here: never initialised, never ready.
	/// </summary>
	public static class Advertisement
	{
		public static bool isInitialized { get { return false; } }

		public static bool isReady()
		{
			return false;
		}

		public static void Show()
		{
			Debug.Log("Advertisement.Show: no ad service here");
		}
	}
}
