/*
 * Editor asset for a single turn. UseRelativeDirection picks RelativeDirection, measured from the
 * creature's current aim, over the fixed StaticDirection. A running instance sends the result as
 * one aim input.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newAction", menuName = "AI/Action - RotateDirection", order = 203)]
public class AiAct_RotateDirectionSO : ActionNodeSO
{
    [SerializeField] private RelativeAimDirection relativeDirection = RelativeAimDirection.Forward;
    [SerializeField] private AimDirection staticDirection = AimDirection.Up;
    /// <summary>
    /// This is set by default, so a new asset turns relative to the current aim.
    /// </summary>
    [SerializeField] private bool useRelativeDirection = true;

    public AimDirection StaticDirection => staticDirection;
    public RelativeAimDirection RelativeDirection => relativeDirection;
    public bool UseRelativeDirection => useRelativeDirection;

    public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host)
    {
        AiAct_RotateDirectionInstance ret = new AiAct_RotateDirectionInstance();
        ret.Reference = this;
        ret.Setup(host);
        return ret;
    }
}
