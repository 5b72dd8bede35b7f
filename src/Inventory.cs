/*
 * Holds a list of stacks with one selected slot. Changing the slot wraps around the list, and use
 * and drop act on the selected stack. An incoming stack is offered to the stacks in list order
 * until it is fully absorbed. The OnUse event fires only after a successful use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

public class Inventory : MonoBehaviour
{
    [SerializeField]
    private UnityEvent OnUse = new UnityEvent();
    [SerializeField]
    private List<InventoryStack> stacks = new List<InventoryStack>();


    public int SelectedSlot { get; set; } = 0;


    public List<InventoryStack> Stacks
    {
        get
        {
            return stacks;
        }
        set
        {
            stacks = value;
        }
    }


    public InventoryStack SelectedStack
    {
        get
        {
            // Indexes Stacks directly, so SelectedSlot must lie inside the list. ChangeSlot keeps
            // it there; code that sets the property must do the same.
            return Stacks[SelectedSlot];
        }
    }


    public short SelectedDistance()
    {
        if (SelectedStack.Reference == null)
            return 0;

        return SelectedStack.Reference.ConsumeDistance;
    }


    public void ChangeSlot(int direction)
    {
        // Only the sign of direction counts, so any positive value moves one slot. With 5 stacks,
        // slot 4 plus one wraps to 0 and slot 0 minus one wraps to 4.
        SelectedSlot += Math.Sign(direction);

        if (SelectedSlot < 0)
        {
            SelectedSlot = Stacks.Count - 1;
        }
        else if (SelectedSlot >= Stacks.Count)
        {
            SelectedSlot = 0;
        }

        if(SelectedStack.Reference != null)
            Debug.Log(string.Format("Selected {0}: {1}", SelectedSlot, SelectedStack.Reference.ItemName));
        else
            Debug.Log(string.Format("Selected {0}: {1}", SelectedSlot, null));
    }


    /// <summary>
    /// Attempts to add the given stack to this inventory.
    /// </summary>
    public bool TryAddStack(InventoryStack otherStack)
    {
        // Becomes true if any stack took part of the incoming stack, even when some of it is left
        // over.
        bool result = false;
        foreach (InventoryStack stack in stacks)
        {
            if (stack.TryAddStack(otherStack))
                result = true;
            // InventoryStack.TryAddStack sets the incoming size to -1 once it is fully absorbed,
            // which ends the loop. Otherwise the remainder is offered to the later stacks.
            if (otherStack.StackSize < 0)
                break;
        }
        return result;
    }


    public bool Use(CreatureAim aim)
    {
        if (SelectedStack.TryUse(aim))
        {
            // Fires only when the stack accepted the use, after the item's OnUse has run.
            OnUse.Invoke();
            return true;
        }
        return false;
    }


    public bool Drop(ClientTile origin, ClientTile target)
    {
        return SelectedStack.TryDrop(origin, target);
    }


    public void DropAll(ClientTile origin, ClientTile target)
    {
        // Every stack is offered to the same target tile. Empty stacks return false inside TryDrop
        // and stay as they are.
        foreach (InventoryStack stack in Stacks)
        {
            stack.TryDrop(origin, target);
        }
    }
}
