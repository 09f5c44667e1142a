using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game{
	/// <summary>
	/// Notification panel logic.
	/// </summary>
	public class NotificationPanelLogic : Base.BaseMonoBehaviour {
		
		public GameObject enemyMarkerPrefab;
		public GameObject alertMarkerPrefab;
		[HideInInspector]
		public List<EnemyMarker> enemyMarkers;
		[HideInInspector]
		public List<AlertMarker> alertMarkers;
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init(){
			enemyMarkers = new List<EnemyMarker>();
			alertMarkers = new List<AlertMarker>();
			// Old marker objects are removed along with the lists, so markers from a previous game
			// do not remain in the panel.
			this.gameObject.RemoveChilds();
		}
		
		/// <summary>
		/// Adds the enemy marker.
		/// </summary>
		/// <param name="em">Em.</param>
		public void AddEnemyMarker(EnemyMarker em){
			em.transform.SetParent(this.transform);
			// The scale is reset to 1 after reparenting, because SetParent keeps the world scale
			// by default and that could distort the marker under this panel.
			em.transform.localScale = new Vector3(1f, 1f, 1f);
			enemyMarkers.Add(em);
		}
		
		/// <summary>
		/// Adds the alert marker.
		/// </summary>
		/// <param name="am">Am.</param>
		public void AddAlertMarker(AlertMarker am){
			am.transform.SetParent(this.transform);
			am.transform.localScale = new Vector3(1f, 1f, 1f);
			alertMarkers.Add(am);
		}

		/// <summary>
		/// Show the specified show.
		/// </summary>
		/// <param name="show">If set to <c>true</c> show.</param>
		public void Show(bool show){
			if (show){
				this.gameObject.SetActive(true);
			}
			else{
				this.gameObject.SetActive(false);
			}
		}
	}
}
