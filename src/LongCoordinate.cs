/*
 * Addresses a tile by world-wide X and Y as unsigned 16-bit values, compared by value. It converts
 * that address to a chunk-plus-tile LocationData for lookups in the GameManager worlds.
 */
using UnityEngine;

[System.Serializable]
public struct LongCoordinate
{
    [SerializeField] public ushort X;
    [SerializeField] public ushort Y;

    public LongCoordinate(ushort coordinateX, ushort coordinateY)
    {
        X = coordinateX;
        Y = coordinateY;
    }

    public static bool operator ==(LongCoordinate a, LongCoordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return true; }
        return false;
    }
    public static bool operator !=(LongCoordinate a, LongCoordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return false; }
        return true;
    }
    public override bool Equals(object o)
    {
        if (o is LongCoordinate)
        {
            return (LongCoordinate)o == this;
        }
        return false;
    }
    public override int GetHashCode()
    {
        return (X, Y).GetHashCode();
    }

    #region --Values--
    /// <summary>
    /// Get tile directly from game world data
    /// </summary>
    public BaseTile BaseTile
    {
        get { return GameManager.instance.BaseWorld.GetTile(LocalCoordinates); }
    }
    /// <summary>
    /// Get tile directly from local player data
    /// </summary>
    public ClientTile ClientTile
    {
        get { return GameManager.instance.ClientWorld.GetTile(LocalCoordinates); }
    }
    /// <summary>
    /// The chunk index is the whole number of ChunkSize steps and the tile index is the remainder,
    /// so X = 2 × ChunkSize + 5 gives chunk 2, tile 5. The byte casts keep only the low eight bits
    /// of a chunk index above 255.
    /// </summary>
    public LocationData LocalCoordinates
    {
        get
        {
            return new LocationData(new Coordinate((byte)((X - X % StaticValues.ChunkSize) / StaticValues.ChunkSize),
                (byte)((Y - Y % StaticValues.ChunkSize) / StaticValues.ChunkSize)),
                new Coordinate((byte)(X % StaticValues.ChunkSize), (byte)(Y % StaticValues.ChunkSize)));
        }
    }
    #endregion
    public override string ToString()
    {
        return string.Format("X: {0}, Y: {1}.", X, Y);
    }
}
