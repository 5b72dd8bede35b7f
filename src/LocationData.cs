/*
 * Addresses one tile by its chunk in the world grid and its position inside that chunk, each as a
 * byte pair. Tile lookups go through the worlds held by GameManager.instance. Neighbour lookups
 * first compute a RawLocationData that may leave the chunk or the world, and the world then
 * resolves it. ToWorldPosition turns the address into a scene position, shifting odd columns so
 * tiles sit in offset columns.
 */
using System;
using UnityEngine;

[Serializable]
public struct LocationData
{
    [SerializeField] public Coordinate Chunk;
    [SerializeField] public Coordinate Tile;

    #region --Constructors--
    public LocationData(byte _chunkX, byte _chunkY, byte _tileX, byte _tileY)
    {
        Chunk = new Coordinate(_chunkX, _chunkY);
        Tile = new Coordinate(_tileX, _tileY);
    }
    public LocationData(Coordinate _chunk, Coordinate _tile)
    {
        Chunk = _chunk;
        Tile = _tile;
    }
    #endregion
    #region --Operators--
    public static bool operator ==(LocationData a, LocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return true; }
        return false;
    }
    public static bool operator !=(LocationData a, LocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return false; }
        return true;
    }
    public override bool Equals(object o)
    {
        if (o is LocationData)
        {
            return (LocationData)o == this;
        }
        return false;
    }
    public override int GetHashCode()
    {
        return (Chunk, Tile).GetHashCode();
    }
    #endregion
    #region --Tiles--
    /// <summary>
    /// Get tile directly from game world data
    /// </summary>
    public BaseTile BaseTile 
    {
        get { return GameManager.instance.BaseWorld.GetTile(this); }
    }
    /// <summary>
    /// Get tile directly from local player data
    /// </summary>
    public ClientTile ClientTile
    {
        get { return GameManager.instance.ClientWorld.GetTile(this); }
    }
    public BaseTile GetSurroundingBaseTile(MoveDirection _direction, short _distance = 1) => GetSurroundingBaseTile((int)_direction, _distance);
    public BaseTile GetSurroundingBaseTile(int _direction, short _distance = 1) => GameManager.instance.BaseWorld.GetTile(GetSurroundingTileLocation(_direction, _distance));
    public ClientTile GetSurroundingClientTile(MoveDirection _direction, short _distance = 1) => GetSurroundingClientTile((int)_direction, _distance);
    public ClientTile GetSurroundingClientTile(int _direction, short _distance = 1) => GameManager.instance.ClientWorld.GetTile(GetSurroundingTileLocation(_direction, _distance));
    /// <summary>
    /// Neighbour arithmetic runs on signed raw coordinates, so a step past the chunk edge can carry
    /// into the next chunk instead of wrapping a byte.
    /// </summary>
    private RawLocationData GetSurroundingTileLocation(int _direction, short _distance = 1) => RawLocationData.GetSurroundingTileLocation(Chunk, Tile, _direction, _distance);
    public BaseTile GetFurthestValidBaseTile(MoveDirection _direction, short _distance) => GetFurthestValidBaseTile((int)_direction, _distance);
    public BaseTile GetFurthestValidBaseTile(int _direction, short _distance)
    {
        return GetFurthestValidClientTile(_direction, _distance).BaseTile;
    }
    public ClientTile GetFurthestValidClientTile(MoveDirection _direction, short _distance) => GetFurthestValidClientTile((int)_direction, _distance);
    /// <summary>
    /// Steps outward one tile at a time in the given direction and returns the last client tile
    /// found before the first null, so a walk blocked at distance 3 returns the tile at distance 2.
    /// With a distance of 0 or less it returns this location's own client tile.
    /// </summary>
    public ClientTile GetFurthestValidClientTile(int _direction, short _distance)
    {
        ClientTile clientTile = ClientTile;
        ClientTile returnClientTile = clientTile;
        for (byte dist = 1; dist <= _distance; dist++)
        {
            clientTile = GetSurroundingClientTile(_direction, (short)dist);
            if (clientTile != null) { returnClientTile = clientTile; }
            else { break; }
        }
        return returnClientTile;
    }
    #endregion
    /// <summary>
    /// Byte heights are scaled by StaticValues.HeightMultiplier before placement.
    /// </summary>
    public Vector3 ToWorldPosition(byte _height) {
        return ToWorldPosition(_height * StaticValues.HeightMultiplier); }
    /// <summary>
    /// Works on the global column Chunk.X × ChunkSize + Tile.X and the global row Chunk.Y ×
    /// ChunkSize + Tile.Y, with height going straight to Y. Odd columns get
    /// EveryOtherTileBaseOffset added on both axes, so Chunk.X 1 with Tile.X 3 lands in column
    /// ChunkSize + 3 and takes the offset only when that sum is odd.
    /// </summary>
    public Vector3 ToWorldPosition(float _height = 0f) {
        return new Vector3(
            //Make evey other tile appear in another column
            (Chunk.X * StaticValues.ChunkSize + Tile.X) % 2 * StaticValues.EveryOtherTileBaseOffset.X +
            //The base tile size between each tile as tile is drawn
            (Chunk.X * StaticValues.ChunkSize + Tile.X) * StaticValues.TileOffset.X
            ,
                _height
            ,
            (Chunk.X * StaticValues.ChunkSize + Tile.X) % 2 * StaticValues.EveryOtherTileBaseOffset.Y +
            (Chunk.Y * StaticValues.ChunkSize + Tile.Y) * StaticValues.TileOffset.Y
            ); }
    #region --Misc--
    public override string ToString()
    {
        return "Chunk: " + Chunk.ToString() + " || Tile: " + Tile.ToString() + ".";
    }
    #endregion
}
