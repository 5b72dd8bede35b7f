/// <summary>
/// Steps through the pattern, issuing the next move each time the mover becomes disabled.
/// </summary>
public class AiAct_MovePatternInstance : ActionNodeInstance
{
    (int, int) counter = (0, -1);

    public AiAct_MovePatternSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        counter = (0, -1);
        // Issues the first move straight away instead of waiting for a disabled mover.
        CheckNextStep();
    }

    public override void Update()
    {
        if (!Creature.Mover.enabled)
        {
            CheckNextStep();
        }
    }

    private void CheckNextStep()
    {
        counter.Item2++; //  increase how far in the series you are.

        // Example with counts 2 and 1: steps run (0,0), (0,1), (1,0), and then Item1 reaches 2, so
        // the action completes.
        if (counter.Item1 < Reference.Pattern.Count && counter.Item2 >= Reference.Pattern[counter.Item1].Count) //  Check if you've done enough steps from a series.
        {
            counter.Item2 = 0;
            counter.Item1++; //  If you've done enough steps from series, increase series.
        }

        if (counter.Item1 >= Reference.Pattern.Count) //  if there isn't any more moves to do, stop the action.
        {
            IsComplete = true;
            return;
        }

        if (Reference.Pattern[counter.Item1].UseRelativeDirection)
        {
            Host.InputReceiver.AddInputEvent(InputEventType.moveToDirection, (int)Reference.Pattern[counter.Item1].RelativeDirection.ToMoveDirection(Creature.Aim.CurrentAimDirection, Creature.ParentTile), true, true);
        }
        else
        {
            Host.InputReceiver.AddInputEvent(InputEventType.moveToDirection, (int)Reference.Pattern[counter.Item1].StaticDirection.ToMoveDirection(), true, true);
        }
    }
}
