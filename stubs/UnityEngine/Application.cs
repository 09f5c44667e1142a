// Stand-in for the Unity engine (UnityEngine.Application, UnityEngine.RuntimePlatform): platform facts the host may set.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		WebGLPlayer = 17
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static bool isEditor { get; set; }

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		// The legacy browser plug-in player, which none of the platforms here is (WebGLPlayer is not it).
		public static bool isWebPlayer
		{
			get { return false; }
		}

		// Where PlayerPrefs.json and the game's save files live; the host sets it.
		public static string persistentDataPath { get; set; }

		public static int targetFrameRate { get; set; } = -1;

		// Set by Quit(); the host stops running frames when it sees it.
		public static bool quitRequested { get; set; }

		public static void Quit()
		{
			quitRequested = true;
			PlayerPrefs.Save();
		}

		internal static void ResetForHost()
		{
			quitRequested = false;
			targetFrameRate = -1;
		}
	}
}
