/*
 * Runs a computer opponent on the shared tile grid that, once the level has started, makes one
 * building decision every two seconds. Each tick rescans the grid for open water, nutrient and
 * seeder sites and picks candidate protectors from the protectors array. It then walks a fixed
 * priority list and performs only the first action that applies: start a protector at the next
 * dark barracks, finish an unbuilt one, expand one, claim seeds, water or nutrients, or expand one
 * into barracks. When the goal tile cannot be used, the LookFor methods and BuildProtector build
 * roots on the nearest empty connected tile. Init resets the decision state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AI : Base.BaseMonoBehaviour
{
    /// <summary>
    /// Seconds gathered toward the next tick; the part above cycle is kept after a tick, so ticks
    /// do not drift.
    /// </summary>
    private float time;
    /// <summary>
    /// Number of filled slots in protectors, and also the index of the dark barracks the next
    /// protector is created from.
    /// </summary>
    private int protectorsSpawned;
    /// <summary>
    /// Extra attack expansions a protector may have over its plain expansions and still be chosen
    /// for barracks; raised by one on every tick where no protector qualifies.
    /// </summary>
    private int barrackLimit = 2;
    /// <summary>
    /// Checked before starting, expanding or turning a protector into barracks; BuildProtector
    /// clears it after a successful build.
    /// </summary>
    private bool buildingProtector = false;
    [HideInInspector]
    public List<Game.DarkBarracks> darkBarracksTiles = new List<Game.DarkBarracks>();
    /// <summary>
    /// Seconds between decision ticks.
    /// </summary>
    private float cycle = 2;
    /// <summary>
    /// Fixed capacity of eight; StartNewProtector writes at index protectorsSpawned, so at most
    /// eight protectors can be started.
    /// </summary>
    private Protector[] protectors = new Protector[8];
    /// <summary>
    /// These three lists are rebuilt from the grid on every tick and only describe the current
    /// board.
    /// </summary>
    private List<ArrayPosition> waterTiles = new List<ArrayPosition>();
    private List<ArrayPosition> nutrientTiles = new List<ArrayPosition>();
    private List<ArrayPosition> seedTiles = new List<ArrayPosition>();

    /// <summary>
    /// Restores every piece of decision state to its starting value, including a fresh protectors
    /// array and empty tile lists.
    /// </summary>
    public void Init()
    {
        time = 0;
        protectorsSpawned = 0;
        barrackLimit = 2;
        buildingProtector = false;
        protectors = new Protector[8];
        waterTiles = new List<ArrayPosition>();
        nutrientTiles = new List<ArrayPosition>();
        seedTiles = new List<ArrayPosition>();
        darkBarracksTiles = new List<Game.DarkBarracks>();
    }

    private void Update()
    {
        // The candidates start out null every frame and are only filled in on a tick frame.
        Protector protectorExpand = null;
        Protector protectorToBarrack = null;
        Protector protectorNotBuild = null;

        // A tick needs both a started game and more than cycle seconds gathered; on that frame no
        // delta time is added.
        if (Game.LevelLogic.instance.gameStarted && time > cycle)
        {
            // The lists are cleared first so that sites built or lost since the last tick are
            // dropped.
            waterTiles.Clear();
            nutrientTiles.Clear();
            seedTiles.Clear();

            // The grid is a jagged array, so each row's own length bounds the inner loop.
            for (int i = 0; i < Game.TileLogic.instance.tiles.Length; i++)
            {
                for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length; j++)
                {
                    if (Game.TileLogic.instance.tiles[i][j].type == Game.TileType.WATER_AVAILABLE)
                    {
                        waterTiles.Add(new ArrayPosition(i, j));
                    }
                    else if (Game.TileLogic.instance.tiles[i][j].type == Game.TileType.NUTRIENT_AVAILABLE)
                    {
                        nutrientTiles.Add(new ArrayPosition(i, j));
                    }
                    else if (Game.TileLogic.instance.tiles[i][j].type == Game.TileType.SEEDER_AVAILABLE)
                    {
                        seedTiles.Add(new ArrayPosition(i, j));
                    }
                }
            }

            // Picks the first protector in spawn order whose build has not been finished.
            for (int i = 0; i < protectorsSpawned; i++)
            {
                if (!protectors[i].built)
                {
                    protectorNotBuild = protectors[i];
                    break;
                }
            }

            // Picks the first protector that reports too few offspring or is already in the middle
            // of expanding.
            for (int i = 0; i < protectorsSpawned; i++)
            {
                if (protectors[i].HasLessOffspring() || protectors[i].expanding)
                {
                    protectorExpand = protectors[i];
                    break;
                }
            }

            if (Game.LevelLogic.instance.unlockedStructures.barracks)
            {
                // Searches from the newest protector back, so the most recent one that qualifies
                // wins. Example: expandedTimes 3, expandedAttack 5, limit 2 gives 5 < 5, so it is
                // not chosen.
                for (int i = protectorsSpawned - 1; i >= 0; i--)
                {
                    if (protectors[i].expandedAttack < protectors[i].expandedTimes + barrackLimit)
                    {
                        protectorToBarrack = protectors[i];
                        break;
                    }
                }

                // If nobody qualified, the limit grows; in the example above, the next tick tests
                // 5 < 6 and picks that protector.
                if (protectorToBarrack == null)
                {
                    barrackLimit++;
                }
            }
            
            // Priority chain, where only the first branch that applies runs per tick. The Count
            // check also guarantees that StartNewProtector has a dark barracks entry to read.
            if (darkBarracksTiles.Count > protectorsSpawned && Game.LevelLogic.instance.darkkBarracksSpawned <= Game.LevelLogic.instance.arriveList.Count)
            {
                if (!buildingProtector)
                {
                    StartNewProtector();
                    // StartNewProtector has already incremented the count, so the new protector
                    // sits at index protectorsSpawned - 1.
                    BuildProtector(protectors[protectorsSpawned - 1]);
                }
            }
            else if (protectorNotBuild != null)
            {
                BuildProtector(protectorNotBuild);
            }
            else if (protectorExpand != null)
            {
                if (!buildingProtector)
                {
                    // Expand runs first, and BuildProtector then builds at whatever ActualPosition
                    // the protector reports afterwards.
                    protectorExpand.Expand(false);
                    BuildProtector(protectorExpand);
                }
            }
            else if(seedTiles.Count > 0 && Game.ResourceLogic.instance.availableResources.seeds <= 1)
            {
                LookForSeeds();
            }
            else if ((Game.LevelLogic.instance.constructed.water + Game.ResourceLogic.instance.availableResources.water <= Game.LevelLogic.instance.constructed.nutrients + Game.ResourceLogic.instance.availableResources.nutrients) && waterTiles.Count > 0)
            {
                LookForWater();
            }
            else if (nutrientTiles.Count > 0)
            {
                LookForNutrients();
            }
            else if (seedTiles.Count > 0)
            {
                LookForSeeds();
            }
            else if (protectorToBarrack != null)
            {
                if (!buildingProtector)
                {
                    protectorToBarrack.Expand(true);
                    BuildProtector(protectorToBarrack);
                }
            }
            // Subtracting instead of zeroing keeps the leftover; for example, 2.03 seconds leaves
            // 0.03 toward the next tick.
            time -= cycle;
        }
        else
        {
            // Time stands still until the level has started.
            time += Game.LevelLogic.instance.gameStarted ? Time.deltaTime : 0;
        }
    }

    /// <summary>
    /// Tries to build a water extractor on a reachable open water site; if none is reachable, it
    /// grows roots one tile toward the nearest water site. Returns true only when an extractor was
    /// built, and the roots build is not reflected in the result.
    /// </summary>
    private bool LookForWater()
    {
        ArrayPosition i_j = new ArrayPosition(0,0);
        float distance = 1000.0f;
        bool foundAvailable = false, found = false;
        Game.Tile tile = null;
        
        if(waterTiles.Count > 0)
        {
            for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !found; i++)
            {
                for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !found; j++)
                {
                    tile = Game.TileLogic.instance.tiles[i][j];
                    
                    // A tile must be active, selectable, connected and an open water site. A
                    // failed Build leaves found false, so the scan goes on to the next site.
                    if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.WATER_AVAILABLE)
                    {
                        found = tile.Build(Game.TileType.WATER_EXTRACTOR);
                        foundAvailable = true;
                    }
                }
            }

            // The fallback runs only when no reachable water site was seen at all, not when builds
            // on such sites failed.
            if(!foundAvailable)
            {
                for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !found; i++)
                {
                    for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !found; j++)
                    {
                        tile = Game.TileLogic.instance.tiles[i][j];

                        if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.EMPTY)
                        {
                            for (int k = 0; k < waterTiles.Count; k++)
                            {
                                // Straight-line distance in grid indices. Example: an empty tile
                                // at (3,4) and water at (6,8) give sqrt(9+16)=5. The strict <
                                // keeps the first tile found on ties, and the start value of 1000
                                // lets any real distance win.
                                if (Mathf.Sqrt(Mathf.Pow(i - waterTiles[k].i, 2) + Mathf.Pow(j - waterTiles[k].j, 2)) < distance)
                                {
                                    distance = Mathf.Sqrt(Mathf.Pow(i - waterTiles[k].i, 2) + Mathf.Pow(j - waterTiles[k].j, 2));
                                    i_j.i = i;
                                    i_j.j = j;
                                }
                            }
                        }
                    }
                }
            }

            // If no empty connected tile qualified, i_j is still (0,0), and roots are tried on
            // tiles[0][0].
            if(!found && !foundAvailable)
            {
                Game.TileLogic.instance.tiles[i_j.i][i_j.j].Build(Game.TileType.ROOTS);
            }
        }

        return found;
    }
    
    /// <summary>
    /// Same steps as LookForWater, for nutrient sites and nutrient extractors.
    /// </summary>
    private bool LookForNutrients()
    {
        ArrayPosition i_j = new ArrayPosition(0, 0);
        float distance = 1000.0f;
        bool foundAvailable = false, found = false;
        Game.Tile tile = null;

        if (nutrientTiles.Count > 0)
        {
            for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !found; i++)
            {
                for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !found; j++)
                {
                    tile = Game.TileLogic.instance.tiles[i][j];

                    if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.NUTRIENT_AVAILABLE)
                    {
                        found = tile.Build(Game.TileType.NUTRIENT_EXTRACTOR);
                        foundAvailable = true;
                    }
                }
            }

            if (!foundAvailable)
            {
                for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !found; i++)
                {
                    for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !found; j++)
                    {
                        tile = Game.TileLogic.instance.tiles[i][j];

                        if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.EMPTY)
                        {
                            for (int k = 0; k < nutrientTiles.Count; k++)
                            {
                                if (Mathf.Sqrt(Mathf.Pow(i - nutrientTiles[k].i, 2) + Mathf.Pow(j - nutrientTiles[k].j, 2)) < distance)
                                {
                                    distance = Mathf.Sqrt(Mathf.Pow(i - nutrientTiles[k].i, 2) + Mathf.Pow(j - nutrientTiles[k].j, 2));
                                    i_j.i = i;
                                    i_j.j = j;
                                }
                            }
                        }
                    }
                }
            }

            if (!found && !foundAvailable)
            {
                Game.TileLogic.instance.tiles[i_j.i][i_j.j].Build(Game.TileType.ROOTS);
            }
        }

        return found;
    }
    
    /// <summary>
    /// Same steps as LookForWater, for seeder sites and seeders.
    /// </summary>
    private bool LookForSeeds()
    {
        ArrayPosition i_j = new ArrayPosition(0, 0);
        float distance = 1000.0f;
        bool found = false, foundAvailable = false;
        Game.Tile tile = null;
        
        if (seedTiles.Count > 0)
        {
            for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !found; i++)
            {
                for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !found; j++)
                {
                    tile = Game.TileLogic.instance.tiles[i][j];

                    if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.SEEDER_AVAILABLE)
                    {
                        found = tile.Build(Game.TileType.SEEDER);
                        foundAvailable = true;
                    }
                }
            }

            if (!foundAvailable)
            {
                for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !found; i++)
                {
                    for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !found; j++)
                    {
                        tile = Game.TileLogic.instance.tiles[i][j];

                        if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.EMPTY)
                        {
                            for (int k = 0; k < seedTiles.Count; k++)
                            {
                                if (Mathf.Sqrt(Mathf.Pow(i - seedTiles[k].i, 2) + Mathf.Pow(j - seedTiles[k].j, 2)) < distance)
                                {
                                    distance = Mathf.Sqrt(Mathf.Pow(i - seedTiles[k].i, 2) + Mathf.Pow(j - seedTiles[k].j, 2));
                                    i_j.i = i;
                                    i_j.j = j;
                                }
                            }
                        }
                    }
                }
            }

            if (!found && !foundAvailable)
            {
                Game.TileLogic.instance.tiles[i_j.i][i_j.j].Build(Game.TileType.ROOTS);
            }
        }

        return found;
    }

    /// <summary>
    /// Precondition: darkBarracksTiles must hold an entry at index protectorsSpawned, and fewer
    /// than eight protectors may exist.
    /// </summary>
    private void StartNewProtector()
    {
        protectors[protectorsSpawned] = new Protector(darkBarracksTiles[protectorsSpawned]);
        protectorsSpawned++;
    }

    /// <summary>
    /// Builds the protector's structure on its current position. If that tile cannot be used, roots
    /// are grown on the nearest empty connected tile instead. A failed build on a usable tile does
    /// nothing more, so the protector stays unbuilt and a later tick retries it.
    /// </summary>
    private void BuildProtector(Protector target)
    {
        bool built = false, destinationOk = false;
        ArrayPosition i_j = new ArrayPosition();
        float distance = 1000.0f;
        Game.Tile tile = Game.TileLogic.instance.tiles[target.ActualPosition.i][target.ActualPosition.j];

        if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true))
        {
            destinationOk = true;
            
            // A protector that is expanding for attack becomes barracks; otherwise a protector
            // structure is built.
            if(target.expandingAttack)
            {
                built = Game.TileLogic.instance.tiles[target.ActualPosition.i][target.ActualPosition.j].Build(Game.TileType.BARRACKS);
            }
            else
            {
                built = Game.TileLogic.instance.tiles[target.ActualPosition.i][target.ActualPosition.j].Build(Game.TileType.PROTECTOR);
            }

            // Finish and clearing buildingProtector happen only when Build reports success.
            if (built)
            {
                target.Finish();
                buildingProtector = false;
            }
        }

        // The nearest-tile search runs only when the target tile itself was unusable.
        if (!destinationOk)
        {
            for (int i = 0; i < Game.TileLogic.instance.tiles.Length && !built; i++)
            {
                for (int j = 0; j < Game.TileLogic.instance.tiles[i].Length && !built; j++)
                {
                    tile = Game.TileLogic.instance.tiles[i][j];

                    if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == Game.TileType.EMPTY )
                    {
                        if (Mathf.Sqrt(Mathf.Pow(i - target.ActualPosition.i, 2) + Mathf.Pow(j - target.ActualPosition.j, 2)) < distance)
                        {
                            distance = Mathf.Sqrt(Mathf.Pow(i - target.ActualPosition.i, 2) + Mathf.Pow(j - target.ActualPosition.j, 2));
                            i_j.i = i;
                            i_j.j = j;
                        }
                    }
                }
            }
        }

        // The roots build is the only action taken in the unusable-destination case, and its
        // result is not checked.
        if (!built && !destinationOk)
        {
            Game.TileLogic.instance.tiles[i_j.i][i_j.j].Build(Game.TileType.ROOTS);
        }
    }
}
