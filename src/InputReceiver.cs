/*
 * Collects input events in a list. The main AddInputEvent can first remove earlier events of the
 * same group, then appends the new event. The two convenience overloads build an InputEvent and
 * pass it to that same method.
 */
using System.Collections.Generic;
using UnityEngine;


public class InputReceiver : MonoBehaviour
{
    public List<InputEvent> InputEventStack { get; set; } = new List<InputEvent>();


    public void AddInputEvent(InputEvent _inputEvent)
    {
        if (_inputEvent.OverrideNonstackables)
        {
            for (int i = InputEventStack.Count - 1; i >= 0; i--)
            {
                // IsNonstackable compares type values divided by 20 and floored, so types 20 to 39
                // fall in one group. The loop walks backwards so indices stay valid while items
                // are removed.
                if (InputEventStack[i].IsNonstackable(_inputEvent))
                    InputEventStack.RemoveAt(i);
            }
        }

        // An event with OverrideNonstackables false is appended without removing anything.
        InputEventStack.Add(_inputEvent);
    }

    public void AddInputEvent(InputEventType _inputEventType, int _parameter, bool _overrideNonstackables = true, bool _waitIfBusy = false)
    {
        AddInputEvent(new InputEvent(_inputEventType, _parameter, _overrideNonstackables, _waitIfBusy));
    }

    public void AddInputEvent(InputEventType _inputEventType, List<int> _parameters, bool _overrideNonstackables = true, bool _waitIfBusy = false)
    {
        AddInputEvent(new InputEvent(_inputEventType, _parameters, _overrideNonstackables, _waitIfBusy));
    }
}
