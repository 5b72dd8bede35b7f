/*
 * Editor asset for a sequence of moves. Pattern lists groups that each repeat one direction Count
 * times. A running instance walks the groups in order and sends the next step whenever the mover
 * is disabled, completing after the last group.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - MovePattern", order = 201)]
public class AiAct_MovePatternSO : ActionNodeSO
{
    [SerializeField] private List<DirectionCount> pattern = new List<DirectionCount>();

    public List<DirectionCount> Pattern => pattern;

    [System.Serializable]
    public class DirectionCount
    {
        [SerializeField] private RelativeAimDirection relativeDirection = RelativeAimDirection.Forward;
        [SerializeField] private AimDirection staticDirection = AimDirection.Up;
        /// <summary>
        /// This is the number of steps taken before the next group starts. For example, counts 2
        /// and 1 give three moves: two from the first group and one from the second.
        /// </summary>
        [SerializeField] private int count = 1;
        [SerializeField] private bool useRelativeDirection = true;

        public AimDirection StaticDirection => staticDirection;
        public RelativeAimDirection RelativeDirection => relativeDirection;
        public int Count => count;
        public bool UseRelativeDirection => useRelativeDirection;
    }

    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_MovePatternInstance ret = new AiAct_MovePatternInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
