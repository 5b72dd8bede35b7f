using System;
using UnityEngine;

/// <summary>
/// Chunk and tile position with signed parts. Used for neighbour arithmetic, where the tile can run
/// past its chunk or the chunk past the world.
/// </summary>
[Serializable]
public struct RawLocationData
{
    [SerializeField] public RawCoordinate Chunk;
    [SerializeField] public RawCoordinate Tile;

    #region --Constructors--
    public RawLocationData(int _chunkX, int _chunkY, int _tileX, int _tileY) : this(new RawCoordinate(_chunkX, _chunkY), new RawCoordinate(_tileX, _tileY)) { }
    public RawLocationData(short _chunkX, short _chunkY, short _tileX, short _tileY) : this(new RawCoordinate(_chunkX, _chunkY), new RawCoordinate(_tileX, _tileY)) { }
    public RawLocationData(Coordinate _chunk, Coordinate _tile) : this((RawCoordinate)_chunk, (RawCoordinate)_tile) { }
    public RawLocationData(RawCoordinate _chunk, Coordinate _tile) : this(_chunk, (RawCoordinate)_tile) { }
    public RawLocationData(Coordinate _chunk, RawCoordinate _tile) : this((RawCoordinate)_chunk, _tile) { }
    public RawLocationData(LocationData _location) : this(_location.Chunk, _location.Tile) { }
    public RawLocationData(RawLocationData _location) : this(_location.Chunk, _location.Tile) { }
    public RawLocationData(RawCoordinate _chunk, RawCoordinate _tile)
    {
        Chunk = _chunk;
        Tile = _tile;
    }
    #endregion
    #region --Operators--
    public static RawLocationData operator +(RawLocationData a, RawLocationData b)
    {
        return new RawLocationData(a.Chunk.X + b.Chunk.X, a.Chunk.Y + b.Chunk.Y, a.Tile.X + b.Tile.X, a.Tile.Y + b.Tile.Y);
    }
    public static RawLocationData operator -(RawLocationData a, RawLocationData b)
    {
        return new RawLocationData(a.Chunk.X - b.Chunk.X, a.Chunk.Y - b.Chunk.Y, a.Tile.X - b.Tile.X, a.Tile.Y - b.Tile.Y);
    }
    public static RawLocationData operator +(RawLocationData a, LocationData b)
    {
        return new RawLocationData(a.Chunk.X + b.Chunk.X, a.Chunk.Y + b.Chunk.Y, a.Tile.X + b.Tile.X, a.Tile.Y + b.Tile.Y);
    }
    public static RawLocationData operator -(RawLocationData a, LocationData b)
    {
        return new RawLocationData(a.Chunk.X - b.Chunk.X, a.Chunk.Y - b.Chunk.Y, a.Tile.X - b.Tile.X, a.Tile.Y - b.Tile.Y);
    }
    public static RawLocationData operator +(LocationData a, RawLocationData b)
    {
        return new RawLocationData(a.Chunk.X + b.Chunk.X, a.Chunk.Y + b.Chunk.Y, a.Tile.X + b.Tile.X, a.Tile.Y + b.Tile.Y);
    }
    public static RawLocationData operator -(LocationData a, RawLocationData b)
    {
        return new RawLocationData(a.Chunk.X - b.Chunk.X, a.Chunk.Y - b.Chunk.Y, a.Tile.X - b.Tile.X, a.Tile.Y - b.Tile.Y);
    }
    public static bool operator ==(RawLocationData a, RawLocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return true; }
        return false;
    }
    public static bool operator !=(RawLocationData a, RawLocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return false; }
        return true;
    }
    public static bool operator ==(RawLocationData a, LocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return true; }
        return false;
    }
    public static bool operator !=(RawLocationData a, LocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return false; }
        return true;
    }
    public static bool operator ==(LocationData a, RawLocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return true; }
        return false;
    }
    public static bool operator !=(LocationData a, RawLocationData b)
    {
        if (a.Chunk == b.Chunk && a.Tile == b.Tile) { return false; }
        return true;
    }
    public override bool Equals(object o)
    {
        if (o is RawLocationData)
        {
            return (RawLocationData)o == this;
        }
        return false;
    }
    public override int GetHashCode()
    {
        return (Chunk, Tile).GetHashCode();
    }
    public static explicit operator RawLocationData(LocationData location)
    {
        return new RawLocationData(location.Chunk.X, location.Chunk.Y, location.Tile.X, location.Tile.Y);
    }
    #endregion
    #region --Misc--
    /// <summary>
    /// Adjust the coordinates to add to their respected neighbour chunk that is within bounds of the chunk size
    /// </summary>
    public RawLocationData GetValidatedRawLocation(bool adjustToBounds = false)
    {
        // Works on a copy; this value is left unchanged.
        RawLocationData _location = new RawLocationData(this);
        // Moves whole chunk widths between tile and chunk until the tile is within 0 to ChunkSize
        // - 1. For example, tile X -1 in chunk 2 becomes tile ChunkSize - 1 in chunk 1.
        while (_location.Tile.X >= StaticValues.ChunkSize)
        {
            _location.Chunk.X++; _location.Tile.X -= StaticValues.ChunkSize;
            // When adjusting, crossing the far edge pins the tile to the last column, which also
            // ends the loop.
            if (adjustToBounds && !(_location.Chunk.X < StaticValues.WorldSize)) { _location.Tile.X = (short)(StaticValues.ChunkSize - 1); }
        }
        while (_location.Tile.X < 0)
        {
            _location.Chunk.X--; _location.Tile.X += StaticValues.ChunkSize;
            // When adjusting, crossing the near edge pins the tile to 0.
            if (adjustToBounds && _location.Chunk.X < 0) { _location.Tile.X = 0; }
        }
        while (_location.Tile.Y >= StaticValues.ChunkSize)
        {
            _location.Chunk.Y++; _location.Tile.Y -= StaticValues.ChunkSize;
            if (adjustToBounds && !(_location.Chunk.Y < StaticValues.WorldSize)) { _location.Tile.Y = (short)(StaticValues.ChunkSize - 1); }
        }
        while (_location.Tile.Y < 0)
        {
            _location.Chunk.Y--; _location.Tile.Y += StaticValues.ChunkSize;
            if (adjustToBounds && _location.Chunk.Y < 0) { _location.Tile.Y = 0; }
        }
        if (adjustToBounds)
        {
            // Finally pulls the chunk into 0 to WorldSize - 1, so a point past the far corner
            // becomes the last tile of the last chunk.
            _location.Chunk.X = (short)Math.Clamp(_location.Chunk.X, 0, StaticValues.WorldSize - 1);
            _location.Chunk.Y = (short)Math.Clamp(_location.Chunk.Y, 0, StaticValues.WorldSize - 1);
        }
        return _location;
    }
    public LocationData GetValidatedLocation()
    {
        // Always bounds-adjusted, so input outside the world lands on the nearest edge tile
        // instead of failing. Callers that must reject such input check IsWithinWorldBounds first.
        RawLocationData _location = GetValidatedRawLocation(true);
        return new LocationData((byte)_location.Chunk.X, (byte)_location.Chunk.Y, (byte)_location.Tile.X, (byte)_location.Tile.Y);
    }

    /// <summary>
    /// Get the target raw location of tile at distance from main tile
    /// </summary>
    public RawLocationData GetSurroundingTileLocation(int _direction, short _distance = 1) => GetSurroundingTileLocation(Chunk, Tile, _direction, _distance);
    /// <summary>
    /// Get the target raw location of tile at distance from main tile
    /// </summary>
    public static RawLocationData GetSurroundingTileLocation(Coordinate _chunk, Coordinate _tile, int _direction, short _distance = 1) => GetSurroundingTileLocation((RawCoordinate)_chunk, (RawCoordinate)_tile, _direction, _distance);
    /// <summary>
    /// Get the target raw location of tile at distance from main tile
    /// </summary>
    public static RawLocationData GetSurroundingTileLocation(LocationData _location, int _direction, short _distance = 1) => GetSurroundingTileLocation((RawCoordinate)_location.Chunk, (RawCoordinate)_location.Tile, _direction, _distance);
    /// <summary>
    /// Get the target raw location of tile at distance from main tile
    /// </summary>
    public static RawLocationData GetSurroundingTileLocation(RawLocationData _location, int _direction, short _distance = 1) => GetSurroundingTileLocation(_location.Chunk, _location.Tile, _direction, _distance);
    /// <summary>
    /// Get the target raw location of tile at distance from main tile
    /// </summary>
    public static RawLocationData GetSurroundingTileLocation(RawCoordinate _chunk, RawCoordinate _tile, int _direction, short _distance = 1)
    {
        // Odd X columns sit shifted (see LocationData.ToWorldPosition), so diagonal steps move Y
        // by an amount that depends on column parity. At distance 1, up-left moves Y by -1 from an
        // even column and by 0 from an odd one; behind-left moves it by 0 and +1. A negative odd X
        // gives -1 from %, which counts as odd, as the column it normalises to is.
        bool even = true;
        if (_tile.X % 2 != 0)     {   even = false;   }
        // Normalised first, so the step starts from a tile inside its chunk.
        RawLocationData _location = new RawLocationData(_chunk, _tile).GetValidatedRawLocation(false);
        // Directions 0 to 5 are the six neighbours, clockwise from upper left. Direction 6 + i is
        // the hex two steps away between directions i and i + 1, which GetTilesAt2 uses for ring
        // edges. Any other value leaves the location unmoved.
        switch (_direction)
        {
            case 0: //Upper Left
                _location.Tile.X -= _distance;
                _location.Tile.Y -= (short)Math.Floor((_distance + Convert.ToInt32(even)) / 2f);
                break;
            case 1: //Up
                _location.Tile.Y -= _distance;
                break;
            case 2: //upper right
                _location.Tile.X += _distance;
                _location.Tile.Y -= (short)Math.Floor((_distance + Convert.ToInt32(even)) / 2f);
                break;
            case 3: //behind right
                _location.Tile.X += _distance;
                _location.Tile.Y += (short)Math.Floor((_distance + Convert.ToInt32(!even)) / 2f);
                break;
            case 4: //behind
                _location.Tile.Y += _distance;
                break;
            case 5: //behind left
                _location.Tile.X -= _distance;
                _location.Tile.Y += (short)Math.Floor((_distance + Convert.ToInt32(!even)) / 2f);
                break;
            case 6: //Upper 2x left
                _location.Tile.X -= _distance;
                _location.Tile.Y -= (short)(_distance + Math.Floor((_distance + Convert.ToInt32(even)) / 2f));
                break;
            case 7: //Upper 2x Right
                _location.Tile.X += _distance;
                _location.Tile.Y -= (short)(_distance + Math.Floor((_distance + Convert.ToInt32(even)) / 2f));
                break;
            case 8: //right
                _location.Tile.X += (short)(_distance * 2);
                break;
            case 9: //2x right
                _location.Tile.X += _distance;
                _location.Tile.Y += (short)(_distance + Math.Floor((_distance + Convert.ToInt32(!even)) / 2f));
                break;
            case 10: //2x left
                _location.Tile.X -= _distance;
                _location.Tile.Y += (short)(_distance + Math.Floor((_distance + Convert.ToInt32(!even)) / 2f));
                break;
            case 11: //left
                _location.Tile.X -= (short)(_distance * 2);
                break;
        }
        // Not bounds-adjusted: the result can point outside the world, so check
        // IsWithinWorldBounds before converting it.
        return _location.GetValidatedRawLocation(false);
    }

    /// <summary>
    /// a raw locationdata can theoretically point out of the world bounds. This is used to check if it is a valid locationdata to allow posive data conversions.
    /// </summary>
    public bool IsWithinWorldBounds()
    {
        // Normalised without adjusting, so any overflow shows up in the chunk coordinate.
        RawLocationData _location = GetValidatedRawLocation();
        if (_location.Chunk.X < 0 || _location.Chunk.Y < 0 || _location.Chunk.X >= StaticValues.WorldSize || _location.Chunk.Y >= StaticValues.WorldSize) { return false; }
        return true;
    }
    public override string ToString()
    {
        return "Chunk: " + Chunk.ToString() + " || Tile: " + Tile.ToString() + ".";
    }
    #endregion
}
