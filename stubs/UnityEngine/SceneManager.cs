// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built in code by builders registered with EngineHost.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// The load happens at the end of the current frame.
		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			string current = EngineHost.CurrentScene;
			return new Scene { name = current };
		}
	}
}
