/*
 * Compares the creature's current health with a fixed amount using the chosen relation. A relation
 * value outside the three cases yields false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newCondition", menuName = "AI/Condition - HP Amount", order = 100)]
public class AiCond_HealthAmount : ConditionNodeSO
{
    [SerializeField] private equalityEnum HpStatus = equalityEnum.equal;
    [SerializeField] private float amount = 0;

    public override bool IsTrue(BehaviourTreeInstance host)
    {
        switch (HpStatus)
        {
            case equalityEnum.lessThan:
                if (host.Host.Health.CurrentHealth < amount)
                    return true;
                break;
            case equalityEnum.equal:
                // This is an exact comparison, so with amount 5 only health of exactly 5 passes.
                if (host.Host.Health.CurrentHealth == amount)
                    return true;
                break;
            case equalityEnum.moreThan:
                if (host.Host.Health.CurrentHealth > amount)
                    return true;
                break;
        }
        return false;
    }
}
