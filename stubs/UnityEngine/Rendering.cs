/*
 * Stand-in for the Unity engine (not the engine itself): cameras with orthographic projection, the
 * screen, and the rendering components, which keep what they would draw and draw nothing. Sprites
 * have 100 pixels per unit; the Animator plays the clips and transitions the scene's controller
 * would hold, as the example registers them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float nearClipPlane { get; set; } = 0.3f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The first active, enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 point)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (point.x * 2 - 1) * orthographicSize * aspect, eye.y + (point.y * 2 - 1) * orthographicSize, eye.z + point.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			return ViewportToWorldPoint(new Vector3(point.x / Screen.width, point.y / Screen.height, point.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 point)
		{
			Vector3 eye = transform.position;
			return new Vector3((point.x - eye.x) / (orthographicSize * aspect) / 2 + 0.5f, (point.y - eye.y) / orthographicSize / 2 + 0.5f, point.z - eye.z);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public enum ScreenOrientation
	{
		LandscapeLeft
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 540;
		public static ScreenOrientation orientation { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public class Material
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class Renderer : Behaviour
	{
		public string sortingLayerName { get; set; } = "Default";
		public Material material { get; } = new Material();

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);

		/// <summary>
		/// The sprite's size times the scale, centred at the position.
		/// </summary>
		public override Bounds bounds
		{
			get { return sprite == null ? base.bounds : new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale)); }
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }

		/// <summary>
		/// Width and height from a PNG's header, or null when the bytes are no PNG.
		/// </summary>
		internal static int[] PngSize(byte[] png)
		{
			if (png == null || png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G')
				return null;
			return new[] { BigEndian(png, 16), BigEndian(png, 20) };
		}

		static int BigEndian(byte[] bytes, int at)
		{
			return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
		}
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100, rect.height / 100, 0)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = "" };
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
	}

	/// <summary>
	/// Counts the particles emitted; nothing is drawn.
	/// </summary>
	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }

		public void Emit(int count)
		{
			particleCount += count;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public int nameHash { get { return Animator.StringToHash("Base Layer." + state); } }

		public bool IsName(string name)
		{
			return name == state || name == "Base Layer." + state;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<string, KeyValuePair<float, string>[]> clips = new Dictionary<string, KeyValuePair<float, string>[]>();
		readonly List<Tuple<string, object, string>> transitions = new List<Tuple<string, object, string>>();
		string state = "";
		float stateTime;

		public void SetBool(string name, bool value)
		{
			Set(name, value);
		}

		public void SetInteger(string name, int value)
		{
			Set(name, value);
		}

		public bool GetBool(string name)
		{
			return parameters.TryGetValue(name, out object value) && (bool)value;
		}

		public int GetInteger(string name)
		{
			return parameters.TryGetValue(name, out object value) ? (int)value : 0;
		}

		public void Play(string stateName)
		{
			state = stateName;
			stateTime = 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state);
		}

		/// <summary>
		/// FNV-1a of the name: the same name always gives the same number.
		/// </summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name)
				hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		/// <summary>
		/// Host side, the controller's part: a clip and the methods its events call on this
		/// object's scripts at their times in seconds.
		/// </summary>
		public void AddClip(string stateName, params KeyValuePair<float, string>[] events)
		{
			clips[stateName] = events;
		}

		/// <summary>
		/// Host side: when the parameter becomes this value, the state plays.
		/// </summary>
		public void AddTransition(string parameter, object value, string stateName)
		{
			transitions.Add(Tuple.Create(parameter, value, stateName));
		}

		void Set(string name, object value)
		{
			bool changed = !parameters.TryGetValue(name, out object old) || !old.Equals(value);
			parameters[name] = value;
			Tuple<string, object, string> transition = transitions.FirstOrDefault(t => t.Item1 == name && t.Item2.Equals(value));
			if (changed && transition != null)
				Play(transition.Item3);
		}

		internal override void EngineUpdate()
		{
			if (!clips.TryGetValue(state, out KeyValuePair<float, string>[] events))
				return;
			string playing = state;
			float before = stateTime;
			stateTime += Time.deltaTime;
			foreach (KeyValuePair<float, string> e in events)
			{
				if (state != playing)
					break;
				if (e.Key > before && e.Key <= stateTime)
					gameObject.SendMessage(e.Value);
			}
		}
	}
}
