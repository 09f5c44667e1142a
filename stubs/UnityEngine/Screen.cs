// Stand-in for the Unity engine (UnityEngine.Screen): the size of the pretend screen, set by the host.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Width in pixels (default 1280); the host may change it.
		/// </summary>
		public static int width { get; set; } = 1280;

		/// <summary>
		/// Height in pixels (default 720); the host may change it.
		/// </summary>
		public static int height { get; set; } = 720;

		public static float dpi { get; set; } = 96f;

		public static bool fullScreen { get; set; }
	}
}
