/*
 * Searches outward from the creature ring by ring for an object of the wanted team. Setup loads
 * ring 1, and each update inspects the last tile in the list and then removes it. An empty list
 * loads the next ring. The action completes on a match, which it stores in the tree's properties,
 * or once the rings pass MaxDistance.
 */
using System.Collections.Generic;

public class AiAct_FindTargetInstance : ActionNodeInstance
{
    private List<ClientTile> surroundingTiles = new List<ClientTile>();
    private short checkedCircle = 0;

    public AiAct_FindTargetSO Reference { get; set; }
    public override bool IsComplete { get; protected set; }
    public override BehaviourTreeInstance Tree { get; protected set; }

    public override void Setup(BehaviourTreeInstance host)
    {
        Tree = host;
        IsComplete = false;
        CheckNextCircle();
    }

    public override void Update()
    {
        // An empty ring costs a whole update, because loading the next ring returns before any
        // tile is inspected.
        if (surroundingTiles.Count == 0)
        {
            CheckNextCircle();
            return;
        }

        // Every object on the tile is checked, so when several match, the last one is kept.
        surroundingTiles[surroundingTiles.Count - 1].RegisteredObjects.ForEach(x =>
        {
            if (Reference.Enemy && x.TeamId != Host.Creature.TeamId)
            {
                IsComplete = true;
                Tree.Properties.enemyObject = x;
            }
            else if (!Reference.Enemy && x.TeamId == Host.Creature.TeamId)
            {
                IsComplete = true;
                Tree.Properties.teamObject = x;
            }

            if (IsComplete && Reference.SetAsTargetTile)
            {
                Tree.Properties.targetTile = x.ParentTile;
            }
        });

        surroundingTiles.RemoveAt(surroundingTiles.Count - 1);
    }

    private void CheckNextCircle()
    {
        checkedCircle++;

        if (checkedCircle > Reference.MaxDistance)
        {
            IsComplete = true;
            return;
        }

        surroundingTiles = Host.ParentTile.BaseWorld.GetValidTilesOnCircle(Host.ParentTile, checkedCircle);
    }
}
