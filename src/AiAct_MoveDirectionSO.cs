/*
 * Editor asset for a single-step move. UseRelativeDirection chooses between RelativeDirection,
 * which is turned into a move direction from the creature's aim and tile, and the fixed
 * StaticDirection.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - MoveDirection", order = 200)]
public class AiAct_MoveDirectionSO : ActionNodeSO
{
    [SerializeField] private RelativeAimDirection relativeDirection = RelativeAimDirection.Forward;
    [SerializeField] private AimDirection staticDirection = AimDirection.Up;
    /// <summary>
    /// This is set by default, so a new asset steps forward relative to the current aim.
    /// </summary>
    [SerializeField] private bool useRelativeDirection = true;

    public AimDirection StaticDirection => staticDirection;
    public RelativeAimDirection RelativeDirection => relativeDirection;
    public bool UseRelativeDirection => useRelativeDirection;

    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_MoveDirectionInstance ret = new AiAct_MoveDirectionInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
