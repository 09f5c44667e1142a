/*
 * Saves a running match to three binary files under the persistent data path (level, tiles, units)
 * and keeps player settings as JSON in PlayerPrefs. SaveGame checks the game state, deletes any
 * old files, then writes the level, tile and unit snapshots in that order. Each writer rethrows
 * its errors, so SaveGame reports false when a write fails. The readers return null when a file is
 * missing or cannot be deserialized, and IsLevelSaved counts a save as present only when all three
 * load. The settings reader never returns null: a missing or unreadable entry gives a fresh
 * SettingsData with its defaults.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace Game {
    /// <summary>
    /// Static helpers with no state of their own; every save reads the LevelLogic, TileLogic,
    /// UILogic, ResourceLogic and ColorLogic singletons at the moment it is called.
    /// </summary>
    public class SaveData
    {
        /// <summary>
        /// BinaryFormatter writes only types marked Serializable, so this attribute and the ones
        /// below are required for the .dat files.
        /// </summary>
        [System.Serializable]
        public class UnitData
        {
            /// <summary>
            /// A unit is stored by value: its world position, plus the grid coordinates of the tile
            /// it stands on instead of a tile reference.
            /// </summary>
            public UnitType type;
            public float time;
            /// <summary>
            /// Stored as health divided by maxHealth, so a unit at 30 of 120 health is saved as
            /// 0.25; the default 1.0 means full health.
            /// </summary>
            public float healthPercent = 1.0f;
            public float posX;
            public float posY;
            public int tilePosX;
            public int tilePosY;
        }

        /// <summary>
        /// Used both for full tile snapshots in Tiles.dat and, with only posX and posY filled, for
        /// LevelData.reservedTiles.
        /// </summary>
        [System.Serializable]
        public class TileData
        {
            public TileType type;
            public int posX;
            public int posY;
            public bool firstConstructed;
            /// <summary>
            /// The closest core road tile is kept as its grid coordinates.
            /// </summary>
            public int closestCoreRoadX;
            public int closestCoreRoadY;
            public bool inRoad;
            public bool inCoreRoad;
            public float time;
            /// <summary>
            /// Set only for a tile whose dark barracks expands; every other tile keeps false and 0.
            /// </summary>
            public bool expands;
            public float expandTime;
            public int heavyInterval;
            public float healthPercent = 1.0f;
            /// <summary>
            /// -1 means the tile has no dark barracks; otherwise it holds the id of that barracks'
            /// enemy marker, matching EnemyMarkerData.id.
            /// </summary>
            public int marker = -1;
        }

        [System.Serializable]
        public class EnemyMarkerData
        {
            /// <summary>
            /// Id that TileData.marker refers to, linking a barracks tile to its marker.
            /// </summary>
            public int id;
            public int tilePosX;
            public int tilePosY;
            public int count;
        }

        [System.Serializable]
        public class LevelData
        {
            /// <summary>
            /// Defaults to 1; the loaders in this class return it without checking it.
            /// </summary>
            public int version = 1;
            /// <summary>
            /// These fields take the objects LevelLogic holds at save time, so their types must
            /// also be serializable or the whole Level.dat write throws.
            /// </summary>
            public LevelLogic.ConstructedStructures constructed;
            public LevelLogic.UnlockedStructures unlocked;
            public LevelLogic.EndStats endStats;
            public int darkBarracksSpawned;
            public float gameTime;
            public int tutorialStep;
            public float spawnTime;
            /// <summary>
            /// At save time this is set to LevelLogic's own list, not a copy.
            /// </summary>
            public List<int> arriveOrder = new List<int>();
            public GameMode gameMode;
            /// <summary>
            /// Both resource fields come from ResourceLogic.
            /// </summary>
            public MapResources availableResources;
            public MapResources resourceTime;
            public List<EnemyMarkerData> enemyMarkerData = new List<EnemyMarkerData>();
            public List<TileData> reservedTiles = new List<TileData>();
            /// <summary>
            /// Number returned by ColorLogic.GetColorNumber when saving.
            /// </summary>
            public int color;
            public int maxSeeders;
        }

        /// <summary>
        /// Stored through JsonUtility rather than BinaryFormatter, so only fields JsonUtility can
        /// write are kept.
        /// </summary>
        [System.Serializable]
        public class SettingsData
        {
            /// <summary>
            /// True by default, so a missing or unreadable settings entry reads as a first play.
            /// </summary>
            public bool firstPlay = true;
            public TextLanguage language;
            public bool muteSounds;
            public bool easyCompleted;
            /// <summary>
            /// Each difficulty keeps its own best score, completion flag and two bonus flags.
            /// </summary>
            public int easyBestScore;
            public bool easyBonus1;
            public bool easyBonus2;
            public bool normalCompleted;
            public int normalBestScore;
            public bool normalBonus1;
            public bool normalBonus2; 
            public bool hardCompleted;
            public int hardBestScore;
            public bool hardBonus1;
            public bool hardBonus2;
            /// <summary>
            /// Match counters kept across sessions with the rest of the settings.
            /// </summary>
            public int gamesStarted;
            public int gamesWon;
            public int gamesLost;
        }

        /// <summary>
        /// All four conditions must hold: not the web player, no SeederBlast object in the scene,
        /// the game started, and tiles not being shown.
        /// </summary>
        private static bool CanSave()
        {
            // A null LevelLogic or TileLogic instance throws here; SaveGame's catch turns that
            // into a false result.
            return !Application.isWebPlayer && Object.FindObjectOfType<SeederBlast>() == null && LevelLogic.instance.gameStarted && !TileLogic.instance.showingTiles;
        }
        
        /// <summary>
        /// Fully deserializes all three files just to check them, so the cost grows with the size
        /// of the save.
        /// </summary>
        public static bool IsLevelSaved()
        {
            try
            {
                LevelData levelData = GetLevelData();
                List<TileData> tilesData = GetTilesData();
                List<UnitData> unitsData = GetUnitsData();

                // A partial save, for example Level.dat present but Units.dat missing or
                // unreadable, gives false.
                return levelData != null && tilesData != null && unitsData != null;
            }
            catch (System.Exception e)
            {
                Debug.Log("Error finding save game");
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// The tutorial shows in EASY mode every time, and in other modes until any difficulty has
        /// been completed.
        /// </summary>
        public static bool ShouldShowTutorial()
        {
            try
            {
                // If LevelLogic.instance is null the access throws and the method returns false.
                return LevelLogic.instance.gameMode == GameMode.EASY || !HasGameCompleted();
            }
            catch (System.Exception e)
            {
                Debug.Log("Error Getting Settings");
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// GetSettingsData never returns null, so with no stored settings every flag reads false.
        /// </summary>
        public static bool HasGameCompleted()
        {
            try
            {
                SettingsData settingsData = GetSettingsData();

                return settingsData.easyCompleted || settingsData.normalCompleted || settingsData.hardCompleted;
            }
            catch (System.Exception e)
            {
                Debug.Log("Error Getting Settings");
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Files are written in the order level, tiles, units; if one throws, the files already
        /// written stay and the later ones are missing, which IsLevelSaved then reports as no save.
        /// </summary>
        public static bool SaveGame()
        {
            try
            {
                if(CanSave())
                {
                    // Deleting first keeps a failed save from mixing new files with files from an
                    // older save.
                    ClearSavedGame();
                    SaveLevelData();
                    SaveTilesData();
                    SaveUnitsData();

                    return true;
                }      
            }
            catch (System.Exception e)
            {
                Debug.Log("Error saving Game");
                Debug.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Each file is deleted only if it exists; errors are logged and swallowed, so SaveGame
        /// goes on to write even when a delete fails.
        /// </summary>
        public static void ClearSavedGame()
        {
            try
            {
                if (File.Exists(Path.Combine(Application.persistentDataPath, "Level.dat")))
                {
                    File.Delete(Path.Combine(Application.persistentDataPath, "Level.dat"));
                }

                if (File.Exists(Path.Combine(Application.persistentDataPath, "Tiles.dat")))
                {
                    File.Delete(Path.Combine(Application.persistentDataPath, "Tiles.dat"));
                }

                if (File.Exists(Path.Combine(Application.persistentDataPath, "Units.dat")))
                {
                    File.Delete(Path.Combine(Application.persistentDataPath, "Units.dat"));
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Error clearing save");
                Debug.Log(e.Message);
            }
        }

        /* Units */
        private static void SaveUnitsData()
        {
            try
            {
                // Unity's FindObjectsOfType returns only active objects, and the alive check below
                // drops dead ones.
                Unit[] units = Object.FindObjectsOfType<Unit>();
                List<UnitData> unitsData = new List<UnitData>();

                for (int i = 0; i < units.Length; i++)
                {
                    Unit unit = units[i];

                    if (unit.alive)
                    {
                        // Get unit data
                        UnitData unitData = new UnitData();
                        unitData.type = unit.type;
                        unitData.time = unit.time;
                        // A float ratio, so restoring needs the unit's current maxHealth to
                        // rebuild its absolute health.
                        unitData.healthPercent = unit.health / unit.maxHealth;
                        unitData.posX = unit.transform.position.x;
                        unitData.posY = unit.transform.position.y;
                        // standingTile must be set on every living unit or the whole unit save
                        // throws.
                        unitData.tilePosX = unit.standingTile.posX;
                        unitData.tilePosY = unit.standingTile.posY;

                        unitsData.Add(unitData);
                    }
                }

                // Save to file
                BinaryFormatter bf = new BinaryFormatter();
                // File.Create replaces any existing Units.dat.
                FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "Units.dat"));
                bf.Serialize(file, unitsData);
                file.Close();
            }
            catch (System.Exception e)
            {
                Debug.Log("Error saving UnitsData");
                Debug.Log(e.Message);
                // Rethrowing lets SaveGame's catch return false instead of reporting success.
                throw;
            }
        }

        /// <summary>
        /// Returns null when the file is missing or unreadable; an empty list is a valid result and
        /// means no living units were saved.
        /// </summary>
        public static List<UnitData> GetUnitsData()
        {
            if (File.Exists(Path.Combine(Application.persistentDataPath, "Units.dat")))
            {
                // Load from file
                FileStream file = null;

                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    file = File.Open(Path.Combine(Application.persistentDataPath, "Units.dat"), FileMode.Open);
                    // A file holding another type fails the cast, which the catch turns into null.
                    List<UnitData> unitsData = (List<UnitData>)bf.Deserialize(file);
                    file.Close();

                    return unitsData;
                }
                catch (System.Exception e)
                {
                    Debug.Log("Error loading UnitsData");
                    Debug.Log(e.Message);
                    if (file != null)
                    {
                        file.Close();
                    }

                    // The stream is closed on both paths so the file can later be deleted or
                    // overwritten.
                    return null;
                }                
            }

            return null;
        }

        /* Tiles */
        private static void SaveTilesData()
        {
            try
            {
                // When the tile grid is null, no Tiles.dat is written and nothing throws, so
                // SaveGame still returns true while IsLevelSaved later returns false.
                if(TileLogic.instance.tiles != null)
                {
                    List<TileData> tilesData = new List<TileData>();

                    // The grid is a jagged array: null rows are skipped, but every cell in a
                    // non-null row is read.
                    for (int i = 0; i < TileLogic.instance.tiles.Length; i++)
                    {
                        if(TileLogic.instance.tiles[i] != null)
                        {
                            for (int j = 0; j < TileLogic.instance.tiles[i].Length; j++)
                            {
                                Tile tile = TileLogic.instance.tiles[i][j];

                                // Only tiles whose GameObject is active are saved.
                                if (tile.gameObject.activeSelf)
                                {
                                    TileData tileData = new TileData();

                                    tileData.type = tile.type;
                                    tileData.posX = tile.posX;
                                    tileData.posY = tile.posY;
                                    tileData.inCoreRoad = tile.inCoreRoad;
                                    tileData.inRoad = tile.inRoad;
                                    tileData.firstConstructed = tile.firstConstructed;
                                    // Every active tile must have a closestCoreRoad, or the whole
                                    // tile save throws.
                                    tileData.closestCoreRoadX = tile.closestCoreRoad.posX;
                                    tileData.closestCoreRoadY = tile.closestCoreRoad.posY;
                                    tileData.time = tile.GetTime();
                                    tileData.healthPercent = tile.health / tile.maxHealth;

                                    // Barracks data is stored only for tiles that hold a dark
                                    // barracks; other tiles keep the defaults from TileData.
                                    if (tile.darkBarracks != null)
                                    {
                                        if (tile.darkBarracks.expands)
                                        {
                                            tileData.expands = true;
                                            tileData.expandTime = tile.darkBarracks.expandTime;
                                        }

                                        tileData.heavyInterval = tile.darkBarracks.interval;
                                        // The barracks must have an enemy marker; its id is what
                                        // links the tile to an EnemyMarkerData entry.
                                        tileData.marker = tile.darkBarracks.enemyMarker.id;
                                    }

                                    tilesData.Add(tileData);
                                }                                
                            }
                        }
                    }

                    // Save to file
                    BinaryFormatter bf = new BinaryFormatter();
                    FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "Tiles.dat"));
                    bf.Serialize(file, tilesData);
                    file.Close();
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Error saving TilesData");
                Debug.Log(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Same load pattern as GetUnitsData: null for a missing or unreadable file, otherwise the
        /// saved list.
        /// </summary>
        public static List<TileData> GetTilesData()
        {
            if (File.Exists(Path.Combine(Application.persistentDataPath, "Tiles.dat")))
            {
                // Load from file
                FileStream file = null;

                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    file = File.Open(Path.Combine(Application.persistentDataPath, "Tiles.dat"), FileMode.Open);
                    // The list holds only the tiles that were active when saved.
                    List<TileData> tilesData = (List<TileData>)bf.Deserialize(file);
                    file.Close();

                    return tilesData;
                }
                catch(System.Exception e)
                {
                    Debug.Log("Error loading TilesData");
                    Debug.Log(e.Message);
                    if(file != null)
                    {
                        file.Close();
                    }

                    return null;
                }
            }

            return null;
        }

        /* Level */
        private static void SaveLevelData()
        {
            try
            {
                // Gathers match state from several singletons; any of them being null throws and
                // aborts the save.
                LevelData levelData = new LevelData();

                // Map stats
                levelData.constructed = LevelLogic.instance.constructed;
                levelData.unlocked = LevelLogic.instance.unlockedStructures;
                levelData.endStats = LevelLogic.instance.endStats;

                // Waves
                levelData.darkBarracksSpawned = LevelLogic.instance.darkkBarracksSpawned;
                // The source field name is spelled as LevelLogic declares it.
                levelData.gameTime = LevelLogic.instance.gameTime;
                levelData.maxSeeders = LevelLogic.instance.maxSeeders;

                // Tutorial Step
                levelData.tutorialStep = UILogic.instance.tutorialPanel.step;

                // Spawn Time
                levelData.spawnTime = LevelLogic.instance.spawnTime;

                // Resources
                levelData.gameMode = LevelLogic.instance.gameMode;
                levelData.availableResources = ResourceLogic.instance.availableResources;
                levelData.resourceTime = ResourceLogic.instance.resourceTime;

                // Enemy Markers
                levelData.enemyMarkerData = new List<EnemyMarkerData>();
                // Each marker must have a tile, because only that tile's coordinates are stored.
                foreach(EnemyMarker enemyMarker in UILogic.instance.notificationPanel.enemyMarkers)
                {
                    EnemyMarkerData markerData = new EnemyMarkerData();
                    markerData.id = enemyMarker.id;
                    markerData.tilePosX = enemyMarker.tile.posX;
                    markerData.tilePosY = enemyMarker.tile.posY;
                    markerData.count = enemyMarker.count;
                    levelData.enemyMarkerData.Add(markerData);
                }

                // Reserved Tiles
                levelData.reservedTiles = new List<TileData>();
                // Reserved tiles are stored by coordinates only; their other TileData fields keep
                // the defaults, such as marker -1 and healthPercent 1.0.
                foreach (Tile tile in TileLogic.instance.reservedTile)
                {
                    TileData tileData = new TileData();
                    tileData.posX = tile.posX;
                    tileData.posY = tile.posY;
                    levelData.reservedTiles.Add(tileData);
                }

                // Colors 
                levelData.color = ColorLogic.instance.GetColorNumber();

                // Arrive order
                levelData.arriveOrder = LevelLogic.instance.arriveOrder;

                // Save to file
                BinaryFormatter bf = new BinaryFormatter();
                // File.Create replaces any existing Level.dat.
                FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "Level.dat"));
                bf.Serialize(file, levelData);
                file.Close();
            }
            catch (System.Exception e)
            {
                Debug.Log("Error saving LevelData");
                Debug.Log(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns null for a missing or unreadable file, so callers must check the result before
        /// use.
        /// </summary>
        public static LevelData GetLevelData()
        {
            if (File.Exists(Path.Combine(Application.persistentDataPath, "Level.dat")))
            {
                // Load from file
                FileStream file = null;

                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    file = File.Open(Path.Combine(Application.persistentDataPath, "Level.dat"), FileMode.Open);
                    // A file holding another type fails the cast and is reported as null.
                    LevelData levelData = (LevelData)bf.Deserialize(file);
                    file.Close();

                    return levelData;
                }
                catch (System.Exception e)
                {
                    Debug.Log("Error loading LevelData");
                    Debug.Log(e.Message);
                    if(file != null)
                    {
                        file.Close();
                    }

                    return null;
                }
            }

            return null;
        }

        /* Settings */
        public static void SaveSettingsData(SettingsData settingsData)
        {
            // Errors are logged and not rethrown, so callers cannot tell whether the settings were
            // stored.
            try
            {
                PlayerPrefs.SetString("SettingsData", JsonUtility.ToJson(settingsData));
                // Writes PlayerPrefs to disk right away instead of waiting for the application to
                // quit.
                PlayerPrefs.Save();
            }
            catch(System.Exception e)
            {
                Debug.Log("Error saving SettingsData");
                Debug.Log(e.Message);
            }
        }

        public static SettingsData GetSettingsData()
        {
            // Never returns null: a missing key and unreadable JSON both give a fresh
            // SettingsData.
            if (PlayerPrefs.HasKey("SettingsData"))
            {
                try
                {
                    return JsonUtility.FromJson<SettingsData>(PlayerPrefs.GetString("SettingsData"));
                }
                catch(System.Exception e)
                {
                    Debug.Log("Error loading SettingsData");
                    Debug.Log(e.Message);

                    // Unreadable JSON gives the defaults (firstPlay true, no progress), and the
                    // next SaveSettingsData overwrites the stored entry.
                    return new SettingsData();
                }
            }

            return new SettingsData();
        }
    }
}
