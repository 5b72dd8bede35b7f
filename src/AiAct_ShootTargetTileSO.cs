/*
 * Editor asset with no settings that builds a new shoot action each time a slot picks it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - Shoot Target Tile", order = 211)]
public class AiAct_ShootTargetTileSO : ActionNodeSO
{
    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_ShootTargetTileInstance ret = new AiAct_ShootTargetTileInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
