/*
 * Inventory item that fires a projectile. Use is refused when aiming at the holder's own tile.
 * Otherwise it sets a reload deadline on the aim and spawns a projectile on the holder's tile, on
 * the holder's team, turned to the holder's first renderer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newGun", menuName = "Inventory/Gun")]
public class Inv_Gun : InventoryItemSO
{
    [SerializeField]
    private float reloadTime = 1f;
    [Space(20)]
    [SerializeField]
    private Cobj_Projectile projectilePrefab;


    public override bool CanBeConsumed(CreatureAim aim)
    {
        if (aim.AimTarget == aim.ClientObject.ParentTile)
            return false;

        return true;
    }


    public override void OnUse(CreatureAim aim)
    {
        base.OnUse(aim);
        // The reload end time goes into aim.NextUse. InventoryStack.TryUse copies it into its busy
        // deadline after OnUse returns.
        aim.NextUse = Time.realtimeSinceStartup + reloadTime;
        Cobj_Projectile spawnedClientObject = (Cobj_Projectile)ObjectSpawner.instance.SpawnClientObject(new SpawnTask(projectilePrefab, (RawLocationData)aim.ClientObject.ParentTile.TileLocation), aim.ClientObject.TeamId);
        spawnedClientObject.transform.eulerAngles = aim.ClientObject.RendererObjects[0].transform.localEulerAngles;
        spawnedClientObject.Shoot(aim);
    }
}
