/*
 * Editor asset for the aim action; MaxTries caps how many checks a running instance makes before
 * it gives up.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - Aim At Target", order = 212)]
public class AiAct_AimAtTargetTileSO : ActionNodeSO
{
    [SerializeField] private byte maxTries = 10;

    public byte MaxTries => maxTries;

    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_AimAtTargetTileInstance ret = new AiAct_AimAtTargetTileInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
