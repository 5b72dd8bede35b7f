/*
 * Walks a creature along a found path one tile at a time, lifting or dropping it with animation
 * curves. MoveToTarget replaces the queue with the new path and starts the first step. Each step
 * takes the list's last tile, so the path's next step must sit at the end. OnTargetReached chains
 * the following step until the queue runs dry, then disables the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatureMover : ObjectMover
{
    [SerializeField] private AnimationCurve jumpCurve = new AnimationCurve();
    [SerializeField] private AnimationCurve fallCurve = new AnimationCurve();

    private List<ClientTile> targetQueue = new List<ClientTile>();

    public void MoveToTarget(ClientTile _target, bool _cancelPreviousIfFail = false)
    {
        List<ClientTile> foundPath = new Pathfinder().FindPath(ClientObject.ParentTile, _target, MovementPassType, MaxIncreasePerTile);

        // An empty path leaves the current route running unless the caller asks to cancel it.
        if(foundPath.Count == 0)
        {
            if(_cancelPreviousIfFail)
            {
                targetQueue.Clear();
            }
            return;
        }

        targetQueue.Clear();

        targetQueue = foundPath;

        MoveToNextOnQueue();
    }

    private void MoveToNextOnQueue()
    {
        if(targetQueue.Count == 0)
        {
            return;
        }

        MoveToTile(targetQueue[targetQueue.Count - 1]);
        // The parent tile is switched as the step starts, not on arrival.
        ClientObject.SetParentTile(targetQueue[targetQueue.Count - 1]);

        targetQueue.RemoveAt(targetQueue.Count - 1);
    }

    protected override void MovementUpdate()
    {
        if(MovementAmount.y > 0)
        {
            transform.position = StartPoint + new Vector3(MovementAmount.x * Timer, MovementAmount.y * jumpCurve.Evaluate(Timer), MovementAmount.z * Timer);
        }
        else
        {
            transform.position = StartPoint + new Vector3(MovementAmount.x * Timer, MovementAmount.y * fallCurve.Evaluate(Timer), MovementAmount.z * Timer);
        }
    }

    protected override void OnTargetReached()
    {
        if(targetQueue.Count > 0)
        {
            MoveToNextOnQueue();
        }
        else
        {
            enabled = false;
        }
    }
}
