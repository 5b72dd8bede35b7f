/*
 * Placement item that inserts material materialId into the aimed tile. Use is refused on tiles
 * flagged BreakingGround, at height 255, or when the target is too high above the holder.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newSoil", menuName = "Inventory/Soil")]
public class Inv_Soil : InventoryItemSO
{
    [SerializeField]
    private byte materialId = 5;
    [SerializeField]
    private int maxInsertHeight = 8;


    public override bool CanBeConsumed(CreatureAim aim)
    {
        if (aim.AimTarget.ObjectBlockMask.ContainsFlag(ObjectBlockMask.BreakingGround))
            return false;
        if (aim.AimTarget.CurrentHeight == byte.MaxValue)
            return false;
        // Use is allowed only while target height minus holder height is below maxInsertHeight.
        // With 8, a target 7 above passes and one 8 above fails.
        if(!(maxInsertHeight > aim.AimTarget.CurrentHeight - aim.ClientObject.ParentTile.CurrentHeight))
            return false;

        return true;
    }


    public override void OnUse(CreatureAim aim)
    {
        base.OnUse(aim);
        aim.AimTarget.InsertMaterial(materialId);
    }
}
