/*
 * Flies a projectile tile by tile in one direction, tracking its height in sub-units
 * (heightSubsize per height step) on a straight slope from the launch height, raised by
 * heightOffset. Each reached tile advances the distance and recomputes the height; the projectile
 * is killed past maxDistance, when its height is no longer above its tile's ground, or when a move
 * fails.
 */
using UnityEngine;

public class ProjectileMover : ObjectMover
{
    [SerializeField] private short heightOffset = 4;
    [SerializeField] private short maxDistance = 20;
    [SerializeField] private short heightSubsize = 10;

    private short StartHeight { get; set; } = 0;
    private short CurrentHeight { get; set; } = 0;
    private float HeightChangePerTile { get; set; } = 0;
    private short CurrentDistance { get; set; } = 0;

    public void ShootAt(ClientTile _targetTile, MoveDirection _direction, short _distance)
    {
        // Example with launch tile 2, target 4, distance 4 and default fields: max increase 6,
        // change per tile 20 / 4 = 5, start height 60, first height 65.
        MaxIncreasePerTile = (byte)Mathf.Clamp(_targetTile.CurrentHeight - ClientObject.ParentTile.CurrentHeight + heightOffset, 0, 255);
        HeightChangePerTile = (float)((_targetTile.CurrentHeight - ClientObject.ParentTile.CurrentHeight) * heightSubsize) / _distance;
        StartHeight = (short)((ClientObject.ParentTile.CurrentHeight + heightOffset) * heightSubsize);
        CurrentDistance = 1;
        CurrentHeight = (short)(StartHeight + Mathf.CeilToInt(HeightChangePerTile * CurrentDistance));
        MoveToDirection(_direction);
        OverrideMovementAmountY();
        StartPoint = new Vector3(StartPoint.x, StartPoint.y + heightOffset * StaticValues.HeightMultiplier, StartPoint.z);
    }

    protected override void MovementUpdate()
    {
        transform.position = StartPoint + new Vector3(MovementAmount.x * Timer, MovementAmount.y * Timer, MovementAmount.z * Timer);
    }

    protected override void OnTargetReached()
    {
        CurrentDistance++;
        if (CurrentDistance > maxDistance)
        {
            Kill();
            return;
        }
        // Rounded up, as in ShootAt and OverrideMovementAmountY.
        CurrentHeight = (short)(StartHeight + Mathf.CeilToInt(HeightChangePerTile * CurrentDistance));
        // With ground height 3 the limit is 30, so a height of 30 or less kills the projectile.
        if (!(CurrentHeight > ClientObject.ParentTile.CurrentHeight * heightSubsize))
        {
            Kill();
            return;
        }
        MoveToDirection(Direction);
        OverrideMovementAmountY();
    }

    private void OverrideMovementAmountY()
    {
        // The vertical step is this tile's height minus the previous one's in sub-units, scaled to
        // world units; in the example 65 − 60 = 5.
        MovementAmount = new Vector3(MovementAmount.x,
             (CurrentHeight - (StartHeight + Mathf.CeilToInt(HeightChangePerTile * (CurrentDistance - 1)))) * (StaticValues.HeightMultiplier / heightSubsize),
             MovementAmount.z);
    }
    public override void UpdateObjectHeight()
    {
        // The division is integer, so 65 sub-units become height 6.
        ClientObject.ObjectHeight = (byte)Mathf.CeilToInt(Mathf.Clamp(CurrentHeight / heightSubsize, 0, 255));
    }

    protected override void OnMovementFail()
    {
        Kill();
    }
}
