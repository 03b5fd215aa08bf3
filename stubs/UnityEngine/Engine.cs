/*
 * Stand-in for the Unity engine (not the engine itself): the scene, the script lifecycle, input and
 * time. Engine is the host side that the engine's player would be: the example and the tests load
 * the scene, queue input and run frames through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static bool loaded;
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		/// <summary>
		/// Every object of the scene, in creation order.
		/// </summary>
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>
		/// Empties the scene, its coroutines and the input, as between two runs.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			touching.Clear();
			Input.Reset();
			loaded = false;
		}

		/// <summary>
		/// Awake for every component of an active object in creation order, then Start for each
		/// enabled one still active.
		/// </summary>
		public static void Load()
		{
			loaded = true;
			foreach (Component component in Live().ToList())
				Awake(component);
			foreach (Component component in Live().ToList())
				Begin(component);
		}

		/// <summary>
		/// One frame: triggers, Start for components not yet started, Update, coroutines, then the
		/// objects destroyed during the frame are removed.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Input.NextFrame();
			List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting = coroutines.ToList();
			Triggers();
			List<Component> live = Live().ToList();
			foreach (Component component in live)
			{
				Awake(component);
				Begin(component);
			}
			foreach (Component component in live)
			{
				if (!component.started || !Enabled(component) || !component.gameObject.activeInHierarchy)
					continue;
				if (component is MonoBehaviour)
					Call(component, "Update", null);
				else
					component.EngineUpdate();
			}
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in waiting)
			{
				if (!routine.Key.gameObject.activeInHierarchy)
					coroutines.Remove(routine);
				else if (!(routine.Value.Current is WWW www) || www.isDone)
					Advance(routine);
			}
			foreach (Object obj in doomed.ToList())
				Remove(obj);
			doomed.Clear();
		}

		/// <summary>
		/// A key pressed (down) or released (up) in the next frame.
		/// </summary>
		public static void KeyDown(KeyCode key)
		{
			Input.nextDown.Add(key);
		}

		public static void KeyUp(KeyCode key)
		{
			Input.nextUp.Add(key);
		}

		/// <summary>
		/// The primary mouse button pressed or released in the next frame at a screen pixel
		/// (origin bottom-left).
		/// </summary>
		public static void MouseDown(Vector2 screenPoint)
		{
			Input.nextMouse = new Vector3(screenPoint.x, screenPoint.y, 0);
			Input.nextMouseDown = true;
		}

		public static void MouseUp(Vector2 screenPoint)
		{
			Input.nextMouse = new Vector3(screenPoint.x, screenPoint.y, 0);
			Input.nextMouseUp = true;
		}

		internal static IEnumerable<Component> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToList());
		}

		static bool Enabled(Component component)
		{
			return !(component is Behaviour behaviour) || behaviour.enabled;
		}

		internal static void Awake(Component component)
		{
			if (component.awoken)
				return;
			component.awoken = true;
			Call(component, "Awake", null);
		}

		static void Begin(Component component)
		{
			if (component.started || !Enabled(component) || !component.gameObject.activeInHierarchy)
				return;
			component.started = true;
			Call(component, "Start", null);
		}

		/// <summary>
		/// Calls a script's method by name, public or not, with one argument if it takes one. An
		/// exception is logged and the frame goes on, as in Unity.
		/// </summary>
		internal static void Call(Component component, string methodName, object value)
		{
			MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			if (method == null)
				return;
			try
			{
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			KeyValuePair<MonoBehaviour, IEnumerator> entry = new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine);
			coroutines.Add(entry);
			Advance(entry);
		}

		static void Advance(KeyValuePair<MonoBehaviour, IEnumerator> routine)
		{
			bool more = false;
			try
			{
				more = routine.Value.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			if (!more)
				coroutines.Remove(routine);
		}

		/// <summary>
		/// OnTriggerEnter2D goes to both objects when two colliders, one a trigger, start to
		/// overlap.
		/// </summary>
		static void Triggers()
		{
			List<Collider2D> colliders = Live().OfType<Collider2D>().Where(c => c.enabled).ToList();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
						continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					a.gameObject.SendMessage("OnTriggerEnter2D", b);
					b.gameObject.SendMessage("OnTriggerEnter2D", a);
				}
			}
			touching = now;
		}

		static void Remove(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			foreach (Transform child in gameObject.transform.children.ToList())
				Remove(child.gameObject);
			gameObject.transform.parent = null;
			objects.Remove(gameObject);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		F,
		O,
		P,
		Q,
		W
	}

	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// What Engine queued for this frame; there is no touch screen here.
	/// </summary>
	public static class Input
	{
		internal static HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> nextUp = new HashSet<KeyCode>();
		internal static Vector3 nextMouse;
		internal static bool nextMouseDown;
		internal static bool nextMouseUp;
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static bool mouseDown;
		static bool mouseUp;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		internal static void NextFrame()
		{
			down = nextDown;
			up = nextUp;
			mouseDown = nextMouseDown;
			mouseUp = nextMouseUp;
			mousePosition = nextMouse;
			nextDown = new HashSet<KeyCode>();
			nextUp = new HashSet<KeyCode>();
			nextMouseDown = false;
			nextMouseUp = false;
		}

		internal static void Reset()
		{
			NextFrame();
			NextFrame();
		}
	}
}
