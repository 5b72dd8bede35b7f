/*
 * One inventory slot: an item reference, a count and a busy deadline. Stacks merge into each other
 * up to the item's MaxStack. A use goes through the item's checks and hooks. A drop moves the
 * whole contents into a spawned drop object.
 */
using UnityEngine;

[System.Serializable]
public class InventoryStack
{
    [SerializeField]
    private InventoryItemSO reference;
    [SerializeField]
    private short stackSize = 0;
    /// <summary>
    /// Real time until which the stack counts as busy. It is set from aim.NextUse after each use.
    /// </summary>
    float nextTime = 0f;

    public InventoryItemSO Reference
    {
        get
        {
            return reference;
        }
        private set
        {
            reference = value;
        }
    }

    public short StackSize
    {
        get
        {
            return stackSize;
        }
        private set
        {
            stackSize = value;
        }
    }


    public bool IsFull()
    {
        // Precondition: Reference is set. TryAddStack calls this only after a reference exists.
        if (StackSize >= Reference.MaxStack)
            return true;
        return false;
    }


    public bool TryAddStack(InventoryStack otherStack)
    {
        if (Reference == null)
        {
            if (otherStack.Reference == null)
                return false;
            // An item with an empty FillmentName cannot start a stack in an empty slot.
            if (otherStack.Reference.FillmentName == "")
                return false;

            Reference = otherStack.Reference;
        }
        else
        {
            // Merging requires this item's FillmentName to equal the other item's ItemName.
            if (otherStack.Reference == null || Reference.FillmentName != otherStack.Reference.ItemName)
                return false;
            if (IsFull())
                return false;
        }
        short previousSize = StackSize;
        // Example: MaxStack 10, this stack holds 7 and the other holds 5. The size goes to 12 and
        // is capped at 10, so 3 move across and the other drops to 2.
        StackSize += otherStack.StackSize;
        if(IsFull())
        {
            StackSize = Reference.MaxStack;
        }
        otherStack.StackSize -= (short)(StackSize - previousSize);
        // A fully absorbed source is marked -1, which makes Inventory.TryAddStack stop offering it
        // to further stacks.
        if(otherStack.StackSize == 0)
        {
            otherStack.StackSize = -1;
        }
        return true;
    }


    public bool TryUse(CreatureAim aim)
    {
        if (Reference == null)
            return false;

        if (StackSize < Reference.ConsumePerUse)
            return false;
        if (!Reference.CanBeConsumed(aim))
            return false;
        if (IsBusy())
            return false;

        // The count drops before OnUse runs and nextTime is read after it, so a deadline the item
        // sets in OnUse applies to this stack.
        StackSize -= Reference.ConsumePerUse;
        Reference.OnUse(aim);
        nextTime = aim.NextUse;
        return true;
    }
    

    public bool IsBusy()
    {
        if (nextTime > Time.realtimeSinceStartup)
            return true;
        return false;
    }


    /// <summary>
    /// Attempt to drop this stack to the target tile.
    /// </summary>
    public bool TryDrop(ClientTile origin, ClientTile target)
    {
        if (Reference == null || target == null)
            return false;
        // Spawns a drop object from the pool on the target tile; origin is not used.
        Cobj_Item item = ObjectSpawner.instance.Spawn(ObjectSpawnPoolType.drop, 0, target) as Cobj_Item;
        if (item == null)
            return false;
        // The spawned item's stack takes this stack's reference and count, which leaves this stack
        // with no reference and size 0.
        item.Stack.LootOtherStack(this);
        return true;
    }


    public void LootOtherStack(InventoryStack otherStack)
    {
        Reference = otherStack.Reference;
        otherStack.Reference = null;
        StackSize = otherStack.StackSize;
        otherStack.StackSize = 0;
    }
}
