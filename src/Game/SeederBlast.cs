/*
 * Plays out a seeder blast over three seconds of game time. On start it spawns the particle blast,
 * schedules its sound one second later and pauses every dark barracks counter, and it can also
 * centre the camera during the tutorial. From 1.5 to 3 seconds a radius grows outward; when kill
 * is set, living enemy units inside it take 100 damage and damaged friendly non-altar tiles inside
 * it are healed by 100. After 3 seconds the object destroys itself.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class SeederBlast : Base.BaseMonoBehaviour
    {
        private float time;

        public bool kill = true;
        public bool center = true;

        private void Start()
        {
            // Camera framing happens only in the tutorial while the ai component is disabled,
            // zooming out to at least half the maximum zoom before moving to the blast.
            if (center && !LevelLogic.instance.ai.enabled && SaveData.ShouldShowTutorial())
            {
                if (Camera.main.orthographicSize < UILogic.instance.cameraLogic.zoomMax / 2)
                {
                    UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMax / 2, UILogic.instance.config.interactiveSpeedZoom);
                }
                UILogic.instance.cameraLogic.MoveCamera(transform.position, UILogic.instance.config.interactiveSpeed);
            }

            ParticleLogic.instance.GetBlast(transform);

            StartCoroutine("PlaySound");

            DarkBarracks[] darkBarracks = FindObjectsOfType<DarkBarracks>();
            foreach (DarkBarracks darkBarrack in darkBarracks)
            {
                darkBarrack.PauseCounter();
            }
        }

        IEnumerator PlaySound()
        {
            yield return new WaitForSeconds(1);
            UILogic.instance.PlaySound("blast");
        }

        private void Update()
        {
            // Time advances only while the game has started, so a pause freezes the blast partway
            // through.
            time += LevelLogic.instance.gameStarted ? Time.deltaTime : 0;

            if (time > 1.5f)
            {
                if (time <= 3f)
                {
                    if(kill)
                    {
                        for (int i = 0; i < UnitLogic.instance.activeEnemies.Count; i++)
                        {
                            var unit = UnitLogic.instance.activeEnemies[i];

                            // The reach grows linearly: at time 2.25 the fraction is 0.5, so units
                            // nearer than 35 are hit, and by time 3 the reach is 70.
                            if (unit != null && unit.alive && unit.isUnit && Utility.Distance(transform.position, unit.transform.position) / 70f < (time - 1.5f) / 1.5f)
                            {
                                unit.TakeDamage(100, null);
                            }
                        }

                        if (TileLogic.instance.tiles != null)
                        {
                            for (int i = 0; i < TileLogic.instance.tiles.Length; i++)
                            {
                                for (int j = 0; j < TileLogic.instance.tiles[i].Length; j++)
                                {
                                    var tile = TileLogic.instance.tiles[i][j];
                                    if (tile.alive && tile.health < tile.maxHealth && tile.tag == "Friendly" && tile.type != TileType.ALTAR && Utility.Distance(transform.position, tile.transform.position) / 70f < (time - 1.5f) / 1.5f)
                                    {
                                        // Negative damage heals; the health check keeps tiles
                                        // already at full health out, so they get neither healing
                                        // nor particles.
                                        tile.TakeDamage(-100, null);
                                        ParticleLogic.instance.GetTreeBirth(tile.transform, UILogic.instance.config.healthBarColorFriendly, tile.order + 2);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
