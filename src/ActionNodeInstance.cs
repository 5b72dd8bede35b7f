/*
 * Base for a running AI action: Setup binds it to a tree, which then calls Update until IsComplete
 * turns true.
 */
using UnityEngine;

public abstract class ActionNodeInstance
{
    public abstract bool IsComplete { get; protected set; }
    public abstract BehaviourTreeInstance Tree { get; protected set; }
    public Cobj_Creature Creature => Tree.Host.Creature;
    public IAiControllableCreature Host => Tree.Host;
    
    public abstract void Setup(BehaviourTreeInstance host);
    public abstract void Update();
}
