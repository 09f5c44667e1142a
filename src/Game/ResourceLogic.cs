/*
 * Holds the player's stocks of seeds, water and nutrients, plus a timer for each, refilling each
 * stock on a configured cycle while the game runs and charging tile costs against it. Init must
 * run first, either restoring both records from saved level data or filling them from the config's
 * starting amounts with zeroed timers. Each frame Update calls Produce, which also pushes the
 * timers to the resource panel. HaveEnoughToBuyTile and BuyTile both go through GetCost, so a tile
 * type with no cost entry can never be bought.
 */
using UnityEngine;

namespace Game
{
    public class ResourceLogic : Base.BaseMonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the latest instance; other scripts reach the stocks through it.
        /// </summary>
        public static ResourceLogic instance = null;

        [HideInInspector]
        public MapResources availableResources = new MapResources();

        [HideInInspector]
        public MapResources resourceTime = new MapResources();

        private void Awake()
        {
            instance = this;
        }

        public void Init(SaveData.LevelData levelData)
        {
            if (levelData != null)
            {
                // The saved objects are assigned by reference, so the loaded level data itself
                // becomes the live record that production changes.
                availableResources = levelData.availableResources;
                resourceTime = levelData.resourceTime;
            }
            else
            {
                // A fresh level copies the starting amounts field by field into its own object, so
                // the config's starting values stay untouched as stocks change.
                availableResources.seeds = LevelLogic.instance.config.resources_start.seeds;
                availableResources.water = LevelLogic.instance.config.resources_start.water;
                availableResources.nutrients = LevelLogic.instance.config.resources_start.nutrients;
                resourceTime.seeds = 0;
                resourceTime.nutrients = 0;
                resourceTime.water = 0;
            }
        }

        private void Update()
        {
            if (LevelLogic.instance.gameStarted)
            {
                Produce();
            }
        }

        /* Create new resources every x seconds */
        private void Produce()
        {
            // Seeds
            if (availableResources.seeds < LevelLogic.instance.config.resources_max.seeds)
            {
                // The timer runs faster for each constructed seeder: with two seeders it gains
                // three times the frame time, so a 10 second cycle completes in about 3.3 seconds.
                resourceTime.seeds += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0) * (1 + LevelLogic.instance.constructed.seeders);

                // At most one cycle pays out per frame, and leftover time carries into the next
                // frame.
                if (resourceTime.seeds >= LevelLogic.instance.config.seeder_cycle)
                {
                    // The maximum only gates the timer, so a payout can end above it: with a
                    // maximum of 10, a stock of 9 and 5 per cycle, seeds reach 14.
                    availableResources.seeds += LevelLogic.instance.config.seeder_perCycle;
                    resourceTime.seeds -= LevelLogic.instance.config.seeder_cycle;
                }
            }

            // Water
            if (availableResources.water < LevelLogic.instance.config.resources_max.water)
            {
                // Water uses the same scheme, sped up by constructed water structures.
                resourceTime.water += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0) * (1 + LevelLogic.instance.constructed.water);

                if (resourceTime.water >= LevelLogic.instance.config.waterExtractor_cycle)
                {
                    availableResources.water += LevelLogic.instance.config.waterExtractor_perCycle;
                    resourceTime.water -= LevelLogic.instance.config.waterExtractor_cycle;
                }
            }

            // Nutrients
            if (availableResources.nutrients < LevelLogic.instance.config.resources_max.nutrients)
            {
                resourceTime.nutrients += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0) * (1 + LevelLogic.instance.constructed.nutrients);

                if (resourceTime.nutrients >= LevelLogic.instance.config.nutrientsExtractor_cycle)
                {
                    availableResources.nutrients += LevelLogic.instance.config.nutrientsExtractor_perCycle;
                    resourceTime.nutrients -= LevelLogic.instance.config.nutrientsExtractor_cycle;
                }
            }

            /* Update ui */
            UILogic.instance.resourcePanel.UpdateAvailableResourceLabels(resourceTime.seeds, resourceTime.water, resourceTime.nutrients);
        }

        /* Can buy TileType */
        public bool HaveEnoughToBuyTile(TileType type)
        {
            // Returns false for any type GetCost has no entry for.
            MapResources cost = GetCost(type);

            if (cost != null)
            {
                return availableResources.seeds >= cost.seeds && availableResources.water >= cost.water && availableResources.nutrients >= cost.nutrients;
            }
            else
            {
                return false;
            }
        }

        public MapResources GetCost(TileType type)
        {
            // Types without a branch, such as the altar, fall through and return null.
            MapResources cost = null;

            if (type == TileType.BARRACKS)
            {
                // Returns the config's own cost object rather than a copy, so changing it would
                // change the configured price.
                cost = LevelLogic.instance.config.barracks_cost;
            }
            else if (type == TileType.NUTRIENT_EXTRACTOR)
            {
                cost = LevelLogic.instance.config.nutrientsExtractor_cost;
            }
            else if (type == TileType.PROTECTOR)
            {
                cost = LevelLogic.instance.config.protector_cost;
            }
            else if (type == TileType.SEEDER)
            {
                cost = LevelLogic.instance.config.seeder_cost;
            }
            else if (type == TileType.WATER_EXTRACTOR)
            {
                cost = LevelLogic.instance.config.waterExtractor_cost;
            }
            else if (type == TileType.ROOTS)
            {
                cost = LevelLogic.instance.config.roots_cost;
            }

            return cost;
        }

        public bool BuyTile(TileType type)
        {
            if (HaveEnoughToBuyTile(type))
            {
                MapResources cost = GetCost(type);

                if (cost != null)
                {
                    // All three stocks are deducted only after the affordability check passes, so
                    // a refused purchase leaves every stock unchanged.
                    availableResources.seeds -= cost.seeds;
                    availableResources.water -= cost.water;
                    availableResources.nutrients -= cost.nutrients;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
