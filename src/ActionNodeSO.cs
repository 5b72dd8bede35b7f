/*
 * Asset type whose subclasses build a new running action for a given tree.
 */
using UnityEngine;

public abstract class ActionNodeSO : ScriptableObject
{
    public abstract ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host);
}
