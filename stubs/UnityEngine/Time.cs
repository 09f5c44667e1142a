// Stand-in for the Unity engine (UnityEngine.Time): a simulated clock advanced by EngineHost.Frame.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		// Kept in double so that long runs do not drift; the public members are floats as in Unity.
		internal static double timeExact;
		internal static double unscaledTimeExact;
		internal static double timeSinceLevelLoadExact;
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

		public static float smoothDeltaTime
		{
			get { return (float)delta; }
		}

		public static float time
		{
			get { return (float)timeExact; }
		}

		public static float unscaledTime
		{
			get { return (float)unscaledTimeExact; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)unscaledTimeExact; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)timeSinceLevelLoadExact; }
		}

		public static float fixedTime
		{
			get { return (float)timeExact; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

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
			timeSinceLevelLoadExact += delta;
		}

		internal static void ResetClock()
		{
			scale = 1f;
			timeExact = 0;
			unscaledTimeExact = 0;
			timeSinceLevelLoadExact = 0;
			delta = 0;
			unscaledDelta = 0;
			frames = 0;
			fixedDeltaTime = 0.02f;
		}
	}
}
