/*
 * Builds and owns the grid of tiles, tracks which tiles belong to the road network, and places
 * dark barracks. Init destroys any previous grid and starts GenerateTileMap. That coroutine
 * instantiates the tiles column by column, makes the center tile core road, then restores saved
 * tiles or asks MapGenerator for a layout. Both paths end in HideTilesNotOnRoad, which recomputes
 * connections and terrain, reveals road tiles in rings outward from the center, and on the first
 * pass calls LevelLogic.TileReady. FindPathInRoad stores next-step routes in each tile's
 * nextTileTo map and uses the hidden impossible tile to mark unreachable targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Game.SaveData;
using Game;

namespace Game {

	public class TileLogic : Base.BaseMonoBehaviour {

		/// <summary>
		/// Singleton reference set in Awake.
		/// </summary>
		public static TileLogic instance = null;

		[HideInInspector]
		public Tile centerTile;
		[HideInInspector]
		public Tile tutorialRoot;
		[HideInInspector]
		public Tile tutorialRoot2;
		[HideInInspector]
		public Tile tutorialWater;
		[HideInInspector]
		public Tile tutorialNutrients;

		public GameObject prefabTile;
		public BackPlane backPlane;

		/// <summary>
		/// Inactive tile used only as a sentinel value in nextTileTo, recording that no road route
		/// exists.
		/// </summary>
		[HideInInspector]
		public Tile impossible;
		/// <summary>
		/// In hard mode, GenerateDarkBarracksTile indexes this list by arrive order for the first
		/// four spawns.
		/// </summary>
		public List<Tile> reservedTile;

		/// <summary>
		/// Indexed as tiles[x][y]. Null until GenerateTileMap allocates it.
		/// </summary>
		[HideInInspector]
		public Tile[][] tiles;

		[HideInInspector]
		public bool showingTiles = false;

		/// <summary>
		/// Held only between Init and PlaceLoadedTiles, which clears both fields.
		/// </summary>
		private List<TileData> tilesData;
		private LevelData levelData;

		void Awake () {
			instance = this;

			impossible = Instantiate(prefabTile).GetComponent<Tile>();
			impossible.gameObject.transform.parent = gameObject.transform;
			impossible.gameObject.SetActive(false);

		}

		public void Init(List<TileData> tilesData, LevelData levelData) {
			this.tilesData = tilesData;
			this.levelData = levelData;

			reservedTile = new List<Tile>(4);

			// Stopping coroutines first keeps a generation or reveal pass from an earlier Init
			// from running over the new grid.
			StopAllCoroutines();

			if (tiles != null) {
				for (int i = 0; i < tiles.Length; i++) {
					// The per-column null check covers a grid whose generation was stopped
					// partway.
					for (int j = 0; tiles[i] != null && j < tiles[i].Length; j++) {
						Destroy(tiles[i][j].gameObject);
					}
				}
			}

			tiles = null;

			// Generation runs as a coroutine, so the grid is not complete when Init returns.
			StartCoroutine("GenerateTileMap");
		}

		public Tile GetTile(int x, int y) {
			// Bounds come from config. Coordinates outside the configured grid, or a call before
			// the array exists, return null.
			if (tiles != null && x >= 0 && x < LevelLogic.instance.config.tilesX && y >= 0 && y < LevelLogic.instance.config.tilesY) {
				return tiles[x][y];
			}
			return null;
		}

		IEnumerator GenerateTileMap() {

			int tilesX = LevelLogic.instance.config.tilesX;
			int tilesY = LevelLogic.instance.config.tilesY;

			tiles = new Tile[tilesX][];

			float tileMapOffsetX = UILogic.instance.config.tileSizeX / 2.0f;
			float tileMapOffsetY = tilesY * UILogic.instance.config.tileSizeY / 2.0f;

			for (int i = 0; i < tilesX; i++) {
				tiles[i] = new Tile[tilesY];
				for (int j = 0; j < tilesY; j++) {
					Tile t = Instantiate(prefabTile).GetComponent<Tile>();
					tiles[i][j] = t;

					// Each axis can be shifted by both indices. Example: tileSizeX 1,
					// tileXStartOffset 0.5 and tileXStepOffset 1 put tile (2,3) at x = 0.5 + 1.5 +
					// 2 = 4.0.
					float px = tileMapOffsetX + (UILogic.instance.config.tileXStartOffset * j + i * UILogic.instance.config.tileXStepOffset);
					float py = tileMapOffsetY + (UILogic.instance.config.tileYStartOffset * i + j * UILogic.instance.config.tileYStepOffset);
					// Depth and sorting come from height: pz = floor(py * 10) and order = 10000 -
					// pz, so higher tiles draw behind lower ones. Example: py 2.35 gives pz 23 and
					// order 9977.
					int pz = Mathf.FloorToInt(py * 10);

					t.posX = i;
					t.posY = j;

					t.standingTile = t;

					t.transform.position = new Vector3(px, py, pz);
					t.gameObject.transform.parent = gameObject.transform;
					t.SetOrderInLayer(10000 - pz);
					// Tiles start inactive. HideTilesNotOnRoad later activates only road tiles.
					t.gameObject.SetActive(false);
					
				}
				// Yielding after each column spreads instantiation over frames.
				yield return new WaitForSeconds(0.00001f);
			}

			// The division is integer division, so tx is tilesX / 2 rounded down. Example: 9
			// columns give 4, and 10 give 5.
			int tx = Mathf.CeilToInt((float)(LevelLogic.instance.config.tilesX / 2));
			int ty = Mathf.CeilToInt((float)(LevelLogic.instance.config.tilesY / 2));
			centerTile = GetTile(tx, ty);
			// The center becomes core road and expands its neighborhood before any other tile is
			// placed.
			AddToRoad(centerTile, true);
			AddTutorialMarkers(tx, ty);

			// The back plane is centered on the center tile and scaled to the full grid size.
			backPlane.ChangePos(centerTile.transform.position.x, centerTile.transform.position.y, backPlane.transform.position.z, false);
			backPlane.ChangeScaleXY(tilesX * UILogic.instance.config.tileSizeX, tilesY * UILogic.instance.config.tileSizeY, false);

			if (tilesData != null) {
				PlaceLoadedTiles(tilesData);
			} else {
				// The generator reports through a callback, so placement can happen after this
				// coroutine ends.
				GetComponent<MapGenerator>().Generate((generatedTiles) => {
					PlaceGeneratedTiles(generatedTiles);
				});
			}

		}

		void PlaceGeneratedTiles(List<MapGenerator.TileInfo> generatedTiles) {

			#region build tiles
			foreach (MapGenerator.TileInfo t in generatedTiles) {
				Tile tile = GetTile(t.posX, t.posY);
				// Reserved tiles are only marked and listed. FindPathToRoad and AddToRoad skip
				// them, so roads never run through them.
				if (t.type == TileType.RESERVED) {
					reservedTile.Add(tile);
					tile.type = TileType.RESERVED;
				} else {
					TransformAndMakeRoad(tile, t.type, true);
					// Only the three *_AVAILABLE types get a dust effect in their resource color.
					switch (t.type) {
					case TileType.SEEDER_AVAILABLE:
						ParticleLogic.instance.GetDust(tile.transform, UILogic.instance.config.seederColor, tile.order + 2);
						break;
					case TileType.WATER_AVAILABLE:
						ParticleLogic.instance.GetDust(tile.transform, ColorLogic.instance.configColor.waterExtractorColor, tile.order + 2);
						break;
					case TileType.NUTRIENT_AVAILABLE:
						ParticleLogic.instance.GetDust(tile.transform, ColorLogic.instance.configColor.nutrientsExtractorColor, tile.order + 2);
						break;
					}
				}
			}
			#endregion

			StartCoroutine("HideTilesNotOnRoad", true);
		}

		void PlaceLoadedTiles(List<TileData> loadedTiles) {

			if (loadedTiles != null) {
				EnemyMarker marker;

				// Markers are created before the tiles so that dark barracks tiles below can be
				// relinked to them by id.
				foreach (EnemyMarkerData data in levelData.enemyMarkerData) {
					marker = Instantiate(UILogic.instance.notificationPanel.enemyMarkerPrefab).GetComponent<EnemyMarker>();
					UILogic.instance.notificationPanel.AddEnemyMarker(marker);
					marker.SetTarget(data.id, GetTile(data.tilePosX, data.tilePosY), data.count);
				}

				foreach (TileData t in loadedTiles) {
					Tile tile = GetTile(t.posX, t.posY);

					tile.inRoad = t.inRoad;
					tile.inCoreRoad = t.inCoreRoad;

					tile.TransformTileTo(t.type, true);
					// Saved health is a fraction of max, applied after TransformTileTo has set the
					// type and with it maxHealth.
					tile.health = tile.maxHealth * t.healthPercent;
					tile.firstConstructed = t.firstConstructed;

					// The closest core road is saved as coordinates and resolved back to a tile
					// here.
					tile.closestCoreRoad = GetTile(t.closestCoreRoadX, t.closestCoreRoadY);

					tile.UpdateHealthBar();

					switch (t.type) {
					case TileType.SEEDER:
					case TileType.SEEDER_AVAILABLE:
						ParticleLogic.instance.GetDust(tile.transform, UILogic.instance.config.seederColor, tile.order + 2);
						break;
					case TileType.WATER_EXTRACTOR:
					case TileType.WATER_AVAILABLE:
						ParticleLogic.instance.GetDust(tile.transform, ColorLogic.instance.configColor.waterExtractorColor, tile.order + 2);
						break;
					case TileType.NUTRIENT_EXTRACTOR:
					case TileType.NUTRIENT_AVAILABLE:
						ParticleLogic.instance.GetDust(tile.transform, ColorLogic.instance.configColor.nutrientsExtractorColor, tile.order + 2);
						break;
					case TileType.PROTECTOR:
						tile.protector.time = t.time;
						break;
					case TileType.BARRACKS:
						tile.barracks.time = t.time;
						break;
					case TileType.DARK_BARRACKS:
						tile.darkBarracks.time = t.time;
						tile.darkBarracks.expands = t.expands;
						tile.darkBarracks.expandTime = t.expandTime;
						tile.darkBarracks.interval = t.heavyInterval;
						// If several markers share the saved id, the last match wins.
						foreach (EnemyMarker m in UILogic.instance.notificationPanel.enemyMarkers) {
							if (m.id == t.marker) {
								tile.darkBarracks.enemyMarker = m;
							}
						}
						break;
					}

					tile.UpdateProgressBar();

				}

				// The AI pairs its protectors with the dark barracks in spawn order; destroyed
				// ones are left out.
				foreach (EnemyMarker m in UILogic.instance.notificationPanel.enemyMarkers) {
					if (m.tile.darkBarracks != null) {
						LevelLogic.instance.ai.darkBarracksTiles.Add(m.tile.darkBarracks);
					}
				}

				foreach (TileData t in levelData.reservedTiles) {
					Tile tile = GetTile(t.posX, t.posY);
					reservedTile.Add(tile);
					// Only empty tiles take the RESERVED type. A tile already built on keeps its
					// type but is still listed.
					if (tile.type == TileType.EMPTY) {
						tile.type = TileType.RESERVED;
					}
				}

			}

			tilesData = null;
			levelData = null;

			StartCoroutine("HideTilesNotOnRoad", true);

		}

		IEnumerator HideTilesNotOnRoad(bool firstCall) {
			// showingTiles stays true for the whole reveal, waits included.
			showingTiles = true;
			int distance = 1;


			//Wait for load to finish
			UILogic.instance.loadingPanel.Show(false);
			// Only the first reveal waits for the loading panel to close. Later passes, started
			// after a dark barracks spawn, go on at once.
			if (firstCall) {
				while(UILogic.instance.loadingPanel.gameObject.activeSelf) {
					yield return new WaitForSeconds(0.01f);
				}
			}

			UpdateConnection();

			UpdateTerrainsNow();

			ShowTileIfOnRoad(centerTile);

			// Each pass visits the square ring at the current distance around the center, 0.05 s
			// apart, until the distance exceeds half of both grid sizes. Example: a 9 by 9 grid
			// runs rings 1 through 4.
			do {
				for (int i = -distance; i <= distance; i++) {
					ShowTileIfOnRoad(GetTile(centerTile.posX + i, centerTile.posY + distance));
					ShowTileIfOnRoad(GetTile(centerTile.posX + i, centerTile.posY - distance));
					ShowTileIfOnRoad(GetTile(centerTile.posX + distance, centerTile.posY + i));
					ShowTileIfOnRoad(GetTile(centerTile.posX - distance, centerTile.posY + i));
				}
				distance++;
				yield return new WaitForSeconds(0.05f);
			} while (distance <= LevelLogic.instance.config.tilesX / 2.0f ||
				distance <= LevelLogic.instance.config.tilesY / 2.0f);

			yield return new WaitForSeconds(0.5f);

			// TileReady fires only for the first reveal.
			if (firstCall) {
				LevelLogic.instance.TileReady();
			}
			showingTiles = false;
		}

		void ShowTileIfOnRoad(Tile tile) {
			// Skipping already active tiles makes repeated passes, and corner cells visited twice
			// in one ring, do nothing.
			if (tile != null && tile.inRoad && !tile.gameObject.activeSelf) {
				tile.UpdateColors();
				tile.gameObject.SetActive(true);
				tile.TransformNow(true, true);
			}
		}

		void AddTutorialMarkers(int tx, int ty) {
			// Tutorial tiles sit at fixed offsets from the center: one and two steps lower in y,
			// and one and two steps higher in x.
			tutorialRoot = GetTile(tx, ty - 1);
			tutorialWater = GetTile(tx, ty - 2);

			tutorialRoot2 = GetTile(tx + 1, ty);
			tutorialNutrients = GetTile(tx + 2, ty);
		}

		void TransformAndMakeRoad(Tile tile, TileType t, bool immediate) {
			if (tile != null) {
				tile.TransformTileTo(t, immediate);
				MakeRoad(tile);
			}
		}

		public void UpdateConnection() {
			if (tiles != null) {
				for (int i = 0; i < tiles.Length; i++) {
					for (int j = 0; j < tiles[i].Length; j++) {
						// Flags are cleared first, then flooded from the center.
						tiles[i][j].connectedToSeeder = false;
					}
				}

				FindConnected(centerTile.posX, centerTile.posY, new List<Tile>());
			}
		}

		void FindConnected(int i, int j, List<Tile> visited) {
			Tile tile = GetTile(i, j);
			// Four-way flood fill through Friendly-tagged, non-ALTAR tiles. Each branch gets its
			// own copy of the visited list, and the connectedToSeeder flag stops revisits across
			// branches.
			if (tile != null && !visited.Contains(tile) && !tile.connectedToSeeder && tile.tag == "Friendly" && tile.type != TileType.ALTAR) {
				tile.connectedToSeeder = true;
				FindConnected(i - 1, j, CopyListAndAdd(visited, tile));
				FindConnected(i + 1, j, CopyListAndAdd(visited, tile));
				FindConnected(i, j - 1, CopyListAndAdd(visited, tile));
				FindConnected(i, j + 1, CopyListAndAdd(visited, tile));
			}
		}



		public DarkBarracks GenerateDarkBarracksTile() {
			DarkBarracks enemy;
			Tile random;

			// arriveOrder maps the spawn count to a slot. Slots 0, 1 and 2 pick specific sides or
			// corners, and any other value picks the last one.
			int number = LevelLogic.instance.arriveOrder[LevelLogic.instance.darkkBarracksSpawned];
			// Hard mode puts the first four spawns on reserved tiles, the next four on edge
			// midpoints, and later ones on corners. Other modes use corners for the first four,
			// then edge midpoints.
			if (LevelLogic.instance.gameMode == GameMode.HARD) {
				if (LevelLogic.instance.darkkBarracksSpawned < 4) {
					random = reservedTile[number];
				} else if (LevelLogic.instance.darkkBarracksSpawned < 8) {
					if (number == 0) {
						random = GetTile(0, centerTile.posY);
					} else if (number == 1) {
						random = GetTile(LevelLogic.instance.config.tilesX - 1, centerTile.posY);
					} else if (number == 2) {
						random = GetTile(centerTile.posX, 0);
					} else {
						random = GetTile(centerTile.posX, LevelLogic.instance.config.tilesY - 1);
					}
				} else {
					if (number == 0) {
						random = GetTile(0, 0);
					} else if (number == 1) {
						random = GetTile(0, LevelLogic.instance.config.tilesY - 1);
					} else if (number == 2) {
						random = GetTile(LevelLogic.instance.config.tilesX - 1, 0);
					} else {
						random = GetTile(LevelLogic.instance.config.tilesX - 1, LevelLogic.instance.config.tilesY - 1);
					}
				}
			} else {

				if (LevelLogic.instance.darkkBarracksSpawned < 4) {
					if (number == 0) {
						random = GetTile(0, 0);
					} else if (number == 1) {
						random = GetTile(0, LevelLogic.instance.config.tilesY - 1);
					} else if (number == 2) {
						random = GetTile(LevelLogic.instance.config.tilesX - 1, 0);
					} else {
						random = GetTile(LevelLogic.instance.config.tilesX - 1, LevelLogic.instance.config.tilesY - 1);
					}
				} else {
					if (number == 0) {
						random = GetTile(0, centerTile.posY);
					} else if (number == 1) {
						random = GetTile(LevelLogic.instance.config.tilesX - 1, centerTile.posY);
					} else if (number == 2) {
						random = GetTile(centerTile.posX, 0);
					} else {
						random = GetTile(centerTile.posX, LevelLogic.instance.config.tilesY - 1);
					}
				}
			}

			// The tile is reset to EMPTY and given a road to the center before it becomes dark
			// barracks, so it is linked and can be revealed.
			random.type = TileType.EMPTY;
			MakeRoad(random);
			random.UpdateColors();
			random.gameObject.SetActive(true);

			random.TransformTileTo(TileType.DARK_BARRACKS, false);

			enemy = random.GetComponent<DarkBarracks>();

			StartCoroutine("ShowTrail", enemy.transform);

			// Only EASY mode leaves the barracks non-expanding.
			if (LevelLogic.instance.gameMode != GameMode.EASY) {
				enemy.expands = true;
			}

			// A non-first reveal shows the new road without waiting for loading or calling
			// TileReady.
			StartCoroutine("HideTilesNotOnRoad", false);

			return enemy;
		}

		/// <summary>
		/// Plays three dark trail effects, three seconds apart.
		/// </summary>
		IEnumerator ShowTrail(Transform trans) {
			ParticleLogic.instance.GetDarkTrail(trans);
			yield return new WaitForSeconds(3);
			ParticleLogic.instance.GetDarkTrail(trans);
			yield return new WaitForSeconds(3);
			ParticleLogic.instance.GetDarkTrail(trans);
		}

		/// <summary>
		/// Every road tile gets inRoad. Core tiles also point closestCoreRoad at themselves and
		/// expand only once, guarded by expanded.
		/// </summary>
		void AddToRoad(Tile tile, bool coreRoad) {
			tile.inRoad = true;
			if (coreRoad) {
				tile.inCoreRoad = true;
				tile.closestCoreRoad = tile;
			}

			if (coreRoad && !tile.expanded) {
				tile.expanded = true;

				// Each direction extends 1 to 3 tiles, and altars are raised to at least 2 on each
				// side.
				int left = GetRoadFill();
				int right = GetRoadFill();
				int up = GetRoadFill();
				int down = GetRoadFill();

				if (tile.type == TileType.ALTAR) {
					left = Mathf.Clamp(left, 2, 10);
					right = Mathf.Clamp(right, 2, 10);
					up = Mathf.Clamp(up, 2, 10);
					down = Mathf.Clamp(down, 2, 10);
				}

				// Every non-reserved tile in the rectangle joins as non-core road. It takes this
				// tile as closest core if it had none or this one is nearer. Example: left 1,
				// right 3, up 2, down 1 cover a 5 by 4 block.
				for (int i = -left; i <= right; i++) {
					for (int j = -up; j <= down; j++) {
						Tile t = GetTile(tile.posX + i, tile.posY + j);
						if (t != null && t != tile && t.type != TileType.RESERVED) {
							AddToRoad(t, false);
							if (!t.inCoreRoad) {
								if (t.closestCoreRoad != null) {
									if (Utility.Distance(tile.transform.position, t.transform.position) < Utility.Distance(t.closestCoreRoad.transform.position, t.transform.position)) {
										t.closestCoreRoad = tile;
									}
								} else {
									t.closestCoreRoad = tile;
								}
							}


						}
					}
				}
			}
			

		}

		/// <summary>
		/// Gives 1 with 30%, 2 with 50% and 3 with 20% chance.
		/// </summary>
		int GetRoadFill() {
			float p = Random.value;
			return 1 + (p < 0.3f ? 0 : (p < 0.8f ? 1 : 2));
		}

		void MakeRoad(Tile from) {
			//trace => core => hub
			List<Tile> trace = FindPathToRoad(from, new List<Tile>());

			if (trace != null) {
				for (int i = 0; i < trace.Count; i++) {
					// The path runs from the start tile to the center. Entries keyed by centerTile
					// point one step forward, and entries keyed by from point one step back.
					AddToRoad(trace[i], true);

					//only core of hub
					if (i < trace.Count - 1) {
						trace[i].nextTileTo[centerTile] = trace[i + 1];
					}

					//from to hub
					if (i > 0) {
						trace[i].nextTileTo[from] = trace[i - 1];
					}

				}
			}
		}

		List<Tile> FindPathToRoad(Tile tile, List<Tile> tiles) {
			
			// A reserved tile, a step off the grid, or a revisit ends the branch.
			if (tile == null || tile.type == TileType.RESERVED || tiles.Contains(tile)) {
				return null;
			}

			if (tile == centerTile) {
				tiles.Add(tile);
				return tiles;
			}

			// Greedy search that first steps along the axis with the larger gap to the center,
			// then falls back to the other axis, and never steps away. Example: with cx = 3 and cy
			// = 1, it tries x + 1 first.
			int cx = centerTile.posX - tile.posX;
			int cy = centerTile.posY - tile.posY;

			int cci = centerTile.posX > tile.posX ? 1 : -1;
			int ccj = centerTile.posY > tile.posY ? 1 : -1;

			if (Mathf.Abs(cx) > Mathf.Abs(cy)) {
				List<Tile> path = FindPathToRoad(GetTile(tile.posX + cci, tile.posY), CopyListAndAdd(tiles, tile));
				if (path != null) {
					return path;
				}
				return FindPathToRoad(GetTile(tile.posX, tile.posY + ccj), CopyListAndAdd(tiles, tile));
			} else {
				List<Tile> path = FindPathToRoad(GetTile(tile.posX, tile.posY + ccj), CopyListAndAdd(tiles, tile));
				if (path != null) {
					return path;
				}
				return FindPathToRoad(GetTile(tile.posX + cci, tile.posY), CopyListAndAdd(tiles, tile));
			}
		}

		/// <summary>
		/// Returns from when a next step toward to is known or found, impossible when none exists,
		/// and null for invalid input or a revisit.
		/// </summary>
		public Tile FindPathInRoad(Tile from, Tile to, List<Tile> visited) {

			if (from == null || to == null || !from.inRoad || !to.inRoad || 
				visited.Contains(from) || visited.Contains(to)) {
				return null;
			}

			// Cached answers, impossible included, are reused without searching again.
			if (from.nextTileTo.ContainsKey(to)) {
				return from.nextTileTo[to] == impossible ? impossible : from;
			}

			if (from == to) {
				from.nextTileTo[from] = to;
				return from;
			}

			int cx = to.posX - from.posX;
			int cy = to.posY - from.posY;

			int cci = to.posX > from.posX ? 1 : -1;
			int ccj = to.posY > from.posY ? 1 : -1;

			Tile next = null;

			if (Mathf.Abs(cx) > Mathf.Abs(cy)) {
				next = FindPathInRoad(GetTile(from.posX + cci, from.posY), to, CopyListAndAdd(visited, from));
				// Both null and impossible trigger the fallback axis.
				if (next == null || next == impossible) {
					next = FindPathInRoad(GetTile(from.posX, from.posY + ccj), to, CopyListAndAdd(visited, from));
				}
			} else {
				next = FindPathInRoad(GetTile(from.posX, from.posY + ccj), to, CopyListAndAdd(visited, from));
				if (next == null || next == impossible) {
					next = FindPathInRoad(GetTile(from.posX + cci, from.posY), to, CopyListAndAdd(visited, from));
				}
			}

			if (next != null && next != impossible) {
				from.nextTileTo[to] = next;
				return from;
			} else {
				// Failure is cached, so later queries for the same pair fail at once.
				from.nextTileTo[to] = impossible;
				return impossible;
			}
			
		}

		/// <summary>
		/// A fresh copy keeps sibling branches of the recursive searches from seeing each other's
		/// visits.
		/// </summary>
		List<Tile> CopyListAndAdd(List<Tile> tiles, Tile tile) {
			List<Tile> newList = new List<Tile>();
			for (int i = 0; i < tiles.Count; i++) {
				newList.Add(tiles[i]);
			}
			newList.Add(tile);
			return newList;
		}

		public void UpdateTerrains() {
			// Restarting by name cancels any sweep still running, so only one is active.
			StopCoroutine("UpdateTerrainsCoRoutine");
			StartCoroutine("UpdateTerrainsCoRoutine");
		}

		IEnumerator UpdateTerrainsCoRoutine() {
			if (tiles != null) {
				for (int i = 0; i < tiles.Length; i++) {
					if (tiles[i] != null) {
						for (int j = 0; j < tiles[i].Length; j++) {
							tiles[i][j].terrainLayer.UpdateTerrain();
						}
					}
					// Yields after each column. UpdateTerrainsNow does the same work in a single
					// call.
					yield return new WaitForSeconds(0.001f);
				}
			}
		}

		public void UpdateTerrainsNow() {
			if (tiles != null) {
				for (int i = 0; i < tiles.Length; i++) {
					if (tiles[i] != null) {
						for (int j = 0; j < tiles[i].Length; j++) {
							tiles[i][j].terrainLayer.UpdateTerrain();
						}
					}
				}
			}
		}

		public void InteractiveTiles(bool interactive) {
			if (tiles != null) {
				for (int i = 0; i < tiles.Length; i++) {
					if (tiles[i] != null) {
						for (int j = 0; j < tiles[i].Length; j++) {
							tiles[i][j].interactive = interactive;
						}
					}
				}
            }
			// The back plane's interactivity follows the tiles'.
			backPlane.interactive = interactive;
        }

    }

}
