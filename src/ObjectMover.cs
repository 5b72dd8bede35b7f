/*
 * Abstract mover that steps an object one tile at a time. MoveToDirection resolves the direction,
 * alternating axes for some inputs, adds DirectionOffset and asks Pathfinder whether the move is
 * allowed. On success it starts an interpolation and reparents the object to the new tile.
 * LateUpdate runs Timer from 0 to 1 at MovementSpeed per second, calls the subclass MovementUpdate
 * every frame and OnTargetReached once at the end, then disables the component.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ObjectMover : MonoBehaviour
{
    [Tooltip("Object can't move to a tile if target tile has any object with a BlockMask containing the same type.")]
    [SerializeField]
    private ObjectMovementFlag movementPassType = ObjectMovementFlag.Walk;
    [SerializeField]
    private float movementSpeed = 1f;
    [SerializeField]
    private byte maxIncreasePerTile = 1;
    [SerializeField]
    private ClientObject clientObject;
    [SerializeField]
    private UnityEvent onKill = new UnityEvent();


    /// <summary>
    /// Real time before which IsBusy reports true. MoveToTile sets it one step's duration ahead.
    /// </summary>
    protected float NextUse { get; set; } = 0f;
    protected MoveDirection Direction { get; private set; }
    /// <summary>
    /// StartPoint and MovementAmount are set by MoveToTile for subclasses to interpolate with
    /// Timer.
    /// </summary>
    protected Vector3 StartPoint { get; set; }
    protected Vector3 MovementAmount { get; set; }
    /// <summary>
    /// Progress of the current step from 0 to 1; LateUpdate advances and clamps it.
    /// </summary>
    protected float Timer { get; private set; }
    /// <summary>
    /// offset to apply to direction
    /// </summary>
    public int DirectionOffset { get; set; }


    public ClientObject ClientObject
    {
        get
        {
            return clientObject;
        }
    }

    /// <summary>
    /// Object can't move to a tile if target tile has any object with a BlockMask containing the same type.
    /// </summary>
    public ObjectMovementFlag MovementPassType
    {
        get
        {
            return movementPassType;
        }
        set
        {
            movementPassType = value;
        }
    }

    protected float MovementSpeed
    {
        get
        {
            return movementSpeed;
        }
        set
        {
            movementSpeed = value;
        }
    }

    protected byte MaxIncreasePerTile
    {
        get
        {
            return maxIncreasePerTile;
        }
        set
        {
            maxIncreasePerTile = value;
        }
    }


    protected abstract void MovementUpdate();
    protected abstract void OnTargetReached();


    protected virtual void OnValidate() { }


    public bool IsBusy()
    {
        if (NextUse > Time.realtimeSinceStartup)
            return true;
        return false;
    }

    /// <summary>
    /// Moves object to the current tile it's on. Useful to snap back to a given tile in case of recent teleport.
    /// </summary>
    public void MoveToOwnTile()
    {
        MoveToTile(ClientObject.ParentTile);
    }


    protected void MoveToTile(ClientTile _targetTile)
    {
        StartPoint = transform.position;
        MovementAmount = _targetTile.GlobalPosition - StartPoint;
        // Starting at minus one frame means the first LateUpdate lands at 0 when the speed is 1.
        // Any negative result is clamped to 0 there.
        Timer = -Time.deltaTime;
        // A step lasts 1/movementSpeed seconds, so with speed 2 the next move is allowed 0.5 s
        // later.
        NextUse = Time.realtimeSinceStartup + (1f / movementSpeed);
        // Enabling the component lets LateUpdate run. It disables itself when the step completes.
        enabled = true;
    }


    public void MoveToDirection(MoveDirection _direction)
    {
        // Direction keeps the resolved value after the switch below, and subclasses can read it.
        Direction = _direction;
        switch (_direction)
        {
            case MoveDirection.None:
                return;
            //Left and Right can't be used by themselves and will switch axis every 2nd input.
            case MoveDirection.Left:
                // upRight flips on each of these inputs. Starting from false, two Left presses
                // give LeftDown, then LeftUp.
                if (upRight)
                    Direction = MoveDirection.LeftUp;
                else
                    Direction = MoveDirection.LeftDown;
                upRight = !upRight;
                break;
            case MoveDirection.Right:
                if (upRight)
                    Direction = MoveDirection.RightUp;
                else
                    Direction = MoveDirection.RightDown;
                upRight = !upRight;
                break;
            case MoveDirection.DiagonalUp:
                if (upRight)
                    Direction = MoveDirection.DiagonalRightUp;
                else
                    Direction = MoveDirection.DiagonalLeftUp;
                upRight = !upRight;
                break;
            case MoveDirection.DiagonalDown:
                if (upRight)
                    Direction = MoveDirection.DiagonalRightDown;
                else
                    Direction = MoveDirection.DiagonalLeftDown;
                upRight = !upRight;
                break;
            default:
                break;
        }
        // Values below 6 are taken as straight directions and 6 to 11 as diagonals, and the offset
        // rotates within the same group. Straight 4 with offset 3 gives 7, wrapped to 1. Diagonal
        // 10 with offset 3 gives 13, wrapped to 7.
        int direction = (int)Direction;

        if (direction < 6)
        {
            direction += DirectionOffset;

            if (direction >= 6)
                direction -= 6;
        }
        else
        {
            direction += DirectionOffset;

            if (direction >= 6 + 6)
                direction -= 6;
        }

        // The neighbouring tile one step away in the final direction index is the move target.
        TryToMoveToTile(ClientObject.ParentTile.TileLocation.GetSurroundingClientTile(direction, 1), direction);
    }
    /// <summary>
    /// Shared toggle for the alternating axis choice; it starts false.
    /// </summary>
    bool upRight = false;


    /// <summary>
    /// Attempts to move the object to a given 
    /// </summary>
    void TryToMoveToTile(ClientTile _targetTile, int _direction)
    {
        // Straight and diagonal moves use separate Pathfinder checks, both bounded by
        // MovementPassType and MaxIncreasePerTile. On refusal OnMovementFail runs and nothing
        // moves.
        if (_direction < 6)
        {
            if (!Pathfinder.CanMoveTo(clientObject.ParentTile, _targetTile, MovementPassType, MaxIncreasePerTile))
            {
                OnMovementFail();
                return;
            }
        }
        else
        {
            if (!Pathfinder.CanMoveToDiagonal(clientObject.ParentTile, _targetTile, _direction, MovementPassType, MaxIncreasePerTile))
            {
                OnMovementFail();
                return;
            }
        }
        // The interpolation starts before the parent tile changes, so StartPoint is the current
        // position and the target is the new tile's position.
        MoveToTile(_targetTile);

        clientObject.SetParentTile(_targetTile);
    }


    protected virtual void LateUpdate()
    {
        // Timer grows by MovementSpeed per second, so a step takes 1/MovementSpeed seconds, which
        // matches NextUse.
        Timer += Time.deltaTime * MovementSpeed;

        if (Timer < 0f)
        {
            Timer = 0f;
        }
        if (Timer >= 1f)
        {
            // Timer is pinned at 1 and the component disabled before the final MovementUpdate and
            // OnTargetReached. The last update therefore sees Timer 1, and a move started from
            // OnTargetReached can enable the component again.
            Timer = 1f;
            enabled = false;
            MovementUpdate();
            OnTargetReached();
        }
        else
        {
            MovementUpdate();
        }
    }

    /// <summary>
    /// What happens when this creature can't move to the target tile for specific reason.
    /// </summary>
    protected virtual void OnMovementFail() { }


    public virtual void UpdateObjectHeight()
    {
        // Converts world height to a tile height byte: y divided by HeightMultiplier, clamped to 0
        // through 255 and rounded.
        ClientObject.ObjectHeight = (byte)Mathf.RoundToInt(Mathf.Clamp(transform.position.y / StaticValues.HeightMultiplier, 0, 255));
    }


    protected void Kill()
    {
        // onKill fires before the despawn. Disabling the component stops any step in progress.
        onKill.Invoke();
        ClientObject.Despawn();
        enabled = false;
    }
}
