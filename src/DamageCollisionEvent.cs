/*
 * Collision event carrying a Damage value; the constructor fixes its type to damage, which
 * ClientObject.OnCollision relies on to cast it and hit Health.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageCollisionEvent : CollisionEvent
{
    [SerializeField] private Damage damage;

    public DamageCollisionEvent(ClientObject origin, Damage damage)
    {
        EventType = CollisionEventType.damage;
        Origin = origin;
        Damage = damage;
    }

    public Damage Damage
    {
        get
        {
            return damage;
        }
        private set
        {
            damage = value;
        }
    }
}
