/*
 * Editor asset for walking toward the target tile. StopDistance sets both the range that counts as
 * done and the ring the walk aims for. The two flags add finishing within item reach or giving up
 * beyond view range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - MoveToTile", order = 202)]
public class AiAct_MoveTowardsTileSO : ActionNodeSO
{
    [SerializeField] private byte stopDistance = 1;
    [SerializeField] private byte pathStepLength = 4;
    [SerializeField] private bool withinViewRange = true;
    [SerializeField] private bool withinItemRange = false;

    public byte StopDistance => stopDistance;
    public bool WithinViewRange => withinViewRange;
    public bool WithinItemRange => withinItemRange;

    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_MoveTowardsTileInstance ret = new AiAct_MoveTowardsTileInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
