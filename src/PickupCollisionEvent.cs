using System;
using UnityEngine;

[Serializable]
public class PickupCollisionEvent : CollisionEvent
{
    public PickupCollisionEvent(ClientObject origin)
    {
        // Marked as damage, so ClientObject.OnCollision will cast it to DamageCollisionEvent.
        EventType = CollisionEventType.damage;
        Origin = origin;
    }
}
