/*
 * Concrete, serializable UnityEvent subclasses for single-argument payloads. They let events
 * taking a float, int, byte, short, string, vector or ClientObject be shown and wired up in the
 * Unity inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable] public class FloatEvent : UnityEvent<float> { }
[Serializable] public class IntEvent : UnityEvent<int> { }
[Serializable] public class ByteEvent : UnityEvent<byte> { }
[Serializable] public class ShortEvent : UnityEvent<short> { }
[Serializable] public class StringEvent : UnityEvent<string> { }

[Serializable] public class Vector2Event : UnityEvent<Vector2> { }
[Serializable] public class Vector3Event : UnityEvent<Vector3> { }

[Serializable] public class ClientObjectEvent : UnityEvent<ClientObject> { }
