/*
 * Fires once: Setup queues a single inventory-use input, and the action completes on the first
 * update in which the input handler is no longer busy.
 */
using UnityEngine;

public class AiAct_ShootTargetTileInstance : ActionNodeInstance
{
    public AiAct_ShootTargetTileSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        Host.InputReceiver.AddInputEvent(new InputEvent(InputEventType.inventoryUse, -1, true, true));
    }

    public override void Update()
    {
        if (Host.InputHandler.IsBusy())
            return;
        IsComplete = true;
    }
}
