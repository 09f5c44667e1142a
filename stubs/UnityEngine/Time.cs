// Stand-in for the Unity engine (UnityEngine.Time): a simulated clock advanced by EngineHost.Frame.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		// Kept in double so that long runs do not drift; the public members are floats as in Unity.
		internal static double timeExact;
		internal static double unscaledTimeExact;
		static double delta;
		static double unscaledDelta;
		static int frames;

		public static float deltaTime
		{
			get { return (float)delta; }
		}

		public static float unscaledDeltaTime
		{
			get { return (float)unscaledDelta; }
		}

		public static float time
		{
			get { return (float)timeExact; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		internal static void BeginFrame(double unscaled)
		{
			frames++;
			unscaledDelta = unscaled;
			delta = unscaled * scale;
			timeExact += delta;
			unscaledTimeExact += unscaled;
		}

		internal static void ResetClock()
		{
			scale = 1f;
			timeExact = 0;
			unscaledTimeExact = 0;
			delta = 0;
			unscaledDelta = 0;
			frames = 0;
		}
	}
}
