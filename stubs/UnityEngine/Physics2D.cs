/*
 * Stand-in for the Unity engine's 2D physics (not the engine itself): box colliders, point tests
 * and trigger overlaps (sent by Engine.Frame); rotation is not taken into account.
 */
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		internal virtual Bounds box { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>
		/// False while the collider's object is inactive or the collider disabled.
		/// </summary>
		public bool OverlapPoint(Vector2 point)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			Bounds b = box;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			Bounds a = box;
			Bounds b = other.box;
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}
	}

	/// <summary>
	/// A box of size (local units, scaled with the object) around the position plus offset.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		public Vector2 offset { get; set; }

		internal override Bounds box
		{
			get { return new Bounds(transform.TransformPoint(offset), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Engine.Live().OfType<Collider2D>().FirstOrDefault(c => c.OverlapPoint(point));
		}
	}
}
