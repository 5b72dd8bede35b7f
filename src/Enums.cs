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
