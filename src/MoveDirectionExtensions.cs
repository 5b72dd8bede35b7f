/*
 * Maps four directions to fixed alternatives: Left and Right become their diagonal forms, and
 * DiagonalUp and DiagonalDown become Up and Down. Any other direction is returned unchanged.
 */
using UnityEngine;

public static class MoveDirectionExtensions
{
    public static MoveDirection ToValidDirection(this MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Left:
                return MoveDirection.DiagonalLeft;
            case MoveDirection.Right:
                return MoveDirection.DiagonalRight;
            case MoveDirection.DiagonalUp:
                return MoveDirection.Up;
            case MoveDirection.DiagonalDown:
                return MoveDirection.Down;
            default:
                return direction;
        }
    }
}
