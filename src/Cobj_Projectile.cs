using UnityEngine;

/// <summary>
/// What a gun fires: flies along the aim in an arc and damages the first enemy it meets.
/// </summary>
public class Cobj_Projectile : ClientObject
{
    [SerializeField] private ProjectileMover mover;
    [SerializeField] private Damage damage = new Damage();

    public void Shoot(CreatureAim aim)
    {
        mover.ShootAt(aim.AimTarget, aim.CurrentMoveDirection, aim.TargetDistance);
    }

    /// <summary>
    /// Its height is the arc's, not the ground's.
    /// </summary>
    public override void OnTileHeightChange()
    {
        mover.UpdateObjectHeight();
    }

    /// <summary>
    /// Each tick before the triggers step it puts its damage into its chunk; a hit despawns it.
    /// </summary>
    public override void OnUpdatePhysics()
    {
        mover.UpdateObjectHeight();
        DamageCollisionEvent collisionEvent = new DamageCollisionEvent(this, damage);
        collisionEvent.AddOnCollisionEvent(x => Despawn());
        ParentChunk.AddCollisionEvent(collisionEvent);
    }
}
