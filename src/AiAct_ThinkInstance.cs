/*
 * Waits by counting its own updates and completes once the count exceeds Frames. With Frames 1 it
 * finishes on the second update; with Frames 0 it finishes on the first.
 */
using UnityEngine;

public class AiAct_ThinkInstance : ActionNodeInstance
{
    private short thinkCounter = 0;

    public AiAct_ThinkSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        thinkCounter = 0;
    }

    public override void Update()
    {
        thinkCounter++;
        if (thinkCounter > Reference.Frames)
        {
            IsComplete = true;
        }
    }
}
