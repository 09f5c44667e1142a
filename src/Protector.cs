using Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks the road tiles a guardian group takes around one DarkBarracks. positions grows with each
/// expansion, and the current tile is indexed by the expansion counters.
/// </summary>
public class Protector
{
    public int id;
    List<ArrayPosition> positions = new List<ArrayPosition>();
    /// <summary>
    /// Starts at 1 because the first tile is already added in the constructor; ActualPosition
    /// subtracts 1 for that.
    /// </summary>
    public int expandedTimes = 1;
    public int expandedAttack = 0;
    public DarkBarracks darkBarracks;
    private int protectorDistance = 7;
    public bool built;
    public bool expanding;
    public bool expandingAttack = false;

    public Protector(DarkBarracks db)
    {
        // The corner offset is set one tile inside the configured altar distance; the default 7
        // only applies if the config is not read.
        protectorDistance = LevelLogic.instance.config.altar_distanceFromCorner - 1;
        ArrayPosition distPos = null;
        ArrayPosition closerPos = new ArrayPosition();
        Tile tile = null;
        // 100 serves as "no candidate yet". If no selectable connected road exists, closerPos
        // stays at (0,0).
        float dist = 100;
        float newDist = 100;

        this.darkBarracks = db;

        //First calculate the normal distance with is the distance to the closes non protected road
        for (int i = 0; i < TileLogic.instance.tiles.Length && built==false; i++)
        {
            for (int j = 0; j < TileLogic.instance.tiles[i].Length && built == false; j++)
            {
                tile = TileLogic.instance.tiles[i][j];
                if (tile.gameObject.activeSelf && tile.CanSelect() && tile.IsConnected(true) && tile.type == TileType.EMPTY)
                {
                    // Euclidean distance in grid cells; for example, a tile 3 columns and 4 rows
                    // away gives 5.
                    float currentDist = Mathf.Sqrt(Mathf.Pow(i - db.parentTile.posX, 2) + Mathf.Pow(j - db.parentTile.posY, 2));
                    if (currentDist < dist)
                    {
                        dist = currentDist;
                        closerPos.i = i;
                        closerPos.j = j;
                    }
                }
            }
        }

        // Barracks positions are expected at the four corners and the four edge midpoints. Any
        // other tile (hard mode's reserved tiles) leaves distPos null and falls back to the
        // nearest open road.
        if (db.parentTile.posX == 0 && db.parentTile.posY == 0)
        {
            id = 1;
            //Esquina superior izq
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX + protectorDistance, db.parentTile.posY + protectorDistance));
        }
        else if (db.parentTile.posX == 0 && db.parentTile.posY == LevelLogic.instance.config.tilesY - 1)
        {
            id = 3;
            //Esquina inferior izq
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX + protectorDistance, db.parentTile.posY - protectorDistance));
        }
        else if (db.parentTile.posX == LevelLogic.instance.config.tilesX - 1 && db.parentTile.posY == LevelLogic.instance.config.tilesY - 1)
        {
            id = 5;
            //Esquina inferior derecha
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX - protectorDistance, db.parentTile.posY - protectorDistance));
        }
        else if (db.parentTile.posX == LevelLogic.instance.config.tilesX - 1 && db.parentTile.posY == 0)
        {
            id = 7;
            //Esquina superior derecha
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX - protectorDistance, db.parentTile.posY + protectorDistance));
        }
        else if (db.parentTile.posX == 0 && db.parentTile.posY == TileLogic.instance.centerTile.posY) {
            id = 2;
            //Izq en el medio
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX + 4, db.parentTile.posY));
        }
        else if (db.parentTile.posX == TileLogic.instance.centerTile.posX && db.parentTile.posY == LevelLogic.instance.config.tilesY - 1)
        {
            id = 4;
            //En el centro en la parte de abajo
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX, db.parentTile.posY - 4));
        }
        else if (db.parentTile.posX == LevelLogic.instance.config.tilesX - 1 && db.parentTile.posY == TileLogic.instance.centerTile.posY)
        {
            id = 6;
            //Derecha en el medio
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX - 4, db.parentTile.posY));
        }
        else if (db.parentTile.posX == TileLogic.instance.centerTile.posX && db.parentTile.posY == 0)
        {
            id = 8;
            //En el centro en la parte de arriba
            distPos = GetValidPositionOrigin(new ArrayPosition(db.parentTile.posX, db.parentTile.posY + 4));
        }

        newDist = distPos == null ? dist : Mathf.Sqrt(Mathf.Pow(distPos.i - db.parentTile.posX, 2) + Mathf.Pow(distPos.j - db.parentTile.posY, 2));

        // Takes the preset offset tile only if it is strictly nearer than the nearest open road;
        // on a tie the open road is kept.
        if (newDist < dist)
        {
            positions.Add(distPos);
        } 
        else
        {
            positions.Add(closerPos);
        }

        
    }

    public ArrayPosition ActualPosition
    {
        get
        {
            // Takes the newest entry. With expandedTimes 1 and expandedAttack 0 this is index 0,
            // the starting tile, and each expansion adds one to the index.
            return positions[expandedTimes + expandedAttack - 1];
        }
    }

    /// <summary>
    /// Returns the given tile if it is an active road in the road network. Otherwise it scans the
    /// offsets -1 to 1 on each axis, which is nine cells, and returns the first valid one, or the
    /// given tile when none is valid.
    /// </summary>
    private ArrayPosition GetValidPositionOrigin(ArrayPosition position)
    {
        ArrayPosition newPosition = new ArrayPosition();
        int amount = 1;
        newPosition.i = position.i;
        newPosition.j = position.j;

        Tile tile = TileLogic.instance.tiles[newPosition.i][newPosition.j];
       
        if (!(tile.gameObject.activeSelf && tile.type == TileType.EMPTY && tile.inRoad))
         {
            for(int i = -amount; i <= amount; i++)
            {
                for (int j= -amount; j <= amount; j++) {
                    newPosition.i = position.i + i;
                    newPosition.j = position.j + j;
                    tile = TileLogic.instance.tiles[newPosition.i][newPosition.j];
                    if (tile.gameObject.activeSelf && tile.type == TileType.EMPTY && tile.inRoad)
                    {
                        return newPosition;
                    }
                }
            }
        }
        return position;
    }

    /// <summary>
    /// The count is offset by one because the original position is counted in expandedTimes but
    /// does not come from an enemy marker.
    /// </summary>
    public bool HasLessOffspring()
    {
        //Expanded +1 because the main one doesn't expand
        return (darkBarracks.enemyMarker.count + 1) > expandedTimes;
    }

    /// <summary>
    /// Looks outward at rings 1 and 2 around the earlier positions and takes the first active road
    /// tile found in the network. While a previous expansion is unfinished, calls are ignored until
    /// Finish clears expanding.
    /// </summary>
    public void Expand(bool warTree = false)
    {
        int maxSearch = 3;
        //Sacar lugar de posible expansión
        ArrayPosition newPos = new ArrayPosition();
        if (expanding == false)
        {
            expanding = true;
            // newPos.i == 0 is the "not found" test, so a valid road in row 0 is treated as a miss
            // and the search continues.
            for (int i = 1; i < maxSearch && newPos.i == 0; i++)
            {
                for (int j = 0; j < expandedTimes && newPos.i == 0; j++)
                {
                    ArrayPosition current = positions[j];
                    //Verificar alrededor hasta k=i sí alguno es valido y re-agregarlo a la lista
                    Tile[] neighbor = new Tile[8];
                    // Near the grid edge GetTile gives null for cells off the map, which are skipped.
                    neighbor[0] = TileLogic.instance.GetTile(current.i - i, current.j);
                    neighbor[1] = TileLogic.instance.GetTile(current.i, current.j + i);
                    neighbor[2] = TileLogic.instance.GetTile(current.i + i, current.j);
                    neighbor[3] = TileLogic.instance.GetTile(current.i, current.j - i);

                    neighbor[4] = TileLogic.instance.GetTile(current.i - i, current.j + i);
                    neighbor[5] = TileLogic.instance.GetTile(current.i + i, current.j + i);
                    neighbor[6] = TileLogic.instance.GetTile(current.i + i, current.j - i);
                    neighbor[7] = TileLogic.instance.GetTile(current.i - i, current.j - i);
                    for (int k = 0; k < neighbor.Length; k++)
                    {
                        Tile neigh = neighbor[k];
                        if (neigh != null && neigh.gameObject.activeSelf && neigh.type == TileType.EMPTY && neigh.inRoad)
                        {
                            newPos.i = neigh.posX;
                            newPos.j = neigh.posY;
                            // This only leaves the k loop; the outer loops stop through their
                            // newPos.i check.
                            break;
                        }
                    }
                }
            }

            // Added even when nothing was found, so the new position may be (0,0).
            positions.Add(newPos);
            // An attack expansion counts separately in expandedAttack, so HasLessOffspring looks
            // only at normal growth.
            if (!warTree)
                expandedTimes++;
            else
            {
                expandedAttack++;
                expandingAttack = true;
            }
        }
    }

    /// <summary>
    /// The first call marks the initial build as done; later calls close the current expansion so
    /// that Expand can run again.
    /// </summary>
    public void Finish()
    {
        if (!built)
        {
            built = true;
        }
        else
        {
            if (expanding)
            {
                expanding = false;
                expandingAttack = false;
            }

        }
    }

}

/// <summary>
/// Grid coordinates: i indexes the first dimension of TileLogic.tiles and j the second, as posX and
/// posY do.
/// </summary>
public class ArrayPosition
{
    public int i;
    public int j;
    public ArrayPosition()
    {
        i = 0;
        j = 0;
    }

    public ArrayPosition(int i, int j)
    {
        this.i = i;
        this.j = j;
    }
}
