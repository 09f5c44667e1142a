// Stand-in for the Unity engine (UnityEngine.Collider2D, BoxCollider2D, PolygonCollider2D): 2D shapes for point and
// ray queries only; nothing moves or collides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A 2D shape placed at transform.position and scaled by transform.lossyScale (rotation is ignored). Physics2D
	/// queries see it while it is enabled on an active GameObject.
	/// </summary>
	public class Collider2D : Behaviour
	{
		// Every 2D collider ever made, in creation order; destroyed ones are dropped on query.
		static readonly List<Collider2D> registry = new List<Collider2D>();

		public Collider2D()
		{
			registry.Add(this);
		}

		internal static List<Collider2D> Live()
		{
			registry.RemoveAll(c => c.isDestroyed);
			return registry;
		}

		// Shape corners in world space, in order around the outline; none for a shapeless collider.
		internal virtual void WorldShape(List<Vector2> points)
		{
		}

		// World point of a local shape point: scaled by lossyScale and moved to position.
		internal Vector2 ToWorld(Vector2 local, Vector3 position, Vector3 lossyScale)
		{
			return new Vector2(position.x + local.x * lossyScale.x, position.y + local.y * lossyScale.y);
		}

		// Reused outline buffer for queries (the engine runs on one thread).
		static readonly List<Vector2> scratch = new List<Vector2>();

		internal bool ContainsPoint(Vector2 point)
		{
			scratch.Clear();
			WorldShape(scratch);
			return Geometry2D.PolygonContains(scratch, point);
		}

		// Smallest distance t >= 0 along the (unit) direction at which the ray meets the shape; false when it misses.
		internal bool RayEntry(Vector2 origin, Vector2 direction, out float t)
		{
			scratch.Clear();
			WorldShape(scratch);
			return Geometry2D.RayEntry(scratch, origin, direction, out t);
		}
	}

	/// <summary>
	/// A box of the given size (default 1 x 1) centred on the object.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		[SerializeField]
		Vector2 sizeValue = new Vector2(1f, 1f);

		public Vector2 size
		{
			get { return sizeValue; }
			set { sizeValue = value; }
		}

		internal override void WorldShape(List<Vector2> points)
		{
			Vector3 pos = transform.position;
			Vector3 scale = transform.lossyScale;
			float hx = sizeValue.x / 2f;
			float hy = sizeValue.y / 2f;
			points.Add(ToWorld(new Vector2(-hx, -hy), pos, scale));
			points.Add(ToWorld(new Vector2(hx, -hy), pos, scale));
			points.Add(ToWorld(new Vector2(hx, hy), pos, scale));
			points.Add(ToWorld(new Vector2(-hx, hy), pos, scale));
		}
	}

	/// <summary>
	/// A polygon through `points` (local space, one path). A new one is the 1 x 1 square around its origin.
	/// </summary>
	public class PolygonCollider2D : Collider2D
	{
		[SerializeField]
		Vector2[] pointsValue = new Vector2[]
		{
			new Vector2(-0.5f, -0.5f),
			new Vector2(0.5f, -0.5f),
			new Vector2(0.5f, 0.5f),
			new Vector2(-0.5f, 0.5f)
		};

		/// <summary>
		/// The outline in local space; get and set copy the array.
		/// </summary>
		public Vector2[] points
		{
			get { return pointsValue == null ? new Vector2[0] : (Vector2[])pointsValue.Clone(); }
			set { pointsValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		internal override void WorldShape(List<Vector2> points)
		{
			if (pointsValue == null)
			{
				return;
			}
			Vector3 pos = transform.position;
			Vector3 scale = transform.lossyScale;
			foreach (Vector2 p in pointsValue)
			{
				points.Add(ToWorld(p, pos, scale));
			}
		}
	}

	// Polygon helpers for the 2D queries.
	internal static class Geometry2D
	{
		const float EdgeTolerance = 1e-6f;

		// Inside test by counting edge crossings of a ray to +x; points on an edge count as inside.
		internal static bool PolygonContains(List<Vector2> poly, Vector2 p)
		{
			int n = poly.Count;
			if (n == 0)
			{
				return false;
			}
			if (n == 1)
			{
				return (poly[0] - p).sqrMagnitude <= EdgeTolerance * EdgeTolerance;
			}
			bool inside = false;
			for (int i = 0, j = n - 1; i < n; j = i++)
			{
				Vector2 a = poly[j];
				Vector2 b = poly[i];
				if (OnSegment(a, b, p))
				{
					return true;
				}
				if ((b.y > p.y) != (a.y > p.y))
				{
					float xCross = b.x + (p.y - b.y) * (a.x - b.x) / (a.y - b.y);
					if (p.x < xCross)
					{
						inside = !inside;
					}
				}
			}
			return inside;
		}

		static bool OnSegment(Vector2 a, Vector2 b, Vector2 p)
		{
			Vector2 ab = b - a;
			float len2 = ab.sqrMagnitude;
			float t = len2 == 0f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2);
			Vector2 closest = a + ab * t;
			return (p - closest).sqrMagnitude <= EdgeTolerance * EdgeTolerance;
		}

		static float Cross(Vector2 a, Vector2 b)
		{
			return a.x * b.y - a.y * b.x;
		}

		internal static bool RayEntry(List<Vector2> poly, Vector2 origin, Vector2 dir, out float t)
		{
			t = 0f;
			if (poly.Count == 0)
			{
				return false;
			}
			if (PolygonContains(poly, origin))
			{
				return true;
			}
			bool found = false;
			float best = float.PositiveInfinity;
			int n = poly.Count;
			for (int i = 0, j = n - 1; i < n; j = i++)
			{
				Vector2 a = poly[j];
				Vector2 e = poly[i] - a;
				float denom = Cross(dir, e);
				if (Math.Abs(denom) < 1e-12f)
				{
					continue;
				}
				Vector2 ao = a - origin;
				float along = Cross(ao, e) / denom;
				float s = Cross(ao, dir) / denom;
				if (along >= 0f && s >= 0f && s <= 1f && along < best)
				{
					best = along;
					found = true;
				}
			}
			if (found)
			{
				t = best;
			}
			return found;
		}
	}
}
