/*
 * Builds a random starting layout for the level grid as TileInfo records. Generate starts the
 * GenerateMap coroutine, which fills a fresh grid and places the fixed tiles: the sage at the
 * centre, two nutrient and two water sources around it, and four reserved spots and four altars
 * near the corners. It then runs GenerateResourceTiles to scatter resources ring by ring across
 * four quadrants. If any resource cannot be placed, the whole grid is rebuilt and tried again.
 * When a layout succeeds, the callback receives every tile changed through ChangeTile, in
 * placement order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Base;

namespace Game
{

    public class MapGenerator : Base.BaseMonoBehaviour
    {

        /// <summary>
        /// Plain position-and-type record for one cell of the generated grid.
        /// </summary>
        public class TileInfo
        {
            public int posX;
            public int posY;
            public TileType type;
        }

        /// <summary>
        /// Indexed as [x][y] and rebuilt on every attempt.
        /// </summary>
        private TileInfo[][] tiles;

        /// <summary>
        /// Set by GenerateResourceTiles when a placement fails; GenerateMap retries while it is
        /// true.
        /// </summary>
        private bool failed;

        private TileInfo centerTile;

        private Action<List<TileInfo>> callback;
        [HideInInspector]
        private List<TileInfo> generatedTiles;


        public void Generate (Action<List<TileInfo>> cb)
        {
            this.callback = cb;
            // The coroutine is started by name, so GenerateMap must keep this exact name.
            this.StartCoroutine ("GenerateMap");
        }

        /// <summary>
        /// Returns null for coordinates outside the configured grid or before the grid exists; the
        /// search loops rely on this at the edges.
        /// </summary>
        private TileInfo GetTile (int x, int y)
        {
            if (this.tiles != null) {

                if (x >= 0 && x < LevelLogic.instance.config.tilesX && y >= 0 && y < LevelLogic.instance.config.tilesY) {
                    return this.tiles [x] [y];
                }
            }
            return null;
        }

        /// <summary>
        /// The tile must be non-null, so callers must pass coordinates inside the grid.
        /// </summary>
        private void ChangeTile (TileInfo tile, TileType t)
        {

            tile.type = t;
            this.generatedTiles.Add (tile);

        }

        private IEnumerator GenerateMap ()
        {

            do {


                this.generatedTiles = new List<TileInfo> ();

                var tilesX = LevelLogic.instance.config.tilesX;
                var tilesY = LevelLogic.instance.config.tilesY;

                this.tiles = new TileInfo[tilesX] [];
                for (int i = 0; i < tilesX; i++) {
                    this.tiles [i] = new TileInfo[tilesY];
                    for (int j = 0; j < tilesY; j++) {
                        this.tiles [i] [j] = new TileInfo ();
                        this.tiles [i] [j].posX = i;
                        this.tiles [i] [j].posY = j;
                    }
                }

                this.failed = false;
                this.GenerateFixedTiles ();

                // Waits for the nested coroutine to finish before the loop checks failed.
                yield return this.StartCoroutine ("GenerateResourceTiles");


            } while (this.failed);


            this.callback.Invoke (this.generatedTiles);




        }

        private void GenerateFixedTiles ()
        {

            // Integer division runs before the cast, so this yields the largest even number not
            // above the configured size; for example, 21 gives 20 and the centre tile at 10.
            int tilesX = Mathf.CeilToInt ((float)(LevelLogic.instance.config.tilesX / 2)) * 2;
            int tilesY = Mathf.CeilToInt ((float)(LevelLogic.instance.config.tilesY / 2)) * 2;

            int tc_x = tilesX / 2;
            int tc_y = tilesY / 2;

            this.centerTile = this.GetTile (tc_x, tc_y);
            // The sage is marked directly rather than through ChangeTile, yet later distance
            // checks still see it in the grid.
            this.centerTile.type = TileType.SAGE;

            // These four sources are placed before any random resource, so the first random water
            // and nutrient tiles have a tile of the other kind to be measured against.
            ChangeTile (this.GetTile (tc_x + 2, tc_y), TileType.NUTRIENT_AVAILABLE);
            ChangeTile (this.GetTile (tc_x - 2, tc_y), TileType.NUTRIENT_AVAILABLE);
            ChangeTile (this.GetTile (tc_x, tc_y + 2), TileType.WATER_AVAILABLE);
            ChangeTile (this.GetTile (tc_x, tc_y - 2), TileType.WATER_AVAILABLE);

            // Dark barracks

            int distanceFromCorner = LevelLogic.instance.config.darkbarracks_distanceFromCorner;

            // Reserved spots sit distanceFromCorner in from each corner; for example, a 20-wide
            // grid with distance 3 uses x = 3 and x = 17.
            ChangeTile (this.GetTile (distanceFromCorner, distanceFromCorner), TileType.RESERVED);
            ChangeTile (this.GetTile (distanceFromCorner, tilesY - distanceFromCorner), TileType.RESERVED);
            ChangeTile (this.GetTile (tilesX - distanceFromCorner, distanceFromCorner), TileType.RESERVED);
            ChangeTile (this.GetTile (tilesX - distanceFromCorner, tilesY - distanceFromCorner), TileType.RESERVED);

            distanceFromCorner = LevelLogic.instance.config.altar_distanceFromCorner;

            ChangeTile (this.GetTile (distanceFromCorner, distanceFromCorner), TileType.ALTAR);
            ChangeTile (this.GetTile (distanceFromCorner, tilesY - distanceFromCorner), TileType.ALTAR);
            ChangeTile (this.GetTile (tilesX - distanceFromCorner, distanceFromCorner), TileType.ALTAR);
            ChangeTile (this.GetTile (tilesX - distanceFromCorner, tilesY - distanceFromCorner), TileType.ALTAR);

        }

        private IEnumerator GenerateResourceTiles ()
        {

            // There is one randomer per resource, and each value it returns is used as the
            // quadrant index for the next placement of that resource.
            BaseRandomer seedsRandomer = new BaseRandomer (4);
            BaseRandomer waterRandomer = new BaseRandomer (4);
            BaseRandomer nutrientsRandomer = new BaseRandomer (4);
            TileInfo tile = null;
            int q;




            for (int i = 0; i < LevelLogic.instance.config.tiles_ringsResources.Count; i++) {
                // Counts come from the ring's configured amounts, rounded to whole tiles.
                int waterCount = Mathf.RoundToInt (LevelLogic.instance.config.tiles_ringsResources [i].resources.water);

                int nutrientsCount = Mathf.RoundToInt (LevelLogic.instance.config.tiles_ringsResources [i].resources.nutrients);


                // Water and nutrients alternate one at a time within a ring; each placement needs
                // a tile of the other kind within distance 3, and alternating keeps adding such
                // tiles.
                while (waterCount + nutrientsCount > 0) {

                    if (waterCount > 0) {



                        q = waterRandomer.GetOrderedDivision ();

                        tile = this.FindAdequateTile (TileType.WATER_AVAILABLE, q, i);
                        if (tile != null) {
                            this.ChangeTile (tile, TileType.WATER_AVAILABLE);
                        } else {
                            // One failed placement abandons the whole attempt, and GenerateMap
                            // then rebuilds the grid from scratch.
                            this.failed = true;
                            yield break;
                        }
						waterCount--;

						// The short wait ends this frame, so generation is spread over several
						// frames.
						yield return new WaitForSeconds (0.00001f);


                    }
					if (nutrientsCount > 0) {

						q = nutrientsRandomer.GetOrderedDivision ();
						tile = this.FindAdequateTile (TileType.NUTRIENT_AVAILABLE, q, i);
						if (tile != null) {
							this.ChangeTile (tile, TileType.NUTRIENT_AVAILABLE);
						} else {
							this.failed = true;
							yield break;
						}
						nutrientsCount--;
						yield return new WaitForSeconds (0.00001f);
					}

                }
            }

            // Seeds are placed in a second pass after all water and nutrients, so their nearness
            // test sees every source on the map.
            for (int i = 0; i < LevelLogic.instance.config.tiles_ringsResources.Count; i++) {

                int seedsCount = Mathf.RoundToInt (LevelLogic.instance.config.tiles_ringsResources [i].resources.seeds);
                while (seedsCount > 0) {


                    if (seedsCount > 0) {


                        q = seedsRandomer.GetOrderedDivision ();



                        tile = this.FindAdequateTile (TileType.SEEDER_AVAILABLE, q, i);
                        if (tile != null) {
                            this.ChangeTile (tile, TileType.SEEDER_AVAILABLE);
                        } else {
                            this.failed = true;
                            yield break;
                        }
						seedsCount--;
						yield return new WaitForSeconds (0.00001f);

                    }

                }
            }
        }

        /// <summary>
        /// Picks a random start in quadrant q and ring r, then scans squares of growing radius d,
        /// starting at 0, around it. It returns the first tile that lies inside the same quadrant
        /// and ring and passes IsAdequateTile. Each pass revisits the whole square, and the scan
        /// returns null once d reaches the larger grid dimension.
        /// </summary>
        private TileInfo FindAdequateTile (TileType type, int q, int r)
        {
            TileInfo tile = this.GetRandomTileInQuadrantAndRing (q, r);



            int posX = tile.posX;
            int posY = tile.posY;

            int d = 0;

            do {
                for (int x = -d; x <= d; x++) {
                    for (int y = -d; y <= d; y++) {

                        tile = this.GetTile (posX + x, posY + y);
                        if (IsTileInQuadrantAndRing (tile, q, r) && IsAdequateTile (tile, type)) {
                            return tile;
                        }

                    }
                }
                d++;
            } while (d < LevelLogic.instance.config.tilesX || d < LevelLogic.instance.config.tilesY);



            return null;
        }

        /// <summary>
        /// Only EMPTY tiles qualify. Each type first rejects tiles too close to other features,
        /// measured as Manhattan distance, and then requires a source nearby. Water needs a
        /// nutrient within 3 but none within 2, so exactly at distance 3; nutrients likewise need
        /// water at distance 3. Any other type is rejected.
        /// </summary>
        private bool IsAdequateTile (TileInfo tile, TileType type)
        {
            if (tile != null && tile.type == TileType.EMPTY) {

                float c = 0;
                switch (type) {
                case TileType.SEEDER_AVAILABLE:


                    // A seeder needs no sage or seeder within 5, no water, nutrient or altar
                    // within 2 and no reserved spot within 3, plus at least one water or nutrient
                    // source within 3.
                    if (this.OnDistanceToTile (tile, TileType.SAGE, 5) > 0
                        || this.OnDistanceToTile (tile, TileType.SEEDER_AVAILABLE, 5) > 0
                        || this.OnDistanceToTile (tile, TileType.WATER_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.NUTRIENT_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.ALTAR, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.RESERVED, 3) > 0) {
                        return false;
                    }

                    c = 0;
                    c += this.OnDistanceToTile (tile, TileType.WATER_AVAILABLE, 3);
                    c += this.OnDistanceToTile (tile, TileType.NUTRIENT_AVAILABLE, 3);

                    return c >= 1;

                case TileType.WATER_AVAILABLE:


                    if (this.OnDistanceToTile (tile, TileType.SAGE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.SEEDER_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.WATER_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.NUTRIENT_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.ALTAR, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.RESERVED, 3) > 0) {
                        return false;
                    }
                    c = 0;
                    c += this.OnDistanceToTile (tile, TileType.NUTRIENT_AVAILABLE, 3);
                    return c >= 1;

                case TileType.NUTRIENT_AVAILABLE:


                    if (this.OnDistanceToTile (tile, TileType.SAGE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.SEEDER_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.WATER_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.NUTRIENT_AVAILABLE, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.ALTAR, 2) > 0
                        || this.OnDistanceToTile (tile, TileType.RESERVED, 3) > 0) {
                        return false;
                    }
                    c = 0;
                    c += this.OnDistanceToTile (tile, TileType.WATER_AVAILABLE, 3);
                    return c >= 1;
                }

            }
            return false;
        }

        /// <summary>
        /// Counts tiles of type t within Manhattan distance d of the given tile, excluding the tile
        /// itself and anything off the grid; d = 2 covers 12 neighbours.
        /// </summary>
        private int OnDistanceToTile (TileInfo tile, TileType t, int d)
        {
            int result = 0;
            if (tile != null) {
                for (int x = -d; x <= d; x++) {
                    for (int y = -d; y <= d; y++) {
                        if (Mathf.Abs (x) + Mathf.Abs (y) <= d) {
                            if (x != 0 || y != 0) {
                                TileInfo check = this.GetTile (tile.posX + x, tile.posY + y);
                                if (check != null && check.type == t) {
                                    result++;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        private TileInfo GetRandomTileInQuadrantAndRing (int q, int r)
        {
            TileInfo tile = null;

            // Quadrant signs: q 0 is +x +y, 1 is +x -y, 2 is -x +y, and 3 is -x -y.
            int mX = (q == 0 || q == 1) ? 1 : -1;
            int mY = (q == 0 || q == 2) ? 1 : -1;

            // rD is the inner radius of ring r, the sum of the sizes of the rings inside it.
            int rD = 0;
            for (int i = 0; i < r; i++) {
                rD += LevelLogic.instance.config.tiles_ringsResources [i].size;

            }

            while (tile == null) {
                // A random direction in the positive quadrant is normalised and scaled to the
                // ring's outer radius, so it lands on that outer edge. For example, sizes 3 and 4
                // with r = 1 give s = 7, and p normalised to (0.6, 0.8) gives offsets (4, 6). The
                // draw repeats until the point falls inside the grid.
                var p = new Vector2 (UnityEngine.Random.value, UnityEngine.Random.value);


                int s = LevelLogic.instance.config.tiles_ringsResources [r].size + rD;

                int x = this.centerTile.posX + mX * Mathf.RoundToInt (p.normalized.x * s);
                int y = this.centerTile.posY + mY * Mathf.RoundToInt (p.normalized.y * s);
                tile = this.GetTile (x, y);
            }
            return tile;
        }

        private bool IsTileInQuadrantAndRing (TileInfo tile, int q, int r)
        {
            if (tile != null) {
                int dx = tile.posX - this.centerTile.posX;
                int dy = tile.posY - this.centerTile.posY;

                // The checks use strict comparisons, so tiles on the centre row or column belong
                // to both neighbouring quadrants.
                if (q == 0 || q == 1) {
                    if (dx < 0) {
                        return false;
                    }

                }
                if (q == 2 || q == 3) {
                    if (dx > 0) {
                        return false;
                    }

                }
                if (q == 0 || q == 2) {
                    if (dy < 0) {
                        return false;
                    }

                }
                if (q == 1 || q == 3) {
                    if (dy > 0) {
                        return false;
                    }

                }
                int rD = 0;
                for (int i = 0; i < r; i++) {
                    rD += LevelLogic.instance.config.tiles_ringsResources [i].size;
                }
                var v = new Vector2 (dx, dy);
                // Both ring bounds are inclusive, so a tile exactly on a boundary counts for both
                // rings; for example, with inner radius 3 and size 4, distances from 3 to 7
                // qualify.
                if (v.magnitude >= rD && v.magnitude <= LevelLogic.instance.config.tiles_ringsResources [r].size + rD) {
                    return true;
                }
            }
            return false;
        }
    }

}
