/*
 * Stand-in for the Unity engine (not the engine itself): objects, components and transforms with
 * the members the game's scripts call. Every GameObject joins the scene kept by Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// The object is gone at the end of the frame, a GameObject with its children.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add(obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		/// <summary>
		/// The first active object of that name, in creation order.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// A UI component gives the object a RectTransform, as in Unity; a component added after
		/// the load gets Awake at once when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			if (typeof(T) == typeof(RectTransform) || typeof(T).Namespace == "UnityEngine.UI")
				UseRectTransform();
			if (transform is T existing)
				return existing;
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (Engine.loaded && activeInHierarchy)
				Engine.Awake(component);
			return component;
		}

		void UseRectTransform()
		{
			if (transform is RectTransform)
				return;
			RectTransform rect = new RectTransform();
			rect.gameObject = this;
			rect.TakePlaceOf(transform);
			components[components.IndexOf(transform)] = rect;
			transform = rect;
		}

		/// <summary>
		/// Components of that type on this object and its active descendants, as Unity's default.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		void Collect(Type type, List<Component> found)
		{
			if (!activeInHierarchy)
				return;
			found.AddRange(components.Where(type.IsInstanceOfType));
			foreach (Transform child in transform.children)
				child.gameObject.Collect(type, found);
		}

		/// <summary>
		/// Calls the named method on every script of this object, as animation events do.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(script, methodName, value);
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The per-frame work of an engine component (an Animator's clips), run where scripts get
		/// Update.
		/// </summary>
		internal virtual void EngineUpdate()
		{
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine up to its first yield now; Engine.Frame resumes it after Update.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		/// <summary>
		/// Setting the parent keeps the world position, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public int childCount { get { return children.Count; } }

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, point) + localPosition;
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			if (parentTransform != null)
				point = parentTransform.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		/// <summary>
		/// A direct child of that name, active or not.
		/// </summary>
		public Transform Find(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetAsFirstSibling()
		{
			if (parentTransform == null)
				return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}

		internal void TakePlaceOf(Transform old)
		{
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			parentTransform = old.parentTransform;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform child in children)
				child.parentTransform = this;
		}
	}

	/// <summary>
	/// Layout values kept with Unity's relations between them; nothing is laid out on a screen.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				Vector2 change = value - offsetMin;
				sizeDelta = sizeDelta - change;
				anchoredPosition = anchoredPosition + Vector2.Scale(change, new Vector2(1 - pivot.x, 1 - pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, new Vector2(1 - pivot.x, 1 - pivot.y)); }
			set
			{
				Vector2 change = value - offsetMax;
				sizeDelta = sizeDelta + change;
				anchoredPosition = anchoredPosition + Vector2.Scale(change, pivot);
			}
		}

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}
}
