using System.Collections.Generic;

/// <summary>
/// Tells which steps between tiles an object may take and finds paths made of them.
/// </summary>
public class Pathfinder
{
    /// <summary>
    /// False when there is no target, an object on it blocks the flag, an object on the start bars
    /// leaving with it, or the target stands more than maxIncrease above the start.
    /// </summary>
    public static bool CanMoveTo(ClientTile from, ClientTile to, ObjectMovementFlag flag, byte maxIncrease)
    {
        if (to == null)
            return false;
        if (to.ObjectBlockMask.ContainsFlag(flag))
            return false;
        if (from.ObjectExitBlockMask.ContainsFlag(flag))
            return false;
        if (to.CurrentHeight - from.CurrentHeight > maxIncrease)
            return false;
        return true;
    }

    /// <summary>
    /// A double step (direction 6 to 11) also needs one of the two tiles between to be passable.
    /// </summary>
    public static bool CanMoveToDiagonal(ClientTile from, ClientTile to, int direction, ObjectMovementFlag flag, byte maxIncrease)
    {
        if (!CanMoveTo(from, to, flag, maxIncrease))
            return false;
        return CanMoveTo(from, from.GetSurroundingTile((direction - 6) % 6), flag, maxIncrease)
            || CanMoveTo(from, from.GetSurroundingTile((direction - 5) % 6), flag, maxIncrease);
    }

    /// <summary>
    /// A shortest path of neighbour steps, listed target first and first step last, without the
    /// start; empty when there is none.
    /// </summary>
    public List<ClientTile> FindPath(ClientTile from, ClientTile to, ObjectMovementFlag flag, byte maxIncrease)
    {
        List<ClientTile> path = new List<ClientTile>();
        if (to == null || from == to)
            return path;
        Dictionary<ClientTile, ClientTile> cameFrom = new Dictionary<ClientTile, ClientTile> { { from, null } };
        Queue<ClientTile> open = new Queue<ClientTile>();
        open.Enqueue(from);
        while (open.Count > 0 && !cameFrom.ContainsKey(to))
        {
            ClientTile current = open.Dequeue();
            for (int direction = 0; direction < 6; direction++)
            {
                ClientTile next = current.GetSurroundingTile(direction);
                if (next == null || cameFrom.ContainsKey(next) || !CanMoveTo(current, next, flag, maxIncrease))
                    continue;
                cameFrom[next] = current;
                open.Enqueue(next);
            }
        }
        if (!cameFrom.ContainsKey(to))
            return path;
        for (ClientTile step = to; step != from; step = cameFrom[step])
            path.Add(step);
        return path;
    }
}
