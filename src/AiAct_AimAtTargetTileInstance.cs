/*
 * Turns the creature's aim onto the tree's target tile. Each update with an idle input handler
 * counts as one try: the action completes when the aim already rests on the tile, and otherwise it
 * queues one aim input. After MaxTries tries it completes even without a hit.
 */
using UnityEngine;

public class AiAct_AimAtTargetTileInstance : ActionNodeInstance
{
    private byte tryCounter = 0;
    public AiAct_AimAtTargetTileSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        tryCounter = 0;
    }

    public override void Update()
    {
        if (Host.InputHandler.IsBusy())
            return;
        CheckTarget();
    }

    private void CheckTarget()
    {
        if (Host.Aim.AimTarget == Tree.Properties.targetTile)
        {
            IsComplete = true;
        }
        else
        {
            // The vector is the creature's location minus the target's, so the index starts as the
            // direction pointing from the target back toward the creature.
            int index = (int)AimDirectionExtensions.VectorToAimDirection(Host.ParentTile.GlobalLocation - Tree.Properties.targetTile.GlobalLocation, 180f);
            if(Vector2.Distance(Host.ParentTile.GlobalLocation, Tree.Properties.targetTile.GlobalLocation) < Vector2.Distance(Host.ParentTile.GlobalLocation, Host.Aim.AimTarget.GlobalLocation))
            {
                // A target nearer than the aim target needs the opposite direction, which shortens
                // the aim. Adding 6 and wrapping at 12 selects it, for example 8 becomes 14 and then 2.
                index += 6;
                if (index >= 12)
                    index -= 12;
            }

            Host.InputReceiver.AddInputEvent(new InputEvent(InputEventType.aim, index, true, true));
        }

        tryCounter++;
        // The counter is already 1 on the first check, so a MaxTries of 0 or 1 ends the action
        // after that check.
        if (tryCounter >= Reference.MaxTries)
            IsComplete = true;
    }
}
