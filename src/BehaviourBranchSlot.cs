/*
 * One step of a branch. The tree checks Condition and runs Action until it completes, without
 * rechecking the condition. The two flags decide whether a failed condition or a finished action
 * leaves the branch instead of moving on to the next slot.
 */
using UnityEngine;

[System.Serializable]
public class BehaviourBranchSlot
{
    [SerializeField] private string name = "";
    
    [Tooltip("Alway true / accessible if null.")]
    [SerializeField] private ConditionNodeSO branchSlotCondition;

    [Tooltip("Exits the branch if condition isn't met. Else skips and tries next slot in the branch.")]
    [SerializeField] private bool exitBranchIfFalse = false;
    [SerializeField] private ActionNodeSO action;

    [SerializeField] private bool exitBranchIfComplete = false;


    public ConditionNodeSO Condition { get => branchSlotCondition; private set => branchSlotCondition = value; }

    public bool ExitBranchIfFalse { get => exitBranchIfFalse; private set => exitBranchIfFalse = value; }

    public ActionNodeSO Action { get => action; private set => action = value; }

    public bool ExitBranchIfComplete { get => exitBranchIfComplete; private set => exitBranchIfComplete = value; }
}
