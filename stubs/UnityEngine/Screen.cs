// Stand-in for the Unity engine (UnityEngine.Screen): the size of the pretend screen.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Width in pixels: 1280.
		/// </summary>
		public static int width { get; } = 1280;

		/// <summary>
		/// Height in pixels: 720.
		/// </summary>
		public static int height { get; } = 720;
	}
}
