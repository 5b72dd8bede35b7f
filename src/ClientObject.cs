/*
 * A world object tied to one tile and one chunk. SetParentTile keeps both registrations in step,
 * leaving the old tile and chunk before joining the new ones, and a real tile change fires the
 * tile-change event and resyncs height and position. Subclasses override the per-tick hooks.
 * Collisions are filtered by origin, team and vertical overlap, and despawning waits for a
 * death-knock instance to disable itself before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(ObjectHealth))]
public abstract class ClientObject : BaseObject
{
    /// <summary>
    /// Collide ignores events whose origin has this team unless the event collides with team.
    /// </summary>
    [SerializeField] private byte teamId = 0;

    [Tooltip("These objects (children) will be deactivated if not within range.")]
    [SerializeField] private List<GameObject> rendererObjects = new List<GameObject>();
    [SerializeField] private List<GameObject> rotationObjects = new List<GameObject>();
    [SerializeField] private UnityEvent onTileChangeEvent = new UnityEvent();

    [SerializeField] private ObjectHealth health;
    [SerializeField] private ObjectBlockMask blockMask;
    [SerializeField] private ObjectBlockMask exitBlockMask;

    public ObjectHealth Health { get => health; }
    public ObjectBlockMask BlockMask { get => blockMask; }
    public ObjectBlockMask ExitBlockMask { get => exitBlockMask; }

    public byte TeamId
    {
        get => teamId;
        set => teamId = value;
    }
    public List<GameObject> RendererObjects { get => rendererObjects; }

    private ClientTile parentTile;
    public ClientTile ParentTile
    {
        get => parentTile;
        protected set
        {
            // Hooks run only on a real change; assignments need a non-null tile, since
            // OnTileHeightChange reads ParentTile.
            if (parentTile != value)
            {
                parentTile = value;
                OnTileChange();
                OnTileHeightChange();
            }
            else
            {
                parentTile = value;
            }
        }
    }

    private ClientChunk parentChunk;

    public ClientChunk ParentChunk
    {
        get => parentChunk;
    }

    public ClientWorld ParentWorld
    {
        get => ParentChunk.ClientWorld;
    }

    public void SetParentTile(ClientTile _newParentTile)
    {
        if (_newParentTile == ParentTile)
            return;
        if (ParentTile != null)
            ParentTile.DeregisterObject(this);
        if (_newParentTile != null)
        {
            ParentTile = _newParentTile;
            ParentTile.RegisterObject(this);
            // The chunk follows the new tile's chunk; SetParentChunk returns early when it is
            // unchanged, so moves inside one chunk skip re-registration.
            SetParentChunk(ParentTile.ClientChunk);
        }
        else
        {
            // The field is cleared directly so the setter's hooks, which read the tile, never run
            // on null.
            parentTile = null;
            SetParentChunk(null);
        }
    }

    private void SetParentChunk(ClientChunk _newParentChunk)
    {
        if (_newParentChunk == ParentChunk)
            return;
        if (ParentChunk != null)
            ParentChunk.DeregisterObject(this);
        if (_newParentChunk != null)
        {
            parentChunk = _newParentChunk;
            ParentChunk.RegisterObject(this);
        }
        else
            parentChunk = null;
    }

    public override void ChangeObjectType(ObjectType newType)
    {
        if (ObjectType == newType)
            return;
        // Registration is redone around the type change so the chunk's registration reflects the
        // new type; a parent chunk must exist.
        ParentChunk.DeregisterObject(this);
        ObjectType = newType;
        ParentChunk.RegisterObject(this);
    }

    public bool IsRendered()
    {
        // An empty list counts as not rendered, and the first object's active state stands for the
        // whole list.
        if (RendererObjects.Count == 0)
            return false;
        return RendererObjects[0].activeInHierarchy;
    }

    public void Render()
    {
        if (IsRendered())
            return;
        rendererObjects.ForEach(x => x.SetActive(true));
    }

    public void Derender()
    {
        if (!IsRendered())
            return;
        rendererObjects.ForEach(x => x.SetActive(false));
    }

    public void Spawn(ClientTile _parentTile)
    {
        // Position is set before registration; a tile change then resyncs height and position
        // again, and OnSpawn runs last with tile and chunk in place.
        transform.position = _parentTile.GlobalPosition;
        SetParentTile(_parentTile);
        OnSpawn();
    }

    protected virtual void OnSpawn()
    {
    }

    public UnityEvent OnTileChangeEvent { get => onTileChangeEvent; }

    protected virtual void OnTileChange()
    {
        OnTileChangeEvent.Invoke();
    }

    public virtual void OnTileHeightChange()
    {
        ObjectHeight = ParentTile.CurrentHeight;
        transform.position = ParentTile.GlobalPosition;
    }

    public virtual void OnUpdateInputs()
    {
    }

    public virtual void OnUpdatePhysics()
    {
        // Only a height that differs from the tile's is resynced, along with the transform
        // position; a parent tile is required.
        if (ObjectHeight == ParentTile.CurrentHeight)
            return;
        ObjectHeight = ParentTile.CurrentHeight;
        transform.position = ParentTile.GlobalPosition;
    }

    public virtual void OnUpdateTriggers()
    {
    }

    public virtual void OnUpdateAI()
    {
    }

    /// <summary>
    /// Called repeatedly while despawning: the first call creates the death-knock as a child, and
    /// the object is destroyed on the first call after that component is disabled.
    /// </summary>
    public virtual void OnDespawnUpdate()
    {
        if (knockInstance == null)
        {
            knockInstance = Instantiate(GameManager.instance.deathKnockPrefab, transform);
        }
        if (ReadyToBeDestroyed())
            Destroy();
    }

    public virtual bool ReadyToBeDestroyed()
    {
        if (knockInstance != null && knockInstance.enabled == false)
        {
            return true;
        }
        return false;
    }

    private DeathKnock knockInstance;

    public bool Collide(CollisionEvent collisionEvent)
    {
        if (collisionEvent.Origin == this)
            return false;
        // Returns true only when every filter passes and OnCollision has run.
        if (!collisionEvent.CollideWithTeam && collisionEvent.Origin.TeamId == TeamId)
            return false;
        if (!IsColliding(collisionEvent.Origin))
            return false;
        OnCollision(collisionEvent);
        return true;
    }

    public virtual void OnCollision(CollisionEvent collisionEvent)
    {
        if (collisionEvent.EventType == CollisionEventType.damage)
            Health.Hit(((DamageCollisionEvent)collisionEvent).Damage);
    }

    public bool IsColliding(ClientObject _other)
    {
        // Vertical spans overlap inclusively: this object at 2–5 and the other at 5–8 collide,
        // because touching bounds count.
        if (_other.UpperBound < ObjectHeight)
            return false;
        if (_other.ObjectHeight > UpperBound)
            return false;
        return true;
    }

    public override void Destroy()
    {
        // Clearing the tile first deregisters from tile and chunk before the GameObject is
        // destroyed.
        SetParentTile(null);
        Destroy(gameObject);
    }

    public void SetRotation(float angle)
    {
        foreach (var item in RendererObjects)
        {
            item.transform.localEulerAngles = Vector3.up * angle;
        }
        foreach (var item in rotationObjects)
        {
            item.transform.localEulerAngles = Vector3.up * angle;
        }
    }
}
