/*
 * Every maxTime seconds of eligible play, places an arrow on each tile of type SEEDER_AVAILABLE.
 * The timer advances only while a game is running in a mode other than hard, seeders are unlocked
 * and the tutorial panel is at step 7. Init hides all arrows and resets the timer, and ResetTime
 * restarts the wait.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game{
	/// <summary>
	/// Seeder reminder logic.
	/// </summary>
	public class SeederReminderLogic : Base.BaseMonoBehaviour {
		
		/// <summary>
		/// Seconds counted toward the next reminder.
		/// </summary>
		private float time = 0;
		private float maxTime = 60f;
		public List <GameObject> arrows;
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init(){
			time = 0;
			foreach (GameObject arrow in arrows){
				arrow.SetActive(false);
			}
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update () {
			if (LevelLogic.instance.gameStarted && LevelLogic.instance.gameMode != GameMode.HARD
			    && LevelLogic.instance.unlockedStructures.seeders && UILogic.instance.tutorialPanel.step == 7){
				time += Time.deltaTime;
				if (time > maxTime){
					// Subtracting keeps the overshoot, e.g. 61.5 s becomes 1.5 s toward the next
					// 60 s interval.
					time -= maxTime;
					// Index of the next arrow to use; arrows are handed out in the order the tile
					// grid is scanned.
					int cont = 0;
					if (TileLogic.instance.tiles != null){
						for (int i = 0; i < TileLogic.instance.tiles.Length; i++){
							if (TileLogic.instance.tiles[i] != null){
								for (int j = 0; j < TileLogic.instance.tiles[i].Length; j++){
									if (TileLogic.instance.tiles[i][j].type == TileType.SEEDER_AVAILABLE){
										// The arrow sorts three orders above its tile so it is
										// drawn on top of it.
										arrows[cont].GetComponentInChildren<SpriteRenderer>().sortingOrder = TileLogic.instance.tiles[i][j].order + 3;
										arrows[cont].transform.position = TileLogic.instance.tiles[i][j].transform.position;
										arrows[cont].ChangeColor2DAlpha(1f, false);
										arrows[cont].TransitionIn();
										arrows[cont].GetComponent<Base.BaseTransition2D>().transitionOutAutoStart = true;
										cont++;
									}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Resets the time.
		/// </summary>
		public void ResetTime(){
			// Restarts the wait, so the next reminder comes a full maxTime later.
			time = 0;
		}
	}
}
