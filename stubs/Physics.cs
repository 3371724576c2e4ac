// Stand-in for the Unity engine (not the engine): 2D box colliders, overlap queries by layer mask
// and OnTriggerEnter2D when a collider starts to overlap a trigger.
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		internal virtual Vector2 half { get { return Vector2.zero; } }

		/// <summary>
		/// Bounds come from position, offset and size alone; Unity also scales and rotates a
		/// BoxCollider2D with its transform.
		/// </summary>
		internal Vector2 min { get { return (Vector2)transform.position + offset - half; } }
		internal Vector2 max { get { return (Vector2)transform.position + offset + half; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);

		internal override Vector2 half { get { return size * 0.5f; } }
	}

	public static class Physics2D
	{
		static Collider2D[] Live (int layerMask)
		{
			return Engine.all.OfType<Collider2D> ().Where (c => c && c.enabled && c.gameObject.activeInHierarchy
				&& (layerMask & (1 << c.gameObject.layer)) != 0).ToArray ();
		}

		static bool Overlap (Collider2D c, Vector2 a, Vector2 b)
		{
			return c.min.x <= System.Math.Max (a.x, b.x) && c.max.x >= System.Math.Min (a.x, b.x)
				&& c.min.y <= System.Math.Max (a.y, b.y) && c.max.y >= System.Math.Min (a.y, b.y);
		}

		public static Collider2D[] OverlapAreaAll (Vector2 pointA, Vector2 pointB, int layerMask = -1)
		{
			return Live (layerMask).Where (c => Overlap (c, pointA, pointB)).ToArray ();
		}

		public static Collider2D OverlapArea (Vector2 pointA, Vector2 pointB, int layerMask = -1)
		{
			return OverlapAreaAll (pointA, pointB, layerMask).FirstOrDefault ();
		}

		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask = -1)
		{
			return Live (layerMask).FirstOrDefault (c => {
				float dx = point.x - System.Math.Clamp (point.x, c.min.x, c.max.x);
				float dy = point.y - System.Math.Clamp (point.y, c.min.y, c.max.y);
				return dx * dx + dy * dy <= radius * radius;
			});
		}

		internal static void SendTriggers (System.Collections.Generic.HashSet<(Collider2D, Collider2D)> touching)
		{
			var live = Live (-1);
			touching.RemoveWhere (p => !live.Contains (p.Item1) || !live.Contains (p.Item2) || !Overlap (p.Item1, p.Item2.min, p.Item2.max));
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++) {
					Collider2D a = live [i], b = live [j];
					// Any overlapping pair with a trigger gets the message here; Unity also needs
					// a Rigidbody2D on one of the two.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap (a, b.min, b.max) && touching.Add ((a, b))) {
						a.gameObject.SendMessage ("OnTriggerEnter2D", b);
						b.gameObject.SendMessage ("OnTriggerEnter2D", a);
					}
				}
		}
	}
}
