/*
 * Puts a humanoid creature under AI control: the constructor stores the host, sets the bot object
 * type and builds a behaviour tree instance for that host, which each UpdateAI call advances once.
 */
using System;

/// <summary>
/// Allows a creature to be AI controlled.
/// </summary>
[Serializable]
public class AiCreatureController : CreatureController
{
    private BehaviourTreeInstance behaviourInstance;

    public AiCreatureController(Cobj_HumanoidCreature host, BehaviourTreeSO behaviour)
    {
        Host = host;
        ObjectType = ObjectType.botObject;
        behaviourInstance = new BehaviourTreeInstance(behaviour, Host);
    }

    public override Cobj_HumanoidCreature Host { get; set; }
    protected override ObjectType ObjectType { get; set; }

    public override void OnTakeControl()
    {
        // The base call hands the bot object type to the host.
        base.OnTakeControl();
    }

    public override void UpdateAI()
    {
        behaviourInstance.Update();
    }
}
