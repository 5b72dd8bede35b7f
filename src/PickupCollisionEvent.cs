/*
 * Collision event of pickup type, carrying only its origin object.
 */
using System;
using UnityEngine;

[Serializable]
public class PickupCollisionEvent : CollisionEvent
{
    public PickupCollisionEvent(ClientObject origin)
    {
        EventType = CollisionEventType.pickup;
        Origin = origin;
    }
}
