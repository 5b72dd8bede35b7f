/*
 * Base data for an effect sent from an origin object to others: its type, its origin, whether it
 * hits all and whether same-team targets count. Collision marks the event disabled when
 * disableOnCollision is set, then passes the object hit to every listener of OnCollision.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public abstract class CollisionEvent
{
    [SerializeField] private CollisionEventType eventType = CollisionEventType.none;
    [SerializeField] private ClientObject origin;
    [SerializeField] private bool hitAll = false;
    [SerializeField] private bool collideWithTeam = false;
    public bool Disabled { get; protected set; } = false;

    [SerializeField] private bool disableOnCollision = true;
    [SerializeField] private ClientObjectEvent onCollision = new ClientObjectEvent();

    public CollisionEventType EventType
    {
        get
        {
            return eventType;
        }
        protected set
        {
            eventType = value;
        }
    }
    public ClientObject Origin
    {
        get
        {
            return origin;
        }
        protected set
        {
            origin = value;
        }
    }
    public bool HitAll
    {
        get
        {
            return hitAll;
        }
        set
        {
            hitAll = value;
        }
    }
    public bool CollideWithTeam
    {
        get
        {
            return collideWithTeam;
        }
        set
        {
            collideWithTeam = value;
        }
    }
    public ClientObjectEvent OnCollision
    {
        get
        {
            return onCollision;
        }
        protected set
        {
            onCollision = value;
        }
    }

    public void Collision(ClientObject other)
    {
        // Disabled is set before listeners run, so a listener already sees the event as disabled.
        if (disableOnCollision)
            Disabled = true;
        OnCollision.Invoke(other);
    }

    public void AddOnCollisionEvent(UnityAction<ClientObject> action)
    {
        OnCollision.AddListener(action);
    }
}
