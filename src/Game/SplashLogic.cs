/*
 * On start, caps the frame rate at 30 and asks StateManager to load the "Level" scene with fixed
 * arguments.
 */
using UnityEngine;

namespace Game
{
	public class SplashLogic : MonoBehaviour
	{
		private void Start()
		{
			Application.targetFrameRate = 30;
			StateManager.instance.LoadScene("Level", true, null, 2f, 2.5f, true);
		}
	}
}
