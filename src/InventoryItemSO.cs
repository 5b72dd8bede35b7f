/*
 * Base asset for item definitions. It carries display data and the stacking and consumption
 * settings that InventoryStack and Inventory read. Subclasses override two virtual hooks to gate a
 * use and to perform it. The protected setters let subclasses change these values.
 */
using UnityEngine;

public abstract class InventoryItemSO : ScriptableObject
{
    [SerializeField]
    private string itemName;
    [SerializeField]
    private InventoryItemClass itemClass = InventoryItemClass.none;
    [SerializeField]
    private Sprite icon;
    /// <summary>
    /// If empty, considered as fillment which cannot be stored without other item.
    /// </summary>
    [Space(20)]
    [Tooltip("If empty, considered as fillment which cannot be stored without other item. Set same as name if 'regular stackable'")]
    [SerializeField]
    private string fillmentName;
    /// <summary>
    /// Cap used by InventoryStack.IsFull and TryAddStack when stacks merge.
    /// </summary>
    [Range(1, 10000)]
    [SerializeField]
    private short maxStack = 1;
    /// <summary>
    /// Amount InventoryStack.TryUse subtracts per use. A stack holding less than this cannot be
    /// used.
    /// </summary>
    [SerializeField]
    private short consumePerUse = 1;
    /// <summary>
    /// Returned by Inventory.SelectedDistance for the selected item; an empty slot gives 0.
    /// </summary>
    [SerializeField]
    private short consumeDistance = 1;

    public string ItemName
    {
        get
        {
            return itemName;
        }
        protected set
        {
            itemName = value;
        }
    }

    public InventoryItemClass ItemClass
    {
        get
        {
            return itemClass;
        }
        protected set
        {
            itemClass = value;
        }
    }

    public Sprite Icon
    {
        get
        {
            return icon;
        }
        protected set
        {
            icon = value;
        }
    }

    /// <summary>
    /// An empty stack adopts an incoming item only if this value is not empty. A filled stack
    /// accepts another item only when its own FillmentName equals that item's ItemName.
    /// </summary>
    public string FillmentName
    {
        get
        {
            return fillmentName;
        }
        protected set
        {
            fillmentName = value;
        }
    }

    public short MaxStack
    {
        get
        {
            return maxStack;
        }
        protected set
        {
            maxStack = value;
        }
    }

    public short ConsumePerUse
    {
        get
        {
            return consumePerUse;
        }
        protected set
        {
            consumePerUse = value;
        }
    }

    public short ConsumeDistance
    {
        get
        {
            return consumeDistance;
        }
        protected set
        {
            consumeDistance = value;
        }
    }


    /// <summary>
    /// Checked by InventoryStack.TryUse after the amount check and before the busy check. Returning
    /// false leaves the stack unchanged.
    /// </summary>
    public virtual bool CanBeConsumed(CreatureAim aim) { return true; }


    /// <summary>
    /// Called by TryUse after the amount has been subtracted. Overrides may set aim.NextUse, which
    /// the stack then uses as its busy deadline.
    /// </summary>
    public virtual void OnUse(CreatureAim aim) { }
}
