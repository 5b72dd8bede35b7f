using UnityEngine;

/// <summary>
/// Holds its Reference and tree, and marks itself incomplete at Setup.
/// </summary>
public class AiAct_MoveTowardsTileInstance : ActionNodeInstance
{
    public AiAct_MoveTowardsTileSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
    }

    public override void Update()
    {

    }

    private void CheckIfTargetWithinRange()
    {
        
    }
}
