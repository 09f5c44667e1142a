// Stand-in for the Unity engine (UnityEngine.Bounds): an axis-aligned box given by centre and extents.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		[SerializeField]
		Vector3 centerValue;

		[SerializeField]
		Vector3 extentsValue;

		public Bounds(Vector3 center, Vector3 size)
		{
			centerValue = center;
			extentsValue = size * 0.5f;
		}

		public Vector3 center
		{
			get { return centerValue; }
			set { centerValue = value; }
		}

		/// <summary>
		/// Full size: twice the extents.
		/// </summary>
		public Vector3 size
		{
			get { return extentsValue * 2f; }
			set { extentsValue = value * 0.5f; }
		}

		/// <summary>
		/// Half the size.
		/// </summary>
		public Vector3 extents
		{
			get { return extentsValue; }
			set { extentsValue = value; }
		}

		public Vector3 min
		{
			get { return centerValue - extentsValue; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return centerValue + extentsValue; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extentsValue = (max - min) * 0.5f;
			centerValue = min + extentsValue;
		}

		/// <summary>
		/// Inclusive of the faces.
		/// </summary>
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		/// <summary>
		/// True when the boxes overlap or touch.
		/// </summary>
		public bool Intersects(Bounds other)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 olo = other.min;
			Vector3 ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x
				&& lo.y <= ohi.y && hi.y >= olo.y
				&& lo.z <= ohi.z && hi.z >= olo.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds other)
		{
			SetMinMax(Vector3.Min(min, other.min), Vector3.Max(max, other.max));
		}

		public void Expand(float amount)
		{
			float half = amount * 0.5f;
			extentsValue += new Vector3(half, half, half);
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		public static bool operator ==(Bounds a, Bounds b)
		{
			return a.centerValue == b.centerValue && a.extentsValue == b.extentsValue;
		}

		public static bool operator !=(Bounds a, Bounds b)
		{
			return !(a == b);
		}

		public bool Equals(Bounds other)
		{
			return centerValue.Equals(other.centerValue) && extentsValue.Equals(other.extentsValue);
		}

		public override bool Equals(object other)
		{
			return other is Bounds b && Equals(b);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(centerValue, extentsValue);
		}

		public override string ToString()
		{
			return "Center: " + centerValue.ToString() + ", Extents: " + extentsValue.ToString();
		}
	}
}
