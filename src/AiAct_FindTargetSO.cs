/*
 * Editor asset for the target search. MaxDistance is the last ring checked, and 0 ends the search
 * at once. Enemy picks other-team over same-team objects. SetAsTargetTile also stores the match's
 * tile.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - Find Target", order = 210)]
public class AiAct_FindTargetSO : ActionNodeSO
{
    [SerializeField] private short maxDistance = 5;
    [SerializeField] private bool enemy = true;
    [SerializeField] private bool setAsTargetTile = true;

    public short MaxDistance => maxDistance;
    public bool Enemy => enemy;
    public bool SetAsTargetTile => setAsTargetTile;


    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_FindTargetInstance ret = new AiAct_FindTargetInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
