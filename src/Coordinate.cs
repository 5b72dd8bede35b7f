/*
 * A byte-sized X and Y pair, used in LocationData both for a chunk's place in the world grid and
 * for a tile's place inside its chunk, and compared by value.
 */
using UnityEngine;

[System.Serializable]
public struct Coordinate
{
    [SerializeField] public byte X;
    [SerializeField] public byte Y;

    public Coordinate(byte coordinateX, byte coordinateY)
    {
        X = coordinateX;
        Y = coordinateY;
    }

    public static bool operator ==(Coordinate a, Coordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return true; }
        return false;
    }
    public static bool operator !=(Coordinate a, Coordinate b)
    {
        if (a.X == b.X && a.Y == b.Y) { return false; }
        return true;
    }
    public override bool Equals(object o)
    {
        if (o is Coordinate)
        {
            return (Coordinate)o == this;
        }
        return false;
    }
    public override int GetHashCode()
    {
        // Equal coordinates give equal tuple hashes, matching the == operator.
        return (X, Y).GetHashCode();
    }
    public override string ToString()
    {
        return string.Format("X: {0}, Y: {1}.", X, Y);
    }
}
