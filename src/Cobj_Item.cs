using UnityEngine;

/// <summary>
/// An inventory stack lying on a tile.
/// </summary>
public class Cobj_Item : ClientObject
{
    [SerializeField] private InventoryStack stack = new InventoryStack();

    public InventoryStack Stack { get => stack; }
}
