/// <summary>
/// World and tile constants shared by the whole game.
/// </summary>
public static class StaticValues
{
    /// <summary>
    /// Chunks along each world axis. GameManager sets it before it builds a world; the default suits
    /// a world built before any manager wakes, such as the level preview's.
    /// </summary>
    public static byte WorldSize { get; set; } = 4;
    /// <summary>
    /// Tiles along each chunk axis.
    /// </summary>
    public const byte ChunkSize = 16;
    /// <summary>
    /// Material ids below this stay free for the fixed materials 1 to 8.
    /// </summary>
    public const byte GlobalMaterialReserve = 9;
    /// <summary>
    /// Physical height of one height step: height 200 stands 20 units high.
    /// </summary>
    public const float HeightMultiplier = 0.1f;
    public const short TileBaseHeight = 200;
    /// <summary>
    /// Distance between tile columns (X) and rows (Y); rows run toward -Z.
    /// </summary>
    public static readonly System.Numerics.Vector2 TileOffset = new System.Numerics.Vector2(0.75f, -1f);
    /// <summary>
    /// Odd columns sit half a row further, toward tile Y + 1.
    /// </summary>
    public static readonly System.Numerics.Vector2 EveryOtherTileBaseOffset = new System.Numerics.Vector2(0f, -0.5f);
}
