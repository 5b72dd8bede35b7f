/*
 * Digging item that removes digPower materials from the aimed tile. Use is refused on tiles
 * flagged BreakingGround, at height zero, or when the target lies too far below the holder.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newPickaxe", menuName = "Inventory/Pickaxe")]
public class Inv_Pickaxe : InventoryItemSO
{
    [Space(20)]
    [SerializeField]
    private byte digPower = 1;
    [SerializeField]
    private int maxDigDepth = 4;


    public override bool CanBeConsumed(CreatureAim aim)
    {
        if (aim.AimTarget.ObjectBlockMask.ContainsFlag(ObjectBlockMask.BreakingGround))
            return false;
        if (aim.AimTarget.CurrentHeight == 0)
            return false;
        // Depth is holder height minus target height. With maxDigDepth 4, a holder at 10 and a
        // target at 6 give a depth of 4, so use is refused.
        if (-(aim.AimTarget.CurrentHeight - aim.ClientObject.ParentTile.CurrentHeight) >= maxDigDepth)
            return false;

        return true;
    }


    public override void OnUse(CreatureAim aim)
    {
        base.OnUse(aim);
        aim.AimTarget.RemoveMultipleMaterials(digPower);
    }
}
