using UnityEngine;
using UnityEngine.UI;

namespace Game{

	/// <summary>
	/// Spawn panel logic.
	/// </summary>
	public class SpawnPanelLogic : Base.BaseMonoBehaviour {

		public Base.BaseFillBar2D spawnTime;
		public Image spawnDarkBarracksIcon;
		public bool hidden = true;

		/// <summary>
		/// Updates the spawn time.
		/// </summary>
		/// <param name="percent">How much percent progress spawn time has.</param>
		public void UpdateSpawnTime(float percent){
			spawnTime.percent = percent;
		}

		/// <summary>
		/// Show the specified show.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public void Show(bool show){
			// The hidden flag overrides a show request and results in a transition out instead.
			if (show && !hidden){
				// TransitionIn runs only when the panel is inactive, so repeated calls do not
				// restart it.
				if (!this.gameObject.activeSelf){
					TransitionIn();
				}
			}
			else{
				TransitionOut();
			}
		}
		
	}
}
