// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built in code by builders registered with EngineHost.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public int buildIndex { get; internal set; }

		public bool IsValid()
		{
			return !string.IsNullOrEmpty(name);
		}
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings
		{
			get { return EngineHost.SceneCount; }
		}

		// The load happens at the end of the current frame.
		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestScene(sceneName);
		}

		// Build index = order of EngineHost.RegisterScene calls.
		public static void LoadScene(int sceneBuildIndex)
		{
			EngineHost.RequestScene(EngineHost.SceneName(sceneBuildIndex));
		}

		public static Scene GetActiveScene()
		{
			string current = EngineHost.CurrentScene;
			return new Scene { name = current, buildIndex = EngineHost.SceneIndex(current) };
		}
	}
}
