/*
 * Base for whatever drives a creature: subclasses supply the host and an object type, and taking
 * control pushes that type onto the host through ChangeObjectType. The remaining hooks are empty
 * defaults, and OnDestroy routes to OnLoseControl.
 */
using System;

/// <summary>
/// Base class for the code that controls a creature.
/// </summary>
[Serializable]
public abstract class CreatureController
{
    public abstract Cobj_HumanoidCreature Host { get; set; }
    protected abstract ObjectType ObjectType { get; set; }

    protected void SetObjectType()
    {
        Host.ChangeObjectType(ObjectType);
    }

    public virtual void OnTakeControl()
    {
        SetObjectType();
    }

    public virtual void OnLoseControl()
    {

    }

    public virtual void OnTileChange()
    {

    }

    public virtual void UpdateAI()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void OnDestroy()
    {
        OnLoseControl();
    }
}
