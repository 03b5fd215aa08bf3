/*
 * Stand-in for the Unity engine's UI (not the engine itself): images, texts, buttons with their
 * click listeners and a scrollbar, which keep their values and draw nothing.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction listener in listeners.ToArray())
				listener();
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public bool preserveAspect { get; set; }
	}

	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Scrollbar : Behaviour
	{
		public float value { get; set; }
	}
}
