using UnityEngine;

/// <summary>
/// The army creature: run by a player controller or, by default, by its behaviour tree.
/// </summary>
public class Cobj_HumanoidCreature : Cobj_Creature, IViewRange, IAiControllableCreature
{
    [SerializeField] private BehaviourTreeSO behaviourTree;
    [SerializeField] private ushort viewRange = 5;

    private CreatureController defaultController;

    public CreatureController Controller { get; private set; }
    public ClientObject MyObject { get => this; }
    public ushort ViewRange { get => viewRange; }

    public bool IsAIController()
    {
        return Controller is AiCreatureController;
    }

    /// <summary>
    /// The current controller loses this creature, and the controller's previous creature, unless
    /// it is despawning, falls back to its own default control.
    /// </summary>
    public void TakeControl(CreatureController controller)
    {
        if (Controller != null)
            Controller.OnLoseControl();
        Cobj_HumanoidCreature previousHost = controller.Host;
        if (previousHost != null && previousHost != this && previousHost.ObjectType != ObjectType.despawningObject)
            previousHost.TakeControl(previousHost.defaultController);
        controller.Host = this;
        Controller = controller;
        Controller.OnTakeControl();
    }

    /// <summary>
    /// Takes its team's material and its default control.
    /// </summary>
    protected override void OnSpawn()
    {
        base.OnSpawn();
        if (TeamId < ObjectSpawner.instance.HumanTeamMaterials.Count)
        {
            foreach (GameObject rendererObject in RendererObjects)
            {
                MeshRenderer meshRenderer = rendererObject.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                    meshRenderer.material = ObjectSpawner.instance.HumanTeamMaterials[TeamId];
            }
        }
        defaultController = new AiCreatureController(this, behaviourTree);
        TakeControl(defaultController);
    }

    #region Controller
    private void Update()
    {
        if (Controller != null)
            Controller.Update();
    }

    public override void OnUpdateInputs()
    {
        base.OnUpdateInputs();
        InputHandler.HandleInputs();
    }

    public override void OnUpdateAI()
    {
        base.OnUpdateAI();
        Controller.UpdateAI();
    }

    protected override void OnTileChange()
    {
        base.OnTileChange();
        if (Controller != null)
            Controller.OnTileChange();
    }

    private void OnDestroy()
    {
        if (Controller != null)
            Controller.OnDestroy();
    }
    #endregion
}
