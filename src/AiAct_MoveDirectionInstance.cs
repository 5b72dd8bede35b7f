/// <summary>
/// Queues one move input during Setup, either relative to the creature's current aim and tile or in
/// a fixed direction. It then completes on the first update in which the mover is disabled.
/// </summary>
public class AiAct_MoveDirectionInstance : ActionNodeInstance
{
    public AiAct_MoveDirectionSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        if (Reference.UseRelativeDirection)
        {
            Host.InputReceiver.AddInputEvent(InputEventType.moveToDirection, (int)Reference.RelativeDirection.ToMoveDirection(Creature.Aim.CurrentAimDirection, Creature.ParentTile), true, true);
        }
        else
        {
            Host.InputReceiver.AddInputEvent(InputEventType.moveToDirection, (int)Reference.StaticDirection.ToMoveDirection(), true, true);
        }
    }

    public override void Update()
    {
        // If the mover is already disabled on the first update, the action ends at once.
        if (!Creature.Mover.enabled)
        {
            IsComplete = true;
        }
    }
}
