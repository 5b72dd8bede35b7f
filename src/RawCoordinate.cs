/*
 * A signed 16-bit X and Y pair for tile and chunk arithmetic that can go negative or run past a
 * chunk's edge before being normalised, as in RawLocationData neighbour steps. It adds, subtracts
 * and compares by value against itself and against byte-based Coordinate in either operand order.
 * It converts from Coordinate and from byte or short tuples.
 */
using UnityEngine;

[System.Serializable]
public struct RawCoordinate
{
    [SerializeField] public short X;
    [SerializeField] public short Y;

    public RawCoordinate(Coordinate _coordinate) : this(_coordinate.X, _coordinate.Y) { }
    /// <summary>
    /// Sums and differences are computed in int and pass through here, where the cast to short
    /// keeps only the low 16 bits of anything outside −32768 to 32767.
    /// </summary>
    public RawCoordinate(int coordinateX, int coordinateY) : this((short)coordinateX, (short)coordinateY) { }
    public RawCoordinate(short coordinateX, short coordinateY)
    {
        X = coordinateX;
        Y = coordinateY;
    }

    public static RawCoordinate operator +(RawCoordinate a, RawCoordinate b)
    {
        return new RawCoordinate(a.X + b.X, a.Y + b.Y);
    }
    public static RawCoordinate operator -(RawCoordinate a, RawCoordinate b)
    {
        return new RawCoordinate(a.X - b.X, a.Y - b.Y);
    }
    /// <summary>
    /// Adding a Coordinate offset to a raw coordinate gives a raw result, so the outcome stays
    /// signed and can go below zero.
    /// </summary>
    public static RawCoordinate operator +(RawCoordinate a, Coordinate b)
    {
        return new RawCoordinate(a.X + b.X, a.Y + b.Y);
    }
    public static RawCoordinate operator -(RawCoordinate a, Coordinate b)
    {
        return new RawCoordinate(a.X - b.X, a.Y - b.Y);
    }
    public static RawCoordinate operator +(Coordinate a, RawCoordinate b)
    {
        return new RawCoordinate(a.X + b.X, a.Y + b.Y);
    }
    public static RawCoordinate operator -(Coordinate a, RawCoordinate b)
    {
        return new RawCoordinate(a.X - b.X, a.Y - b.Y);
    }
    public static bool operator ==(RawCoordinate a, RawCoordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return true; }
        return false;
    }
    public static bool operator !=(RawCoordinate a, RawCoordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return false; }
        return true;
    }
    /// <summary>
    /// Compares numerically across the two types, so a raw (3, 4) equals Coordinate (3, 4), while a
    /// raw value with a negative part never equals any Coordinate.
    /// </summary>
    public static bool operator ==(RawCoordinate a, Coordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return true; }
        return false;
    }
    public static bool operator !=(RawCoordinate a, Coordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return false; }
        return true;
    }
    public static bool operator ==(Coordinate a, RawCoordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return true; }
        return false;
    }
    public static bool operator !=(Coordinate a, RawCoordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return false; }
        return true;
    }
    public override bool Equals(object o)
    {
        if (o is RawCoordinate)
        {
            return (RawCoordinate)o == this;
        }
        return false;
    }
    public override int GetHashCode()
    {
        return (X, Y).GetHashCode();
    }
    public static explicit operator RawCoordinate(Coordinate coordinate)
    {
        return new RawCoordinate(coordinate.X, coordinate.Y);
    }
    public static explicit operator RawCoordinate((byte, byte) coordinate)
    {
        return new RawCoordinate(coordinate.Item1, coordinate.Item2);
    }
    public static explicit operator RawCoordinate((short, short) coordinate)
    {
        return new RawCoordinate(coordinate.Item1, coordinate.Item2);
    }
    /// <summary>
    /// Clamps each axis into the byte range before narrowing, so (−3, 300) becomes (0, 255); it
    /// does not limit values to the chunk or world size.
    /// </summary>
    public Coordinate GetClampedCoordinate()
    {
        return new Coordinate((byte)System.Math.Clamp(X, (short)0, (short)255), (byte)System.Math.Clamp(Y, (short)0, (short)255));
    }

    public override string ToString()
    {
        return string.Format("X: {0}, Y: {1}.", X, Y);
    }
}
