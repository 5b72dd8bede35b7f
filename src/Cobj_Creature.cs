/*
 * Holds serialized references to a creature's aim, mover, input handler and input receiver and
 * exposes them read-only. The scene builder fills them, and Creature returns the object itself, as
 * IAiControllableCreature asks.
 */
using UnityEngine;

/// <summary>
/// A world object that aims, moves and takes input.
/// </summary>
public abstract class Cobj_Creature : ClientObject
{
    [SerializeField] private CreatureAim aim;
    [SerializeField] private CreatureMover mover;
    [SerializeField] private CreatureInputHandler inputHandler;
    [SerializeField] private InputReceiver inputReceiver;

    public CreatureAim Aim { get => aim; }
    public CreatureMover Mover { get => mover; }
    public CreatureInputHandler InputHandler { get => inputHandler; }
    public InputReceiver InputReceiver { get => inputReceiver; }
    public Cobj_Creature Creature { get => this; }
}
