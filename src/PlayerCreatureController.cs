/*
 * Controller for a human-played creature. Each Update polls the player's control profile and
 * queues use, player-switch, aim and move events on the host's InputReceiver. Taking control
 * creates the aim sight and marker and registers the host as a render area; losing control removes
 * them again.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCreatureController : CreatureController
{
    public PlayerCreatureController(Cobj_HumanoidCreature host, int playerId)
    {
        PlayerId = playerId;
        Host = host;
        ObjectType = ObjectType.playerObject;
    }

    public int PlayerId { get; private set; }

    public override Cobj_HumanoidCreature Host { get; set; }

    protected override ObjectType ObjectType { get; set; }
    /// <summary>
    /// AimAxis is velocity of the aim movement.
    /// </summary>
    Vector2 aimAxis = Vector2.zero;
    /// <summary>
    /// MoveAxis is velocity of the move movement.
    /// </summary>
    Vector2 moveAxis = Vector2.zero;
    public override void OnTakeControl()
    {
        base.OnTakeControl();
        Host.Aim.InstantiateSight = true;
        Host.Aim.InstantiateMarker();
        GameManager.instance.AddRenderArea(Host);
        GameManager.instance.RerenderWorld();
        // The host is marked active last, after the render area is added and the world rerendered.
        Host.IsActive = true;
    }

    public override void OnLoseControl()
    {
        if (Host == null)
            return;

        // Sight creation is turned off before any existing sight is killed.
        Host.Aim.InstantiateSight = false;

        if (Host.Aim.SightInstance != null)
            Host.Aim.SightInstance.Kill();

        Host.Aim.KillMarker();
        GameManager.instance.RemoveRenderArea(Host);
        base.OnLoseControl();
    }

    public override void OnTileChange()
    {
        base.OnTileChange();
        GameManager.instance.RerenderWorld();
    }

    /// <summary>
    /// Player creatures run no AI; their input comes from Update.
    /// </summary>
    public override void UpdateAI() { }
    public PlayerControls Controls
    {
        // PlayerId indexes the settings' list of control profiles.
        get { return Settings.instance.ControlProfiles[PlayerId]; }
    }
    InputReceiver InputReceiver
    {
        get { return Host.InputHandler.InputReceiver; }
    }
    public override void Update()
    {
        if (Host == null)
        {
            return;
        }
        // Use is queued on a button press or when the same axis exceeds 0.5. Because it overrides
        // nonstackables, each frame's event replaces earlier queued events of its group instead of
        // piling up.
        if (Input.GetButtonDown(Controls.Use) || Input.GetAxis(Controls.Use) > 0.5f)
        {
            InputReceiver.AddInputEvent(InputEventType.inventoryUse, -1, true, false);
        }

        // A switch is queued only when exactly one of the two buttons went down this frame. Left
        // sends parameter 1 and right sends 0.
        if (Input.GetButtonDown(Controls.SwitchArmyManLeft) && !Input.GetButtonDown(Controls.SwitchArmyManRight))
        {
            InputReceiver.AddInputEvent(InputEventType.switchPlayer, 1, true, false);
        }
        else if (!Input.GetButtonDown(Controls.SwitchArmyManLeft) && Input.GetButtonDown(Controls.SwitchArmyManRight))
        {
            InputReceiver.AddInputEvent(InputEventType.switchPlayer, 0, true, false);
        }

        // The aim axis is scaled by 10 and the move axis is not. Both are converted to directions
        // relative to the camera pivot rotation.
        aimAxis = new Vector2(Input.GetAxis(Controls.AimAxisX) * 10f, Input.GetAxis(Controls.AimAxisY) * 10f);
        moveAxis = new Vector2(Input.GetAxis(Controls.MovementAxisX), Input.GetAxis(Controls.MovementAxisY));

        if (aimAxis != Vector2.zero)
        {
            // Aim and move events wait if the creature is busy, and each replaces queued events of
            // its group, so only the latest direction is kept.
            InputReceiver.AddInputEvent(InputEventType.aim, (int)AimDirectionExtensions.VectorToAimDirection(aimAxis, Cameraman.instance.PivotRotation), true, true);
        }
        if (moveAxis != Vector2.zero)
        {
            InputReceiver.AddInputEvent(InputEventType.moveToDirection, (int)AimDirectionExtensions.VectorToMoveDirection(moveAxis, Cameraman.instance.PivotRotation), true, true);
        }
    }

    public override void OnDestroy()
    {
        // After base cleanup, a switchPlayer event with parameter 0 goes straight to the input
        // handler. The cast requires Host.InputHandler to be a DefaultCreatureInputHandler.
        base.OnDestroy();
        ((DefaultCreatureInputHandler)Host.InputHandler).SwitchPlayer(new InputEvent(InputEventType.switchPlayer, 0, true, true));
    }
}
