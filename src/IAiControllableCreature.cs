/// <summary>
/// What a behaviour tree reads and drives on the creature it runs for.
/// </summary>
public interface IAiControllableCreature
{
    Cobj_Creature Creature { get; }
    CreatureInputHandler InputHandler { get; }
    InputReceiver InputReceiver { get; }
    CreatureAim Aim { get; }
    ClientTile ParentTile { get; }
    ObjectHealth Health { get; }
}
