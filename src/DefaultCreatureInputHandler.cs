/*
 * Drains the input receiver's event stack, dispatching each event by type to the mover, aim,
 * inventory or a team switch. Handlers return true when an event is finished and false when it
 * should stay, and events left in the stack are tried again on the next call. Several handlers
 * treat a busy creature as finished, so such events are dropped rather than deferred.
 */
using UnityEngine;

public class DefaultCreatureInputHandler : CreatureInputHandler
{
    [SerializeField] private Cobj_HumanoidCreature ClientCreature;
    [SerializeField] private CreatureMover mover;
    [SerializeField] private CreatureAim aim;
    [SerializeField] private Inventory inventory;

    public override void HandleInputs()
    {
        bool _success = true;
        // Walking from the end keeps RemoveAt from shifting indices still to be visited.
        for (int i = inputReceiver.InputEventStack.Count - 1; i >= 0; i--)
        {
            // Events that do not wait if busy start as successful and are removed even when their
            // handler returns false; only waiting events can stay queued.
            _success = !inputReceiver.InputEventStack[i].WaitIfBusy;
            switch (inputReceiver.InputEventStack[i].InputEventType)
            {
                case InputEventType.moveToDirection:
                    if (MoveToDirection(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                case InputEventType.moveToTile:
                    if (MoveToTile(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                case InputEventType.aim:
                    if (ChangeAim(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                case InputEventType.drop:
                    if (DropInventorySlot(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                case InputEventType.inventoryMove:
                    if (SwitchInventorySlot(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                case InputEventType.inventoryUse:
                    if (UseInventorySlot(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                case InputEventType.switchPlayer:
                    if (SwitchPlayer(inputReceiver.InputEventStack[i]))
                        _success = true;
                    break;
                default:
                    // Unknown event types are discarded.
                    _success = true;
                    break;
            }
            if (_success)
            {
                inputReceiver.InputEventStack.RemoveAt(i);
            }
        }
    }

    public bool MoveToDirection(InputEvent _e)
    {
        // An empty list is consumed as a no-op.
        if (_e.Parameters.Count == 0)
            return true;
        // A busy creature drops the move before the wait flag is checked; when only the mover is
        // still enabled, a waiting event stays queued and any other is dropped.
        if (IsBusy())
            return true;
        if (mover.enabled && _e.WaitIfBusy)
            return false;
        if (mover.enabled)
            return true;
        // One parameter is a MoveDirection; two are read as an x/y vector and converted.
        if (_e.Parameters.Count < 2)
            mover.MoveToDirection((MoveDirection)_e.Parameters[0]);
        else
            mover.MoveToDirection(new Vector2(_e.Parameters[0], _e.Parameters[1]).VectorToMoveDirection());

        return true;
    }

    public bool MoveToTile(InputEvent _e)
    {
        if (_e.Parameters.Count < 4)
            return true;
        // Fewer than four parameters is consumed without a move; each parameter is narrowed to a
        // byte for LocationData.
        mover.MoveToTarget(new LocationData((byte)_e.Parameters[0], (byte)_e.Parameters[1], (byte)_e.Parameters[2], (byte)_e.Parameters[3]).ClientTile, true);
        return true;
    }

    public bool SwitchInventorySlot(InputEvent _e)
    {
        if (_e.Parameters.Count < 1)
            return true;
        // Only a busy mover defers a slot change, and only a waiting event survives the deferral.
        if (mover.IsBusy())
            return false;
        inventory.ChangeSlot(_e.Parameters[0]);
        return true;
    }

    public bool UseInventorySlot(InputEvent _e)
    {
        if (IsBusy())
            return true;
        inventory.Use(aim);
        return true;
    }

    public bool DropInventorySlot(InputEvent _e)
    {
        // Drops toward the adjacent tile along the aim, with no busy check.
        inventory.Drop(aim.ClientObject.ParentTile, aim.GetFurthestValidTileAtAimDirection(1));
        return true;
    }

    public bool ChangeAim(InputEvent _e)
    {
        if (_e.Parameters.Count < 1)
            return true;
        if (IsBusy())
            return true;
        // One parameter is read as an AimDirection, two as an x/y vector.
        if (_e.Parameters.Count < 2)
            aim.AddInput((AimDirection)_e.Parameters[0]);
        else
            aim.AddInput(new Vector2(_e.Parameters[0], _e.Parameters[1]));

        return true;
    }

    public bool SwitchPlayer(InputEvent _e)
    {
        if (_e.Parameters.Count < 1)
            return true;
        // An AI-controlled creature ignores switch requests; otherwise its controller goes to the
        // teammate chosen by the parameter, and a missing teammate makes this a no-op.
        if (ClientCreature.IsAIController())
            return true;

        Cobj_HumanoidCreature _target = GameManager.instance.GetTeamMate(_e.Parameters[0]);
        if (_target == null)
            return true;
        _target.TakeControl(ClientCreature.Controller);
        Cameraman.instance.PlaySwitchSound();
        return true;
    }

    public override bool IsBusy()
    {
        // Busy when any of mover, aim or the selected inventory stack is busy.
        if (mover.IsBusy())
            return true;
        if (aim.IsBusy())
            return true;
        if (inventory.SelectedStack.IsBusy())
            return true;
        return false;
    }
}
