/*
 * A group of slots that the tree enters when Condition holds or is null. On exit,
 * ReturnToStartOnExit sends the search back to the first branch instead of on to the next branch.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BehaviourTreeBranch
{
    [SerializeField] private string name = "";

    [Tooltip("Alway true / accessible if null.")]
    [SerializeField] private ConditionNodeSO branchEnterCondition;
    [SerializeField] private bool returnToStartOnExit = true;
    [SerializeField] private List<BehaviourBranchSlot> branchSlots = new List<BehaviourBranchSlot>();

    public ConditionNodeSO Condition { get => branchEnterCondition; private set => branchEnterCondition = value; }
    public bool ReturnToStartOnExit { get => returnToStartOnExit; private set => returnToStartOnExit = value; }
    public List<BehaviourBranchSlot> BranchSlots { get => branchSlots; private set => branchSlots = value; }
}
