using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the creature up to StopDistance of the tree's target tile: while the mover is idle it
/// orders a walk to the free tile nearest the creature on the ring StopDistance around the target.
/// </summary>
public class AiAct_MoveTowardsTileInstance : ActionNodeInstance
{
    /// <summary>
    /// The tile the last walk was ordered from; still standing there when idle means no walk started.
    /// </summary>
    private ClientTile orderedFrom = null;

    public AiAct_MoveTowardsTileSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
    }

    public override void Update()
    {
        if (Tree.Properties.targetTile == null)
        {
            IsComplete = true;
            return;
        }
        CheckIfTargetWithinRange();
        if (IsComplete || Creature.Mover.enabled)
            return;
        if (orderedFrom == Host.ParentTile)
        {
            IsComplete = true;
            return;
        }

        ClientTile nearest = null;
        foreach (ClientTile tile in Host.ParentTile.BaseWorld.GetValidTilesOnCircle(Tree.Properties.targetTile, Reference.StopDistance))
        {
            if (tile.ObjectBlockMask.ContainsFlag(Creature.Mover.MovementPassType))
                continue;
            if (nearest == null || Distance(tile) < Distance(nearest))
                nearest = tile;
        }
        if (nearest == null)
        {
            IsComplete = true;
            return;
        }
        orderedFrom = Host.ParentTile;
        Host.InputReceiver.AddInputEvent(InputEventType.moveToTile, new List<int> { nearest.TileLocation.Chunk.X, nearest.TileLocation.Chunk.Y, nearest.TileLocation.Tile.X, nearest.TileLocation.Tile.Y }, true, false);
    }

    /// <summary>
    /// Done within StopDistance, or within the held item's reach when WithinItemRange is set; with
    /// WithinViewRange it gives up on a target beyond the creature's view range.
    /// </summary>
    private void CheckIfTargetWithinRange()
    {
        float distance = Distance(Tree.Properties.targetTile);
        if (distance <= Reference.StopDistance)
            IsComplete = true;
        else if (Reference.WithinItemRange && distance <= Creature.GetComponent<Inventory>().SelectedDistance())
            IsComplete = true;
        else if (Reference.WithinViewRange && Host is IViewRange view && distance > view.ViewRange)
            IsComplete = true;
    }

    /// <summary>
    /// Measured as AiCond_HasTarget measures: between the tiles' world-plane locations.
    /// </summary>
    private float Distance(ClientTile tile)
    {
        return Vector2.Distance(tile.GlobalLocation, Host.ParentTile.GlobalLocation);
    }
}
