/*
 * Level tuning asset created from the Unity Create menu under Config/Level. It groups the numbers
 * a level runs on: map size, start and maximum resources, score values, and life, cycle, cost and
 * range figures for each structure and unit. It also holds ring resource settings and enemy
 * arrival lists for each difficulty. Its fields are plain data with no behaviour, so meanings are
 * set by the code that reads them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigLevel", menuName = "Config/Level", order = 1)]
    public class ConfigLevel : ScriptableObject
    {
        /// <summary>
        /// Header attributes only group fields under titles in the Inspector and have no effect at
        /// runtime.
        /// </summary>
        [Header("Map Generation")]
        public int tilesX;
        public int tilesY;

        [Header("Resources")]
        public MapResources resources_start;
        public MapResources resources_max;
        /// <summary>
        /// One bonus time for each difficulty level.
        /// </summary>
        public int bonus_timeEasy;
        public int bonus_timeNormal;
        public int bonus_timeHard;

        [Header("Score")]
        public int baseScore;
        public int bonusPerSecond;
        public int bonusPerAltar;
        public int penaltyPerStructureLost;

        [Header("Misc")]
        public int barracks_seedersNeeded;
        public int darkbarracks_distanceFromCorner;

        [Header("Structures")]
        public float regeneration_wait;
        public float regeneration_cycle;
        public float regeneration_amount;
        public float decay_cycle;
        public float decay_amount;

        [Header("Sage")]
        public int sage_life;

        [Header("Altar")]
        public int altar_life;
        public int altar_distanceFromCorner;

        [Header("Seeder")]
        public int seeder_life;
        public int seeder_perCycle;
        public int seeder_cycle;
        public MapResources seeder_cost;

        [Header("Water Extractor")]
        public int waterExtractor_life;
        public int waterExtractor_perCycle;
        public int waterExtractor_cycle;
        public MapResources waterExtractor_cost;

        [Header("Mineral Extractor")]
        public int nutrientsExtractor_life;
        public int nutrientsExtractor_perCycle;
        public int nutrientsExtractor_cycle;
        public MapResources nutrientsExtractor_cost;

        [Header("Roots")]
        public int roots_life;
        public MapResources roots_cost;

        [Header("Protector")]
        public int protector_life;
        public int protector_cycle;
        public int protector_damagePerCycle;
        public int protector_range;
        public MapResources protector_cost;
            
        [Header("Barracks")]
        public int barracks_life;
        public int barracks_cycle;
        public MapResources barracks_cost;

        [Header("Dark Barracks")]
        public int darkBarracks_life;
        public int darkBarracks_cycle;
        public int darkBarracks_expands;
        public int darkBarracks_heavyInterval;

        [Header("Units")]
        public int bullet_speed;
        public float unitSearchForTargetTime;

        [Header("Soldier")]
        public int soldier_life;
        public float soldier_speed;
        public int soldier_range;
        public int soldier_damagePerCycle;
        public int soldier_cycle;

        [Header("Dark Soldier")]
        public int darkSoldier_life;
        public float darkSoldier_speed;
        public int darkSoldier_range;
        public int darkSoldier_damagePerCycle;
        public int darkSoldier_cycle;

        [Header("Dark Heavy")]
        public int darkHeavy_life;
        public float darkHeavy_speed;
        /// <summary>
        /// darkHeavy_range is a float, while the other unit ranges are ints.
        /// </summary>
        public float darkHeavy_range;
        public int darkHeavy_damagePerCycle;
        public int darkHeavy_cycle;

        /// <summary>
        /// The initializer gives a newly created asset an empty list rather than null.
        /// </summary>
        public List<ResourceRing> tiles_ringsResources = new List<ResourceRing>();

        /// <summary>
        /// One list of integers for each difficulty; like the ring list, each starts out empty on a
        /// new asset.
        /// </summary>
        [Header("Difficulty")]
        public List<int> enemy_arrivesEasy = new List<int>();
        public List<int> enemy_arrivesNormal = new List<int>();
        public List<int> enemy_arrivesHard = new List<int>();
    }
}
