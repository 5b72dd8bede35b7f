/// <summary>
/// Something the world is rendered around: the tiles within ViewRange of its object's tile.
/// </summary>
public interface IViewRange
{
    ClientObject MyObject { get; }
    ushort ViewRange { get; }
}
