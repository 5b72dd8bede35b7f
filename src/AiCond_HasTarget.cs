/*
 * Checks whether the tree remembers a target of the wanted kind: the enemy object when enemy is
 * set, otherwise the team object. With forgetFarTargets, a target whose tile lies farther than
 * maxDistance from the creature's tile counts as absent.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newCondition", menuName = "AI/Condition - Has Target", order = 105)]
public class AiCond_HasTarget : ConditionNodeSO
{
    [SerializeField] private bool enemy = true;
    [SerializeField] private bool forgetFarTargets = true;
    [SerializeField] private float maxDistance = 10;

    public override bool IsTrue(BehaviourTreeInstance host)
    {
        if(enemy && host.Properties.enemyObject != null)
        {
            if(forgetFarTargets)
            {
                float distance = Vector2.Distance(host.Properties.enemyObject.ParentTile.GlobalLocation, host.Host.ParentTile.GlobalLocation);
                if (distance > maxDistance)
                    return false;                   
            }
            return true;
        }
        else if(!enemy && host.Properties.teamObject != null)
        {
            if (forgetFarTargets)
            {
                float distance = Vector2.Distance(host.Properties.teamObject.ParentTile.GlobalLocation, host.Host.ParentTile.GlobalLocation);
                if (distance > maxDistance)
                    return false;
            }
            return true;
        }
        // This line is also reached when the wanted object is null; a stored object of the other
        // kind never counts.
        return false;
    }
}
