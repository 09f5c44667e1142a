/*
 * Runs an enemy barracks tile. While its tile is alive and unblocked and the game has started, it
 * fills a timer and spawns a pooled dark unit under the tile each time the timer passes the
 * configured cycle. When expands is set, it also periodically turns a nearby road tile into
 * another barracks. Each new barracks inherits the same enemyMarker, which is incremented on
 * expansion and decremented in OnDestroy, so the marker's count follows the number of barracks
 * sharing it.
 */
using UnityEngine;

namespace Game
{
    public class DarkBarracks : Base.BaseMonoBehaviour
    {
        [HideInInspector]
        public bool expands = false;
        [HideInInspector]
        public float expandTime = 0.0f;

        [HideInInspector]
        public float time;
        [HideInInspector]
        public int interval = 1;
        public Tile parentTile;

        public EnemyMarker enemyMarker;

        /// <summary>
        /// Seconds left during which the spawn timer is frozen; set by PauseCounter and counted
        /// down in Update.
        /// </summary>
        private float pauseTime;


        void Awake ()
        {
            this.parentTile = this.GetComponent<Tile> ();
            this.pauseTime = 0.0f;

        }

        void Update ()
        {

            if (!this.parentTile.blockedBy && this.parentTile.alive && LevelLogic.instance.gameStarted) {

                // The pause counts down every frame, but spawn time only accumulates once it has
                // run out, so a pause delays spawning without losing earlier progress.
                this.pauseTime -= LevelLogic.instance.gameStarted ? Time.deltaTime : 0;
                if (this.pauseTime <= 0) {
                    this.time += LevelLogic.instance.gameStarted ? Time.deltaTime : 0;
                }
                this.parentTile.progress = this.time / LevelLogic.instance.config.darkBarracks_cycle;

                this.parentTile.UpdateProgressBar();
                if (this.time >= LevelLogic.instance.config.darkBarracks_cycle) {
                    // Example: with heavyInterval 3, cycles 3, 6 and 9 produce a heavy and all
                    // others a soldier.
                    bool heavy = (this.interval % LevelLogic.instance.config.darkBarracks_heavyInterval == 0);
                    if (heavy) {

                        DarkHeavy darkHeavy = UnitLogic.instance.GetDarkHeavy (false);
                        // Units appear 0.2 units below the barracks and keep their own z, so their
                        // draw depth is unchanged.
                        darkHeavy.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.2f, darkHeavy.transform.position.z);
                        darkHeavy.standingTile = this.parentTile;


                    } else {
                        DarkSoldier darkSoldier = UnitLogic.instance.GetDarkSoldier (false);
                        darkSoldier.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.2f, darkSoldier.transform.position.z);
                        darkSoldier.standingTile = this.parentTile;

                    }

                    // Subtracting the cycle rather than zeroing keeps any overshoot, so uneven
                    // frame times do not drift the spawn rate.
                    this.time -= LevelLogic.instance.config.darkBarracks_cycle;
                    this.interval++;
                }

                if (this.expands) {

                    this.expandTime += LevelLogic.instance.gameStarted ? Time.deltaTime : 0;

                    if (this.expandTime >= LevelLogic.instance.config.darkBarracks_expands) {
                        // A tile beside some dark barracks is preferred, so the dark area grows as
                        // a connected patch; only if none exists is any reachable road tile taken.
                        Tile tile = this.GetTileToExpand (true);
                        if (tile == null) {
                            tile = this.GetTileToExpand (false);

                        }
                        if (tile != null) {
                            // A non-empty candidate (ROOTS) is first cleared to EMPTY before being
                            // turned into a barracks.
                            if (tile.type != TileType.EMPTY) {
                                tile.TransformTileTo (TileType.EMPTY, false);
                            }
                            tile.TransformTileTo (TileType.DARK_BARRACKS, false);

                            tile.GetComponent<DarkBarracks> ().enemyMarker = this.enemyMarker;


                            if (this.enemyMarker != null) {
                                this.enemyMarker.AddToMarker ();
                            }

                            // expandTime is reduced only when a tile was found, so with no
                            // candidate the check repeats every frame until one appears.
                            this.expandTime -= LevelLogic.instance.config.darkBarracks_expands;
                            UILogic.instance.PlaySound ("expand");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches squares of radius d = 1, 2, ... around this tile, visiting the whole square
        /// each pass. It returns the first EMPTY or ROOTS tile that lies on a road and, when
        /// mustBeNear, touches a dark barracks. The search ends early once a whole square holds no
        /// tile passing the nearness test, and otherwise stops when d reaches the grid width or
        /// height; null means nothing suitable was found.
        /// </summary>
        private Tile GetTileToExpand (bool mustBeNear)
        {

            Tile check = null;
            bool reachable = true;
            int d = 1;
            do {
                reachable = false;
                for (int x = -d; x <= d; x++) {
                    for (int y = -d; y <= d; y++) {
                        check = TileLogic.instance.GetTile (this.parentTile.posX + x, this.parentTile.posY + y);
                        if (check != null) {

                            if (mustBeNear == false || this.NearOtherDarkBarracks (check)) {
                                reachable = true;
                                if (check.type == TileType.EMPTY || check.type == TileType.ROOTS) {
                                    if (check.inRoad) {
                                        return check;

                                    }
                                }
                            }

                        }

                    }
                }
                d++;
            } while (reachable && d < LevelLogic.instance.config.tilesX && d < LevelLogic.instance.config.tilesY);
            return null;
        }

        /// <summary>
        /// Checks the four edge neighbours only, not diagonals; this barracks's own tile counts
        /// when it is one of them.
        /// </summary>
        private bool NearOtherDarkBarracks (Tile tile)
        {
            if (this.HasDarkBarracks (TileLogic.instance.GetTile (tile.posX - 1, tile.posY))) {
                return true;
            }
            if (this.HasDarkBarracks (TileLogic.instance.GetTile (tile.posX + 1, tile.posY))) {
                return true;
            }
            if (this.HasDarkBarracks (TileLogic.instance.GetTile (tile.posX, tile.posY - 1))) {
                return true;
            }
            if (this.HasDarkBarracks (TileLogic.instance.GetTile (tile.posX, tile.posY + 1))) {
                return true;
            }
            return false;
        }


        private bool HasDarkBarracks (Tile tile)
        {
            return tile != null && tile.type == TileType.DARK_BARRACKS;
        }

        /// <summary>
        /// Freezes spawn progress for five seconds from now; a second call restarts the five
        /// seconds rather than adding to them.
        /// </summary>
        public void PauseCounter ()
        {
            this.pauseTime = 5;
        }

        /// <summary>
        /// Keeps the shared marker's count in step when this barracks is destroyed.
        /// </summary>
        void OnDestroy ()
        {
            if (this.enemyMarker != null) {
                this.enemyMarker.count--;
            }

        }
    }
}
