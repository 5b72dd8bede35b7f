using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// A queued input with integer parameters and flags controlling override and busy behaviour.
/// </summary>
[System.Serializable]
public class InputEvent
{
    [SerializeField]
    private InputEventType inputEventType;
    /// <summary>
    /// Direction, etc.
    /// </summary>
    [Tooltip("Direction, etc.")]
    [SerializeField]
    private List<int> parameters = new List<int>();
    /// <summary>
    /// If true, previous comparable non-stackable inputEvents are ignored.
    /// </summary>
    [Tooltip("If true, previous comparable non-stackable inputEvents are ignored.")]
    [SerializeField]
    private bool overrideNonstackables = true;
    /// <summary>
    /// If false, inputEvent is discarded if object is busy processing similar action.
    /// </summary>
    [Tooltip("If false, inputEvent is discarded if object is busy processing similar action.")]
    [SerializeField]
    private bool waitIfBusy = false;


    public InputEvent(InputEventType _inputEventType, List<int> _parameters, bool _overrideNonstackables = true, bool _waitIfBusy = false)
    {
        inputEventType = _inputEventType;
        parameters = _parameters;
        overrideNonstackables = _overrideNonstackables;
        waitIfBusy = _waitIfBusy;
    }

    public InputEvent(InputEventType _inputEventType, int _parameter, bool _overrideNonstackables = true, bool _waitIfBusy = false)
        : this(_inputEventType, new List<int> { _parameter }, _overrideNonstackables, _waitIfBusy) { }

    public InputEventType InputEventType
    {
        get
        {
            return inputEventType;
        }
    }

    public List<int> Parameters
    {
        get
        {
            return parameters;
        }
    }

    /// <summary>
    /// If true, previous comparable non-stackable inputEvents are ignored.
    /// </summary>
    public bool OverrideNonstackables
    {
        get
        {
            return overrideNonstackables;
        }
    }

    /// <summary>
    /// If false, inputEvent is discarded if object is busy processing similar action.
    /// </summary>
    public bool WaitIfBusy
    {
        get
        {
            return waitIfBusy;
        }
    }

    /// <summary>
    /// Events count as comparable when their type values fall in the same block of 20, e.g. types
    /// 20 and 39 match, 19 and 20 do not; the same type always matches itself.
    /// </summary>
    public bool IsNonstackable(InputEvent comparison)
    {
        if (Math.Floor((float)inputEventType / 20f) == Math.Floor(((float)comparison.inputEventType / 20f)))
            return true;
        return false;
    }
}
