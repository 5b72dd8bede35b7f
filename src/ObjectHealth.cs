/*
 * Damage carries an amount, and ObjectHealth applies it to a health value that starts at maxHealth
 * on Awake. Positive amounts raise onHit, and zero or negative amounts raise onHeal. Reaching zero
 * health despawns the client object and raises onDeath. All damage is skipped while ignoreDamage
 * is set.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Damage
{
    [SerializeField]
    private float amount = 10f;


    public float Amount
    {
        get
        {
            return amount;
        }

        set
        {
            amount = value;
        }
    }
}

public class ObjectHealth : MonoBehaviour
{
    [SerializeField]
    private bool ignoreDamage = false;
    [SerializeField]
    private ClientObject clientObject;
    [SerializeField]
    private float maxHealth = 100f;
    [SerializeField]
    private FloatEvent onHit = new FloatEvent();
    [SerializeField]
    private FloatEvent onHeal = new FloatEvent();
    [SerializeField]
    private UnityEvent onDeath = new UnityEvent();

    public float CurrentHealth { get; private set; }

    public ClientObject ClientObject
    {
        get
        {
            return clientObject;
        }
    }

    public float MaxHealth
    {
        get
        {
            return maxHealth;
        }
    }

    private void Awake()
    {
        CurrentHealth = maxHealth;
    }

    public bool Hit(Damage damage)
    {
        if (ignoreDamage)
            return false;

        // Health stops at 0 but has no upper cap, so a negative amount heals past maxHealth: 95
        // hit by -10 becomes 105.
        CurrentHealth -= damage.Amount;
        if(CurrentHealth <= 0f)
        {
            CurrentHealth = 0f;
        }

        if(damage.Amount > 0f)
        {
            onHit.Invoke(damage.Amount);
        }
        else
        {
            // A zero amount also lands here, so it raises onHeal with 0.
            onHeal.Invoke(damage.Amount);
        }

        // At zero health the object despawns, then IsActive is cleared and onDeath fires, in that
        // order.
        if(CurrentHealth <= 0f)
        {
            ClientObject.Despawn();
            ClientObject.IsActive = false;
            onDeath.Invoke();
        }
        // Returns true whenever damage is not ignored, including zero and negative amounts.
        return true;
    }
}
