/*
 * Compares current health with a fraction of max health, where percentage lies between 0 and 1.
 * With max health 200 and percentage 0.25 the threshold is 50, so lessThan holds below 50.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newCondition", menuName = "AI/Condition - HP Percentage", order = 101)]
public class AiCond_HealthPercentage : ConditionNodeSO
{
    [SerializeField] private equalityEnum HpStatus = equalityEnum.equal;
    [SerializeField, Range(0, 1)] private float percentage = 0;

    public override bool IsTrue(BehaviourTreeInstance host)
    {
        switch (HpStatus)
        {
            case equalityEnum.lessThan:
                if (host.Host.Health.CurrentHealth < percentage * host.Host.Health.MaxHealth)
                    return true;
                break;
            case equalityEnum.equal:
                // This is exact equality against the product, so it holds only when health lands
                // on it exactly, such as full health with percentage 1.
                if (host.Host.Health.CurrentHealth == percentage * host.Host.Health.MaxHealth)
                    return true;
                break;
            case equalityEnum.moreThan:
                if (host.Host.Health.CurrentHealth > percentage * host.Host.Health.MaxHealth)
                    return true;
                break;
        }
        return false;
    }
}
