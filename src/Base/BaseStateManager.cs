using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Base
{
	/// <summary>
	/// Game state singleton: pause and scene loading.
	/// </summary>
	public class BaseStateManager<T> : BaseSingleton<T> where T : BaseStateManager<T>
	{
		public bool paused { get; private set; }

		float timeScaleBeforePause = 1f;

		/// <summary>
		/// Pausing stops scaled time; unpausing gives back the time scale from before the pause (1
		/// if that was already 0). Unscaled time keeps running either way.
		/// </summary>
		public void Pause(bool pause)
		{
			if(pause && !paused)
			{
				timeScaleBeforePause = Time.timeScale;
				Time.timeScale = 0f;
			}
			else if(!pause && paused)
			{
				Time.timeScale = timeScaleBeforePause > 0 ? timeScaleBeforePause : 1f;
			}

			paused = pause;
		}

		/// <summary>
		/// Loads sceneName through SceneManager. With wait false it loads at once. Otherwise the
		/// current scene stays for delay seconds, then transition (when given) is brought in with
		/// TransitionIn and stays transitionTime seconds, and then the scene loads. The waits run
		/// in real time when realTime is true, else in game time.
		/// </summary>
		public void LoadScene(string sceneName, bool wait, GameObject transition, float delay, float transitionTime, bool realTime)
		{
			if(wait)
				StartCoroutine(LoadSceneAfter(sceneName, transition, delay, transitionTime, realTime));
			else
				SceneManager.LoadScene(sceneName);
		}

		IEnumerator LoadSceneAfter(string sceneName, GameObject transition, float delay, float transitionTime, bool realTime)
		{
			yield return BaseQuick.WaitTime(delay, !realTime);

			if(transition != null)
				transition.TransitionIn();

			yield return BaseQuick.WaitTime(transitionTime, !realTime);

			SceneManager.LoadScene(sceneName);
		}
	}
}
