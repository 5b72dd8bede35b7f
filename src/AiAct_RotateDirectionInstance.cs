/// <summary>
/// Queues one aim input during Setup. A relative direction is turned into a move direction from the
/// current aim and tile, then back into an aim direction; otherwise the fixed direction is sent as
/// it is. The action completes on the first update in which the mover is disabled.
/// </summary>
public class AiAct_RotateDirectionInstance : ActionNodeInstance
{
    public AiAct_RotateDirectionSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        if (Reference.UseRelativeDirection)
        {
            Host.InputReceiver.AddInputEvent(InputEventType.aim, (int)Reference.RelativeDirection.ToMoveDirection(Creature.Aim.CurrentAimDirection, Creature.ParentTile).ToAimDirection(), true, true);
        }
        else
        {
            Host.InputReceiver.AddInputEvent(InputEventType.aim, (int)Reference.StaticDirection, true, true);
        }
    }

    public override void Update()
    {
        if (!Creature.Mover.enabled)
        {
            IsComplete = true;
        }
    }
}
