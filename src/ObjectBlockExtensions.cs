/*
 * Flag tests on ObjectBlockMask. The movement-flag overload casts the flag, so the two enums are
 * compared by their numeric bit values.
 */
using UnityEngine;


public static class ObjectBlockExtensions
{
    public static bool ContainsFlag(this ObjectBlockMask mask, ObjectMovementFlag flag)
    {
        return mask.HasFlag((ObjectBlockMask)flag);
    }

    public static bool ContainsFlag(this ObjectBlockMask mask, ObjectBlockMask flag)
    {
        return mask.HasFlag(flag);
    }
}
