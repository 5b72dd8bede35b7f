using UnityEngine;

/// <summary>
/// The type, name and height range every world object has, and its way out of the world.
/// </summary>
public abstract class BaseObject : MonoBehaviour
{
    [SerializeField] private ObjectType objectType = ObjectType.none;
    /// <summary>
    /// Height steps the object reaches above ObjectHeight.
    /// </summary>
    [SerializeField] private byte height = 1;

    public ObjectType ObjectType { get => objectType; protected set => objectType = value; }
    public string ObjectName { get => name; }
    public byte ObjectHeight { get; set; }
    /// <summary>
    /// Top of the object's height range.
    /// </summary>
    public int UpperBound { get => ObjectHeight + height; }
    /// <summary>
    /// An active object keeps its chunk ticking.
    /// </summary>
    public bool IsActive { get; set; }

    public virtual void ChangeObjectType(ObjectType newType)
    {
        ObjectType = newType;
    }

    /// <summary>
    /// Marks the object despawning; its chunk then runs OnDespawnUpdate until it is destroyed.
    /// </summary>
    public void Despawn()
    {
        ChangeObjectType(ObjectType.despawningObject);
    }

    public virtual void Destroy()
    {
        Destroy(gameObject);
    }
}
