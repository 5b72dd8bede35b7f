/*
 * Editor asset for a pause; Frames is the number of updates a think action lets pass before it
 * completes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - Think", order = 250)]
public class AiAct_ThinkSO : ActionNodeSO
{
    [SerializeField] private short frames = 1;

    public short Frames => frames;

    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_ThinkInstance ret = new AiAct_ThinkInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
