using System;

/// <summary>
/// Values are not contiguous: 12 to 19 and 23 are unused, so code that loops or does arithmetic
/// over these values must not assume a dense range.
/// </summary>
public enum MoveDirection {
    None = -1,
    LeftUp = 0,
    Up = 1,
    RightUp = 2,
    RightDown = 3,
    Down = 4,
    LeftDown = 5,
    DiagonalLeftUp = 6,
    DiagonalRightUp = 7,
    DiagonalRight = 8,
    DiagonalRightDown = 9,
    DiagonalLeftDown = 10,
    DiagonalLeft = 11,
    Left = 20,
    Right = 21,
    DiagonalUp = 22,
    DiagonalDown = 24
}

/// <summary>
/// Separeted fo clearness in MoveDirection
/// </summary>
public enum RelativeAimDirection {
    /// <summary>
    /// Back starts at 0 and Forward at 6, so the numbering does not follow declaration order.
    /// </summary>
    None = -1,
    Forward = 6,
    ForwardRight = 7,
    RightForward = 8,

    Right = 9,
    RightBack = 10,
    BackRight = 11,

    Back = 0,
    BackLeft = 1,
    LeftBack = 2,

    Left = 3,
    LeftForward = 4,
    ForwarLeft = 5
}


[Serializable]
public enum ObjectType {
    none,
    staticObject,
    passiveObject,
    liveObject,
    itemObject,
    playerObject,
    botObject,
    despawningObject
}

/// <summary>
/// Combinable bits; 1 is unused, so a zero value means nothing is blocked.
/// </summary>
[Flags]
public enum ObjectBlockMask {
    HalfSize = 2,
    BreakingGround = 4,
    Walk = 8,
    Bullets = 16,
    Flying = 32
}

public enum ObjectMovementFlag {
    /// <summary>
    /// Shares bit values with ObjectBlockMask so a movement flag can be tested directly against a
    /// block mask.
    /// </summary>
    Walk = ObjectBlockMask.Walk,
    Bullets = ObjectBlockMask.Bullets,
    Flying = ObjectBlockMask.Flying,
}

public enum ObjectSpawnPoolType {
    none = 0,
    player,
    decoration,
    creature,
    drop,
    projectile,
}

/// <summary>
/// Twelve 30° steps counter-clockwise from Left. Even values are the between-hex diagonals, and +6
/// is the opposite direction.
/// </summary>
public enum AimDirection {
    None = -1,
    Left = 0,
    LeftUp = 1,
    UpLeft = 2,
    Up = 3,
    UpRight = 4,
    RightUp = 5,
    Right = 6,
    RightDown = 7,
    DownRight = 8,
    Down = 9,
    DownLeft = 10,
    LeftDown = 11
}

/// <summary>
/// Grouped in blocks of 20; InputEvent.IsNonstackable treats types in one block as comparable.
/// </summary>
public enum InputEventType {
    moveToDirection = 0,
    moveToTile = 1,
    aim = 20,
    inventoryMove = 40,
    inventoryUse = 60,
    drop = 80,
    switchPlayer = 100
}

public enum CollisionEventType {
    none,
    damage,
    pickup
}

public enum InventoryItemClass {
    none
}

public enum MatId {
    soil
}
