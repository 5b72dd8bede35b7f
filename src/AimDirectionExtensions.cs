/*
 * Converts between screen-space vectors, the twelve-way AimDirection and the MoveDirection used
 * for tile steps. Vectors become an angle, are wrapped into 0–360 degrees and cut into 30-degree
 * aim sectors or 60-degree move sectors. Aim directions map onto move directions. The relative
 * overload resolves diagonal moves to one of six neighbours by the parity of the current tile's
 * coordinates, and ToAimDirection maps moves back to aims.
 */
using UnityEngine;

public static class AimDirectionExtensions
{
    public static AimDirection DirectionTo(this ClientTile origin, ClientTile target)
    {
        return VectorToAimDirection(target.GlobalLocation - origin.GlobalLocation);
    }

    public static AimDirection VectorToAimDirection(this Vector2 angleVector, float offsetAngle = 0)
    {
        // A zero vector has no angle, so None is returned before Atan2 is reached.
        if (angleVector == Vector2.zero)
        {
            return AimDirection.None;
        }
        //flip for aims
        angleVector.x *= -1;

        angleVector.Normalize();
        float _convertedAngle = Mathf.Atan2(angleVector.y, angleVector.x) * Mathf.Rad2Deg;
        _convertedAngle += offsetAngle;

        // Both loops bring the angle into [0, 360) whatever the offset, so the index below is
        // never negative.
        while (_convertedAngle < 0)
            _convertedAngle += 360;

        while (_convertedAngle >= 360)
            _convertedAngle -= 360;

        // Each aim sector is 30 degrees wide and centred on a multiple of 30. Example: (1, 0) is
        // flipped to (-1, 0), giving 180 degrees and index 6; 359 degrees divides to 11.97, rounds
        // to 12 and wraps to 0 through the modulo.
        return (AimDirection)((int)Mathf.Round(_convertedAngle / 30) % 12);
    }

    public static MoveDirection VectorToMoveDirection(this Vector2 angleVector, float offsetAngle = 0)
    {
        if (angleVector == Vector2.zero)
        {
            return MoveDirection.None;
        }
        // Atan2 is taken as (x, y), measuring from the +y axis towards +x, and the 90-degree shift
        // puts (0, 1) at 90, inside the Up sector; (-1, 0) lands on 0 and gives LeftUp, while (1,
        // 0) lands on the 180 boundary and gives RightDown.
        float _convertedAngle = Mathf.Atan2(angleVector.x, angleVector.y) * Mathf.Rad2Deg;
        _convertedAngle += offsetAngle + 90;

        while (_convertedAngle < 0)
            _convertedAngle += 360;

        while (_convertedAngle >= 360)
            _convertedAngle -= 360;

        _convertedAngle %= 360;

        if (_convertedAngle >= 0 && _convertedAngle < 60) //tile from 0-60 degrees
            return MoveDirection.LeftUp;
        if (_convertedAngle >= 60 && _convertedAngle < 120) //tile from 60-120 degrees
            return MoveDirection.Up;
        if (_convertedAngle >= 120 && _convertedAngle < 180) //tile from 120-180 degrees
            return MoveDirection.RightUp;
        if (_convertedAngle >= 180 && _convertedAngle < 240) //tile from 180-240 degrees
            return MoveDirection.RightDown;
        if (_convertedAngle >= 240 && _convertedAngle < 300) //tile from 240-300 degrees
            return MoveDirection.Down;
        return MoveDirection.LeftDown; //tile from 300-360 degrees
    }

