/*
 * Asset type for a yes-or-no test that reads a running tree's state.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ConditionNodeSO : ScriptableObject
{
    public abstract bool IsTrue(BehaviourTreeInstance host);
}
