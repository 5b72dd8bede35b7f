/*
 * Base for creature input handling. Subclasses process the queued inputs and report whether they
 * are busy, and all of them share the InputReceiver component this type requires.
 */
using UnityEngine;

[RequireComponent(typeof(InputReceiver))]
public abstract class CreatureInputHandler : MonoBehaviour
{

    [SerializeField]
    protected InputReceiver inputReceiver;


    public abstract void HandleInputs();


    public abstract bool IsBusy();


    public InputReceiver InputReceiver
    {
        get
        {
            return inputReceiver;
        }
    }
}