    /// <summary>
    /// Each of the twelve aim directions gets its own move direction, six of them diagonal kinds;
    /// any other value, None included, gives MoveDirection.None.
    /// </summary>
    public static MoveDirection ToMoveDirection(this AimDirection direction)
    {
        return direction switch
        {
            AimDirection.Left => MoveDirection.DiagonalLeft,
            AimDirection.LeftUp => MoveDirection.LeftUp,
            AimDirection.UpLeft => MoveDirection.DiagonalLeftUp,
            AimDirection.Up => MoveDirection.Up,
            AimDirection.UpRight => MoveDirection.DiagonalRightUp,
            AimDirection.RightUp => MoveDirection.RightUp,
            AimDirection.Right => MoveDirection.DiagonalRight,
            AimDirection.RightDown => MoveDirection.RightDown,
            AimDirection.DownRight => MoveDirection.DiagonalRightDown,
            AimDirection.Down => MoveDirection.Down,
            AimDirection.DownLeft => MoveDirection.DiagonalLeftDown,
            AimDirection.LeftDown => MoveDirection.LeftDown,
            _ => MoveDirection.None,
        };
    }

    /// <summary>
    /// Rotates the relative direction by the current aim and turns the result into a move
    /// direction. A value from 6 up is then replaced by one of the values below 6, chosen by the
    /// row and column parity of the current tile.
    /// </summary>
    public static MoveDirection ToMoveDirection(this RelativeAimDirection direction, AimDirection currentDirection, ClientTile currentTile)
    {
        int relativeDir = (int)direction + (int)currentDirection;
        // One subtraction wraps the sum, which is enough while both inputs are in 0–11; for
        // example 9 + 5 = 14 becomes 2.
        if (relativeDir >= 12)
            relativeDir -= 12;
        relativeDir = (int)((AimDirection)relativeDir).ToMoveDirection();
        if (relativeDir >= 6)
        {
            if (currentTile.GlobalTileCoordinates.Y % 2 == 0)
            {
                // Example: on an even row the value 8 becomes 3 for an even column and 2 for an
                // odd one.
                relativeDir = relativeDir switch
                {
                    6 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 0 : 1,
                    7 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 1 : 2,
                    8 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 3 : 2,
                    9 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 3 : 4,
                    10 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 4 : 5,
                    11 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 5 : 0,
                    _ => relativeDir,
                };
            }
            else
            {
                // Odd rows differ only for values 8–11; values 6 and 7 map the same way on both
                // row parities.
                relativeDir = relativeDir switch
                {
                    6 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 0 : 1,
                    7 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 1 : 2,
                    8 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 2 : 3,
                    9 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 4 : 3,
                    10 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 5 : 4,
                    11 => currentTile.GlobalTileCoordinates.X % 2 == 0 ? 0 : 5,
                    _ => relativeDir,
                };
            }
        }
        return (MoveDirection)relativeDir;
    }

    /// <summary>
    /// Several move directions collapse onto one aim, such as Up and DiagonalUp both giving Up, so
    /// the round trip is not one-to-one; unlisted values give None.
    /// </summary>
    public static AimDirection ToAimDirection(this MoveDirection direction)
    {
        return direction switch
        {
            MoveDirection.LeftUp => AimDirection.LeftUp,
            MoveDirection.Up => AimDirection.Up,
            MoveDirection.DiagonalUp => AimDirection.Up,
            MoveDirection.RightUp => AimDirection.RightUp,
            MoveDirection.RightDown => AimDirection.RightDown,
            MoveDirection.Down => AimDirection.Down,
            MoveDirection.LeftDown => AimDirection.LeftDown,
            MoveDirection.DiagonalLeftUp => AimDirection.UpLeft,
            MoveDirection.DiagonalRightUp => AimDirection.UpRight,
            MoveDirection.DiagonalRight => AimDirection.Right,
            MoveDirection.DiagonalRightDown => AimDirection.DownRight,
            MoveDirection.DiagonalDown => AimDirection.Down,
            MoveDirection.DiagonalLeftDown => AimDirection.DownLeft,
            MoveDirection.DiagonalLeft => AimDirection.Left,
            MoveDirection.Right => AimDirection.Right,
            MoveDirection.Left => AimDirection.Left,
            _ => AimDirection.None,
        };
    }
}
