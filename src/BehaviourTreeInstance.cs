/*
 * Runs a behaviour tree asset for one creature. Each update walks from the current branch and slot
 * to the next ones whose conditions pass and creates that slot's action. It then keeps updating
 * that action until it completes. CalculateSlot, CalculateBranch and ReturnToBranch call each
 * other recursively, and conditionTries caps the steps in one update, so a tree in which nothing
 * passes halts for that update and resumes from the same place next time.
 */
using System;
using UnityEngine;

[Serializable]
public class BehaviourTreeInstance
{
    /// <summary>
    /// The pair is the branch index and slot index; -1 means before the first, so the first
    /// increments land on 0.
    /// </summary>
    private (int, int) currentBehaviourTreeSlot = (-1, -1);
    private ActionNodeInstance currentAction = null;
    private byte conditionTries = 0;

    public BehaviourTreeSO Tree { get; private set; }
    public IAiControllableCreature Host { get; private set; }
    public BehaviourProperties Properties { get; set; } = new BehaviourProperties();
    private BehaviourTreeBranch SelectedBranch
    {
        get
        {
            // An index out of range in either direction gives null, which callers treat as past
            // the end.
            if (Tree.BehaviourTree.Count <= currentBehaviourTreeSlot.Item1 || currentBehaviourTreeSlot.Item1 < 0)
                return null;
            return Tree.BehaviourTree[currentBehaviourTreeSlot.Item1];
        }
    }
    private BehaviourBranchSlot SelectedSlot
    {
        get
        {
            if (SelectedBranch == null)
                return null;
            if (SelectedBranch.BranchSlots.Count <= currentBehaviourTreeSlot.Item2 || currentBehaviourTreeSlot.Item2 < 0)
                return null;
            return Tree.BehaviourTree[currentBehaviourTreeSlot.Item1].BranchSlots[currentBehaviourTreeSlot.Item2];
        }
    }

    /// <summary>
    /// Shared data: the search action writes the objects and target tile, aim and move actions read
    /// targetTile, and HasTarget reads the objects.
    /// </summary>
    public class BehaviourProperties
    {
        public ClientTile targetTile { get; set; } = null;
        public ClientObject enemyObject { get; set; } = null;
        public ClientObject teamObject { get; set; } = null;
    }

    public BehaviourTreeInstance(BehaviourTreeSO tree, IAiControllableCreature host)
    {
        Tree = tree;
        Host = host;
    }

    public void Update()
    {
        conditionTries = 0;
        CalculateSlot();
    }

    private void CalculateSlot()
    {
        conditionTries++;
        // With the default cap of 20, the walk stops at the twenty-first step and keeps its
        // position for the next update.
        if (conditionTries > Tree.MaxConditionChecksPerFrame)
        {
            return;
        }

        //If action is null, select a slot.
        if (currentAction == null || SelectedSlot == null)
        {
            // The index moves to the next slot before any check, so a finished slot is not picked
            // again in place.
            currentBehaviourTreeSlot.Item2++;

            if (SelectedSlot == null)
            {
                ReturnToBranch();
                return;
            }

            //If class is null, consider the condition met.
            if (SelectedSlot.Condition == null)
            {
                SetNewBehaviour();
            }
            else if (SelectedSlot.Condition.IsTrue(this)) //If condition is met, execute the action.
            {
                SetNewBehaviour();
            }
            else if (SelectedSlot.ExitBranchIfFalse) //If conditions isn't met and the slot says so, leave the branch.
            {
                ReturnToBranch();
            }
            else //If conditions isn't met, calculate slot again.
            {
                currentAction = null; //Reset last action.
                CalculateSlot();
            }
        }
        else if (!currentAction.IsComplete) //If action isn't completed, update it.
        {
            // A running action is never interrupted, because no branch or slot condition is
            // rechecked until it completes.
            UpdateBehaviour();
        }
        else //If action is complete
        {
            if (SelectedSlot.ExitBranchIfComplete)
            {
                ReturnToBranch();
            }
            else
            {
                // Dropping the finished action in the same update lets the next slot be chosen and
                // its action created in that update.
                currentAction = null; //Reset last action.
                CalculateSlot();
            }
        }
    }

    private void ReturnToBranch()
    {
        if (SelectedBranch == null)
        {
            CalculateFromBegin();
        }
        else if (SelectedBranch.ReturnToStartOnExit)
        {
            CalculateFromBegin();
        }
        else
            CalculateBranch();
    }

    private void CalculateFromBegin()
    {
        currentBehaviourTreeSlot = (-1, -1);
        CalculateBranch();
    }

    private void CalculateBranch()
    {
        conditionTries++;
        if (conditionTries > Tree.MaxConditionChecksPerFrame)
        {
            return;
        }

        // Each call tries the next branch. Passing the last branch wraps to branch 0 through
        // CalculateFromBegin, so the loop ends only on a passing branch or at the step cap. An
        // empty tree spins until the cap.
        currentBehaviourTreeSlot.Item1++;

        if (SelectedBranch == null)
        {
            CalculateFromBegin();
            return;
        }

        //If class is null, consider the condition met.
        if (SelectedBranch.Condition == null)
        {
            // Slot index -1 makes CalculateSlot's increment start at slot 0.
            currentBehaviourTreeSlot.Item2 = -1;
            CalculateSlot();
        }
        else if (SelectedBranch.Condition.IsTrue(this)) //If condition is met, execute the slot.
        {
            currentBehaviourTreeSlot.Item2 = -1;
            CalculateSlot();
        }
        else //If conditions isn't met, calculate branch again.
        {
            CalculateBranch();
        }
    }

    private void SetNewBehaviour()
    {
        // A new instance is built for each selection and set up by its asset, so no state carries
        // over from an earlier run of the same slot.
        currentAction = SelectedSlot.Action.GetNewAiAction(this);
    }

    private void UpdateBehaviour()
    {
        currentAction.Update();
    }
}
