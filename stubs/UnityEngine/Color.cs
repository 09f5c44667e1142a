// Stand-in for the Unity engine (UnityEngine.Color): an RGBA colour of floats, plain data.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		// Colours closer than this (squared distance over r, g, b, a) compare equal with ==.
		const float EqualitySqrTolerance = 1e-10f;

		public float r;
		public float g;
		public float b;
		public float a;

		/// <summary>
		/// Alpha is 1.
		/// </summary>
		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f, 1f); }
		}

		public static Color green
		{
			get { return new Color(0f, 1f, 0f, 1f); }
		}

		/// <summary>
		/// t is clamped to [0, 1]; all four channels are interpolated.
		/// </summary>
		public static Color Lerp(Color from, Color to, float t)
		{
			return LerpUnclamped(from, to, Mathf.Clamp01(t));
		}

		public static Color LerpUnclamped(Color from, Color to, float t)
		{
			return new Color(
				from.r + (to.r - from.r) * t,
				from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t,
				from.a + (to.a - from.a) * t);
		}

		/// <summary>
		/// Approximate: true when all four channels are within a tiny distance.
		/// </summary>
		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r;
			float dg = x.g - y.g;
			float db = x.b - y.b;
			float da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < EqualitySqrTolerance;
		}

		public static bool operator !=(Color x, Color y)
		{
			return !(x == y);
		}

		public bool Equals(Color other)
		{
			return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
		}

		public override bool Equals(object other)
		{
			return other is Color c && Equals(c);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(r, g, b, a);
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
		}
	}
}
