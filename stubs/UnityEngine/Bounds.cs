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

		/// <summary>
		/// center is read-only in this stub, and size, min and max have no setters either, whereas
		/// in Unity all of them can be set.
		/// </summary>
		public Vector3 center
		{
			get { return centerValue; }
		}

		/// <summary>
		/// Full size: twice the extents.
		/// </summary>
		public Vector3 size
		{
			get { return extentsValue * 2f; }
		}

		public Vector3 min
		{
			get { return centerValue - extentsValue; }
		}

		public Vector3 max
		{
			get { return centerValue + extentsValue; }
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
