/*
 * Controls one level session. Init either restores the level from save data or builds a fresh one,
 * then initializes the color, tile, UI, unit, particle and resource systems in a fixed order.
 * TileReady leads either to the main menu or to FirstZoomIn, which reaches StartGame directly or
 * after a timed camera sequence. While the game runs, Update autosaves, counts down to each dark
 * barracks spawn from the arrival list, and handles keyboard pause, zoom and panning. Pause shows
 * or hides the in-game panels together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Base;
namespace Game {
	public class LevelLogic : BaseSceneLogic {
		/// <summary>
		/// Assigned in Awake, so other components can reach it only after that.
		/// </summary>
		public static LevelLogic instance = null;
		[HideInInspector]
		public bool firstGame = true;
		
		public ConfigLevel config;
		
		[Serializable]
		public class ConstructedStructures {
			public int roots;
			public int protectors;
			public int nutrients;
			public int water;
			public int barracks;
			public int darkBarracks;
			public int seeders;
			/// <summary>
			/// Unlike the other counters, altars starts at 4.
			/// </summary>
			public int altars = 4;
		}
		[Serializable]
		public class UnlockedStructures {
			public bool roots = true;
			public bool nutrientsExtractor;
			public bool waterExtractor;
			public bool barracks;
			public bool seeders;
			public bool protector;
		}
		[HideInInspector]
		public ConstructedStructures constructed;
		[Serializable]
		public class EndStats {
			public int structuresLosts;
		}
		[HideInInspector]
		public EndStats endStats;
		[HideInInspector]
		public UnlockedStructures unlockedStructures;
		
		[HideInInspector]
		public int darkkBarracksSpawned;
		[HideInInspector]
		public bool gameStarted, loaded;
		[HideInInspector]
		public float gameTime, spawnTime;
		[HideInInspector]
		public int maxSeeders;
		/// <summary>
		/// Seconds since the last successful autosave.
		/// </summary>
		private float saveTime;
		[HideInInspector]
		public AI ai;
		[HideInInspector]
		public GameMode gameMode;
		[HideInInspector]
		public List<int> arriveList;
		[HideInInspector]
		public List<int> arriveOrder;

		[Range(1f,10f)]
		public float timeScale = 1f;
		
		protected override void Awake() {
			base.Awake ();
			instance = this;
			ai = GetComponent<AI>();
		}
		void Start () {
			Init(true);
		}
		/// <summary>
		/// With load true and a saved level, state comes from SaveData; otherwise the counters
		/// reset and a new arriveOrder is built. Both paths call the subsystem Init methods in the
		/// same order.
		/// </summary>
		public void Init(bool load) {
			gameStarted = false;
			saveTime = 0;
			if (load && SaveData.IsLevelSaved()) {
				loaded = true;
				SaveData.LevelData levelData = SaveData.GetLevelData();
				List<SaveData.TileData> tilesData = SaveData.GetTilesData();
				constructed = levelData.constructed;
				unlockedStructures = levelData.unlocked;
				endStats = levelData.endStats;
				gameMode = levelData.gameMode;
				maxSeeders = levelData.maxSeeders;
				ai.Init();
				darkkBarracksSpawned = levelData.darkBarracksSpawned;
				gameTime = levelData.gameTime;
				spawnTime = levelData.spawnTime;
				arriveOrder = levelData.arriveOrder;

				ColorLogic.instance.Init(levelData);
				TileLogic.instance.Init(tilesData, levelData);
				UILogic.instance.Init();
				UnitLogic.instance.Init();
				ParticleLogic.instance.Init();
				ResourceLogic.instance.Init(levelData);
				UILogic.instance.tutorialPanel.step = levelData.tutorialStep;

			} else {
				loaded = false;

				constructed = new ConstructedStructures();
				unlockedStructures = new UnlockedStructures();
				endStats = new EndStats();
				
				darkkBarracksSpawned = 0;
				gameTime = 0;
				spawnTime = 0;
				maxSeeders = 0;
				
				arriveOrder = new List<int>();
				// The fresh path fills arriveOrder with 8 values from a BaseRandomer built with 4.
				BaseRandomer random = new BaseRandomer(4);
				for(int i = 0; i < 8; i++) {
					arriveOrder.Add(random.GetRandomDivision());
				}

				ColorLogic.instance.Init(null);
				TileLogic.instance.Init(null, null);
				UILogic.instance.Init();
				UnitLogic.instance.Init();
				ParticleLogic.instance.Init();
				ResourceLogic.instance.Init(null);
				UILogic.instance.tutorialPanel.step = 0;
			}

			// gameMode is not reset on the fresh path, so it keeps its previous value. Any mode
			// other than EASY or NORMAL uses the hard list.
			if(gameMode == GameMode.EASY) {
				arriveList = config.enemy_arrivesEasy;
			}else if(gameMode == GameMode.NORMAL) {
				arriveList = config.enemy_arrivesNormal;
			}else {
				arriveList = config.enemy_arrivesHard;
			}
			ai.Init();
		}

		/// <summary>
		/// On the first game, loaded units are placed and the main menu is shown; on later games
		/// the zoom-in starts directly.
		/// </summary>
		public void TileReady() {
			ParticleLogic.instance.InitStars();
			if(firstGame) {
				if(loaded) {
					UnitLogic.instance.PlaceLoadedUnits(SaveData.GetUnitsData());
				}
				UILogic.instance.mainMenuPanel.Show(true);
			} else {
				FirstZoomIn();
			}
		}

		public void FirstZoomIn() {
			UILogic.instance.mainMenuPanel.Show(false);
			
			// The list is chosen again here so that a gameMode changed after Init is used for this
			// run.
			if(gameMode == GameMode.EASY) {
				arriveList = config.enemy_arrivesEasy;
			}else if(gameMode == GameMode.NORMAL) {
				arriveList = config.enemy_arrivesNormal;
			}else {
				arriveList = config.enemy_arrivesHard;
			}

			UILogic.instance.CenterCamera(false);
			// When the AI is enabled, the center tile is transformed and the game starts at once.
			// Otherwise the animated WaitZoom sequence runs.
			if(ai.enabled) {
				TileLogic.instance.centerTile.TransformTileTo(TileType.SAGE, false);
				StartGame();
			} else {
				// The coroutine is started by name, so renaming WaitZoom would break this call.
				StartCoroutine("WaitZoom");
			}
		}
		/// <summary>
		/// Waits 0.5 s, zooms over 1.5 s, transforms the center tile after 1 s, plays the build
		/// sound after 0.5 s, and starts the game 2 s later.
		/// </summary>
		private IEnumerator WaitZoom() {
			yield return new WaitForSeconds(0.5f);
			UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMin, 1.5f);
			yield return new WaitForSeconds(1f);
			
			TileLogic.instance.centerTile.TransformTileTo(TileType.SAGE, false);
			yield return new WaitForSeconds(0.5f);

			UILogic.instance.PlaySound("build");
			yield return new WaitForSeconds(2f);

			StartGame();
		}

		public void StartGame() {
			// The flag is set before saving, so the save records a started game.
			gameStarted = true;

			SaveData.SaveGame();

			UILogic.instance.tutorialPanel.Show(true);
		}
		
		void Update () {
			if(!StateManager.instance.paused && gameStarted) {
				// The inspector timeScale is reapplied every unpaused frame.
				Time.timeScale = timeScale;
				
				gameTime += gameStarted ? Time.deltaTime : 0;
				saveTime += gameStarted ? Time.deltaTime : 0;
				// saveTime resets only when SaveGame reports success, so a failed save is retried
				// on the next frame.
				if(saveTime > 30f && SaveData.SaveGame()) {
					saveTime = 0;
				}

				// Barracks, dark barracks and altars are not counted; spawning starts only after
				// more than 4 of these structures exist.
				int totalStructures = constructed.water + constructed.nutrients+
					constructed.roots + constructed.seeders + constructed.protectors;
				if(totalStructures > 4 && darkkBarracksSpawned < arriveList.Count) {
					spawnTime += gameStarted ? Time.deltaTime : 0;
					int totalReq = 0;
					int totalReqPast = 0;
					// totalReq sums arriveList through the current index, and totalReqPast sums
					// the entries before it. With [60, 40, 30] and 1 spawned, totalReq is 100 and
					// totalReqPast is 60.
					for(int i = 0; i <= darkkBarracksSpawned && i < arriveList.Count; i++) {
						totalReq += arriveList[i];
						if(i < darkkBarracksSpawned) {
							totalReqPast += arriveList[i];
						}
					}
					
					// spawnTime is compared with the cumulative seconds. In that example,
					// spawnTime 80 shows progress (80-60)/(100-60) = 0.5, and above 100 the next
					// barracks spawns.
					if(spawnTime > totalReq) {
						SpawnDarkBarracks();
						UILogic.instance.PlaySound("spawnBarracks");
					} else {
						UILogic.instance.spawnPanel.hidden = false;
						UILogic.instance.spawnPanel.Show(true);
						UILogic.instance.spawnPanel.UpdateSpawnTime((spawnTime - totalReqPast)/(totalReq - totalReqPast));
					}
				} else {
					// Once the structure count is too low or the list is used up, the spawn panel
					// stays hidden.
					UILogic.instance.spawnPanel.hidden = true;
					UILogic.instance.spawnPanel.Show(false);
				}
			}

			// CHANGE LANGUAGE
			if(Application.isEditor && Input.GetKeyDown(KeyCode.L)) {
				// Editor-only cycle EN, ES, CH, JA, RU, back to EN. The choice is saved to
				// settings and the menu text is reloaded.
				if(TextLogic.instance.currentLanguage == TextLanguage.EN) {
					TextLogic.instance.ChangeLanguage(TextLanguage.ES);
				}else if(TextLogic.instance.currentLanguage == TextLanguage.ES) {
					TextLogic.instance.ChangeLanguage(TextLanguage.CH);
				}else if(TextLogic.instance.currentLanguage == TextLanguage.CH) {
					TextLogic.instance.ChangeLanguage(TextLanguage.JA);
				}else if(TextLogic.instance.currentLanguage == TextLanguage.JA) {
					TextLogic.instance.ChangeLanguage(TextLanguage.RU);
				}else if(TextLogic.instance.currentLanguage == TextLanguage.RU) {
					TextLogic.instance.ChangeLanguage(TextLanguage.EN);
				}
				
				SaveData.SettingsData settingsData = SaveData.GetSettingsData();
				settingsData.language = TextLogic.instance.currentLanguage;
				SaveData.SaveSettingsData(settingsData);
				
				UILogic.instance.mainMenuPanel.LoadData();
			}
			if(gameStarted) {
				// PAUSE
				if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) {
					// Resuming requires the pause panel to be open and the game paused; pausing
					// requires the pause button to be visible and the game running.
					if(UILogic.instance.pausePanel.gameObject.activeSelf && StateManager.instance.paused) {
						Pause(false, false);
					}else if(UILogic.instance.pauseButton.activeSelf && !StateManager.instance.paused) {
						Pause(true, true);
					}
				}
				// Debug win/lose keys, zoom and panning all work only while the camera allows
				// dragging.
				if(UILogic.instance.cameraLogic.canDrag) {
					// DEBUG WIN
					if(Application.isEditor) {
						if(Input.GetKeyDown(KeyCode.Alpha1)) {
							UILogic.instance.victoryPanel.Show(true);
						} else if(Input.GetKeyDown(KeyCode.Alpha2)) {
							UILogic.instance.defeatPanel.Show(true);
						}
					}
					// ZOOM
					if(Input.GetKey(KeyCode.Z)) {
						UILogic.instance.cameraLogic.ZoomIn(1, UILogic.instance.config.dragSpeedZoom);
					} else if(Input.GetKey(KeyCode.X)) {
						UILogic.instance.cameraLogic.ZoomOut(1, UILogic.instance.config.dragSpeedZoom);
					}
					// MOVE
					Vector2 move = new Vector2();
					if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
						move.x = -1;
					} else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
						move.x = 1;
					}
					if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
						move.y = -1;
					} else if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
						move.y = 1;
					}
					if(move != Vector2.zero) {
						// The pan offset scales with orthographicSize, so panning is faster when
						// zoomed out. Size 5 with deltaTime 0.02 moves the target 0.2 units per
						// frame.
						UILogic.instance.cameraLogic.MoveCamera((Vector2)Camera.main.transform.position+move*Camera.main.orthographicSize*
							(gameStarted ? Time.deltaTime : 0)*2, UILogic.instance.config.dragSpeed);
					}
				}
			}
		}

		/// <summary>
		/// Creates a dark barracks tile, registers it with the AI and attaches an enemy marker. The
		/// marker index is read before the counter is incremented, so the first barracks gets index
		/// 0.
		/// </summary>
		private void SpawnDarkBarracks() {
			DarkBarracks darkBarracks = TileLogic.instance.GenerateDarkBarracksTile();
			ai.darkBarracksTiles.Add(darkBarracks);

			var enemyMarker = Instantiate(UILogic.instance.notificationPanel.enemyMarkerPrefab).GetComponent<EnemyMarker>();
			UILogic.instance.notificationPanel.AddEnemyMarker(enemyMarker);
			enemyMarker.SetTarget(darkkBarracksSpawned, darkBarracks.parentTile, 1);
			darkBarracks.enemyMarker = enemyMarker;

			darkkBarracksSpawned++;

			// The warning appears only after tutorial step 5.
			if(UILogic.instance.tutorialPanel.step > 5) {
				UILogic.instance.warningPanel.ShowWarning();
			}
			AnalyticsManager.SpawnDarkBarracks();
		}

		/// <summary>
		/// Pausing saves only when the pause panel will be shown. Both branches toggle the same
		/// five panels, so a panel added to one branch needs to be added to the other.
		/// </summary>
		public void Pause(bool pause, bool showPausePanel) {
			if(pause) {
				if(showPausePanel) {
					SaveData.SaveGame();
				}
				UILogic.instance.buildMenu.Hide();

				UILogic.instance.tutorialPanel.Show(false);
				UILogic.instance.notificationPanel.Show(false);
				UILogic.instance.resourcePanel.Show(false);
				UILogic.instance.spawnPanel.Show(false);
				UILogic.instance.warningPanel.Show(false);

				UILogic.instance.pausePanel.Show(showPausePanel);
				UILogic.instance.pauseButton.TransitionOut();
			} else {
				UILogic.instance.tutorialPanel.Show(true);
				UILogic.instance.notificationPanel.Show(true);
				UILogic.instance.resourcePanel.Show(true);
				UILogic.instance.spawnPanel.Show(true);
				UILogic.instance.warningPanel.Show(true);

				UILogic.instance.pausePanel.Show(false);
				UILogic.instance.pauseButton.TransitionIn();
			}
		}

		/// <summary>
		/// Protectors plus barracks minus dark barracks; 3 + 2 - 4 gives 1.
		/// </summary>
		public float GetWinFactor() {
			float protectionLevel = constructed.protectors + constructed.barracks;
			float darkForce = constructed.darkBarracks;
			return protectionLevel-darkForce;
		}
	}
}
