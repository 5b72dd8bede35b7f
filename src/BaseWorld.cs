/*
 * Holds the world's square grid of chunks, the terrain settings used to generate it and the
 * starting spawn tiles, and answers area queries over the six-neighbour tile layout. The
 * constructor only allocates an empty grid and centres the spawns; chunks exist only after
 * CreateBlankWorld, and lookups return null before that. Area queries build RawLocationData lists
 * that may point off the world, then resolve each one through the client world on
 * GameManager.instance, dropping any that come back null.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class BaseWorld
{
    #region --Variables--
    [SerializeField] private string worldName = "newWorld"; //The name of the world
    [Range(0.0001f, 1f)][SerializeField] private float mountainIntensity = 0.55f; // The intensity of the mountains
    [Range(0.0001f, 1f)][SerializeField] private float heightIntensity = 0.55f; // the intensity of the heights
    [SerializeField] private byte tileMinimumSpawnHeight = 150; // the minimum last height generated that allows to spawn on it
    [SerializeField] private Vector2 perlinOffset = Vector2.zero; // The random offset applied to the oerlin noise
    /// <summary>
    /// Indexed [x, y], StaticValues.WorldSize on each side; slots stay null until CreateBlankWorld
    /// fills them.
    /// </summary>
    [SerializeField] private BaseChunk[,] chunks; // The world chunks containing the tiles that make up the world
    [SerializeField] private List<LocationData> spawnPoints = new List<LocationData> { new LocationData(0, 0, 1, 0), new LocationData(0, 0, 0, 1), new LocationData(0, 0, 0, 0), new LocationData(0, 0, 1, 1) }; // The valid list of starting spawn points
    #endregion
    #region --Setup--
    public BaseWorld(string _worldName = "newWorld")
    {
        worldName = _worldName;
        chunks = new BaseChunk[StaticValues.WorldSize, StaticValues.WorldSize];
        CalculateSpawnsToMiddle();
    }
    /// <summary>
    /// Replaces the spawn list with the 16 tiles whose local X and Y run from 6 to 9 inside the
    /// middle chunk.
    /// </summary>
    public void CalculateSpawnsToMiddle()
    {
        spawnPoints = new List<LocationData>();
        // Flooring half the size gives the middle index for odd sizes and the higher of the two
        // middle ones for even sizes: 5 gives 2, and 4 also gives 2.
        byte middleChunk = (byte)System.Math.Floor(StaticValues.WorldSize / 2f);
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 7, 6));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 7, 7));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 7, 8));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 7, 9));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 8, 6));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 8, 7));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 8, 8));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 8, 9));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 6, 6));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 6, 7));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 6, 8));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 6, 9));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 9, 6));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 9, 7));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 9, 8));
        spawnPoints.Add(new LocationData(middleChunk, middleChunk, 9, 9));
    }
    #endregion
    #region --Getters--
    public string WorldName { get { return worldName; } }
    public float MountainIntensity { get { return mountainIntensity; } }
    public float HeightIntensity { get { return heightIntensity; } }
    public byte TileminimumSpawnHeight { get { return tileMinimumSpawnHeight; } }
    public Vector2 PerlinOffset { get { return perlinOffset; } }
    public int WorldWidth { get { return StaticValues.WorldSize * StaticValues.ChunkSize; } }
    public int ChunkCount { get { return StaticValues.WorldSize * StaticValues.WorldSize; } }
    public int TileCount { get { return StaticValues.WorldSize * StaticValues.WorldSize * StaticValues.ChunkSize * StaticValues.ChunkSize; } }
    public BaseChunk[,] Chunks { get { return chunks; } }
    public List<LocationData> SpawnPoints { get { return spawnPoints; } }
    #endregion
    #region --Chunk Functions--
    #region --World Generation--
    /// <summary>
    /// Wipe all chunks and the void up into be blank
    /// </summary>
    public void CreateBlankWorld()
    {
        chunks = new BaseChunk[StaticValues.WorldSize, StaticValues.WorldSize];
        // Byte counters match Coordinate's byte fields, so chunk indices must stay within 0 to
        // 255.
        for (byte chunkX = 0; chunkX < Chunks.GetLength(0); chunkX++)
        {
            for (byte chunkY = 0; chunkY < Chunks.GetLength(1); chunkY++)
            {
                chunks[chunkX, chunkY] = new BaseChunk(this, new Coordinate(chunkX, chunkY));
            }
        }

        // A second pass, so every chunk object is already in the grid before any CreateBlankChunk
        // call runs.
        for (byte chunkX = 0; chunkX < Chunks.GetLength(0); chunkX++)
        {
            for (byte chunkY = 0; chunkY < Chunks.GetLength(1); chunkY++)
            {
                chunks[chunkX, chunkY].CreateBlankChunk();
            }
        }
    }
    #endregion
    #region --Region Access--
    /// <summary>
    /// Get all tiles at a radius around the target
    /// </summary>
    public List<ClientTile> GetValidTilesAround(ClientTile targetTile, ushort radius)
    {
        List<ClientTile> clientTiles = new List<ClientTile>();
        List<RawLocationData> baseTiles = GetTilesAt2(targetTile.TileLocation, radius);
        ClientTile clientTile;
        foreach(RawLocationData baseTile in baseTiles)
        {
            clientTile = GameManager.instance.ClientWorld.GetTile(baseTile);
            if (clientTile == null) { continue; }
            clientTiles.Add(clientTile);
        }
        return clientTiles;
    }
    /// <summary>
    /// Will only get the directly adjacent tiles at a certain distance, a passage
    /// </summary>
    public List<ClientTile> GetValidTilesOnCircle(ClientTile targetTile, short distance)
    {
        if (distance < 0) { return new List<ClientTile>(); }
        if (distance == 0) { List<ClientTile> targeted = new List<ClientTile>(); targeted.Add(targetTile); return targeted; }
        //Get all tiles
        List<RawLocationData> sequentialTiles = new List<RawLocationData>();
        RawLocationData currentLocation = RawLocationData.GetSurroundingTileLocation(targetTile.BaseTile.TileLocation, 4, distance);
        sequentialTiles.Add(currentLocation);
        // Starting distance steps behind (direction 4), distance single steps along each of
        // directions 0 to 5 trace one side each and end back on the start: 6 × distance + 1
        // entries, 13 for distance 2, before the duplicate is removed.
        for (int x = 0; x < 6; x++)
        {
            for (int y = distance; y > 0; y--)
            {
                currentLocation = currentLocation.GetSurroundingTileLocation(x, 1);
                sequentialTiles.Add(currentLocation);
            }
        }
        //That last created tile will be a duplicate of the first, so we delete that
        sequentialTiles.RemoveAt(sequentialTiles.Count - 1);
        //Convert these tiles into client tiles to simplify using them elsewhere
        List<ClientTile> sequentialClientTiles = new List<ClientTile>();
        ClientTile clientTile;
        foreach (RawLocationData baseTile in sequentialTiles)
        {
            clientTile = GameManager.instance.ClientWorld.GetTile(baseTile);
            if (clientTile == null) { continue; }
            sequentialClientTiles.Add(clientTile);
        }
        return sequentialClientTiles;
    }
    public List<RawLocationData> GetTilesAt2(LocationData _coordinates, ushort radius)
    {
        return GetTilesAt2(_coordinates.Chunk, _coordinates.Tile, radius);
    }
    /// <summary>
    /// Builds a filled disc ring by ring: index 0 is the centre and ring k starts at index 1 + 3k(k
    /// − 1). Radius 0 gives an empty list, radius 1 and 2 both give the 7 tiles of rings 0 and 1,
    /// and a larger radius r gives rings 0 to r − 1, so 19 tiles at radius 3.
    /// </summary>
    public List<RawLocationData> GetTilesAt2(Coordinate _chunkCoordinates, Coordinate _localTileCoordinates, ushort radius)
    {
        if (radius <= 0) { return new List<RawLocationData>(); }
        List<RawLocationData> returnTiles = new List<RawLocationData>();
        returnTiles.Add(new RawLocationData(_chunkCoordinates, _localTileCoordinates));
        if (radius > 0)
        {
            for (int x = 0; x < 6; x++)
            {
                returnTiles.Add(returnTiles[0].GetSurroundingTileLocation(x));
            }
        }
        if (radius > 1)
        {
            int previousRingStart = 0;
            int innerRingStart = 0;
            int ringCount = 0;
            int i = 0;
            for (int ring = 2; ring < radius; ring++)
            {
                // Start of ring (ring − 1), the source of the corners; for ring 3 this is 7.
                previousRingStart = 1 + 6 * ((ring - 2) * ((ring - 2) + 1) / 2);
                // Start of ring (ring − 2), the source of the side tiles; for ring 2 the formula
                // gives 1, so it is reset to 0, the centre.
                innerRingStart = 1 + 6 * ((ring - 3) * ((ring - 3) + 1) / 2);
                if (innerRingStart < 0 || ring == 2) { innerRingStart = 0; }
                ringCount = ring * 6;
                i = -1;
                for (int tile = 0; tile < ringCount; tile++)
                {
                    // Every ring-th tile is a corner; i counts sides 0 to 5, and the corner is the
                    // previous ring's i-th corner, at offset i × (ring − 1), moved one step in
                    // direction i.
                    if (tile % ring == 0)
                    {
                        i++;
                        returnTiles.Add(returnTiles[previousRingStart + i + i * (ring - 2)].GetSurroundingTileLocation(i));
                    }
                    else if (tile != ringCount - 1)
                    {
                        // Side tiles come from ring (ring − 2), which has ring − 2 tiles per side,
                        // moved in the doubled direction i + 6; for ring 2 every source is the
                        // centre, with tile 1 in direction 6 and tile 3 in direction 7.
                        returnTiles.Add(returnTiles[innerRingStart + (tile % ring - 1) + i * (ring - 2)].GetSurroundingTileLocation(i + 6));
                    }
                    else
                    {
                        // The ring's last tile uses the first tile of ring (ring − 2), since the
                        // side formula would overrun that ring: for ring 3 it would give 7, the
                        // start of ring 2.
                        returnTiles.Add(returnTiles[innerRingStart].GetSurroundingTileLocation(i + 6));
                    }
                }
            }
        }
        return returnTiles;
    }
    #endregion
    #region --Tile Access--
    public BaseTile GetTile(RawLocationData _location)
    {
        if (!_location.IsWithinWorldBounds())
        {
            return null;
        }
        return GetTile(_location.GetValidatedLocation());
    }
    public BaseTile GetTile(LocationData _location)
    {
        // Null before CreateBlankWorld; indices are not range-checked here, so a chunk outside the
        // grid throws IndexOutOfRangeException.
        if(GetChunk(_location) == null) { return null; }
        return GetChunk(_location).Tiles[_location.Tile.X, _location.Tile.Y];
    }
    #endregion
    #region --Chunk Access--
    public BaseChunk GetChunk(RawLocationData _location)
    {
        if (!_location.IsWithinWorldBounds())
        {
            return null;
        }
        return GetChunk(_location.GetValidatedLocation());
    }
    public BaseChunk GetChunk(LocationData _location)
    {
        return GetChunk(_location.Chunk);
    }
    public BaseChunk GetChunk(Coordinate _coordinate)
    {
        return Chunks[_coordinate.X, _coordinate.Y];
    }
    #endregion
    #endregion
}
