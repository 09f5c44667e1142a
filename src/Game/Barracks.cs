/*
 * Spawns a soldier from its tile each time a configured cycle elapses, but only while the tile is
 * alive, unblocked and the game has started, and it drives the tile's progress bar from the
 * elapsed fraction of that cycle.
 */
using UnityEngine;

namespace Game
{
    public class Barracks : Base.BaseMonoBehaviour
    {
        private Tile parentTile;

        public float time;

        private void Awake()
        {
            parentTile = GetComponent<Tile>();
        }

        private void Update()
        {
            if (!parentTile.blockedBy && parentTile.alive && LevelLogic.instance.gameStarted)
            {
                time += LevelLogic.instance.gameStarted ? Time.deltaTime : 0;
                parentTile.progress = time / LevelLogic.instance.config.barracks_cycle;
                parentTile.UpdateProgressBar();

                // Subtracting the cycle instead of zeroing keeps any overshoot: with a cycle of 10
                // and time at 10.3, the next cycle starts at 0.3.
                if (time >= LevelLogic.instance.config.barracks_cycle)
                {
                    var unit = UnitLogic.instance.GetSoldier(false);
                    unit.transform.position = new Vector3(transform.position.x, transform.position.y - 0.2f, unit.transform.position.z);
                    unit.standingTile = parentTile;

                    /* Cycle again */
                    time -= LevelLogic.instance.config.barracks_cycle;
                }
            }
        }
    }
}
