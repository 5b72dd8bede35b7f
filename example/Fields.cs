using System;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// The engine loader's part: fills serialized fields, private ones too, as a scene or prefab file would.
/// </summary>
public static class Fields
{
    public static T Set<T>(T target, params (string name, object value)[] values)
    {
        foreach ((string name, object value) in values)
            Find(target.GetType(), name).SetValue(target, value);
        return target;
    }

    public static T Get<T>(object target, string name) => (T)Find(target.GetType(), name).GetValue(target);

    /// <summary>A serializable object as the loader builds it, with no constructor run.</summary>
    public static T New<T>(params (string name, object value)[] values) => Set((T)RuntimeHelpers.GetUninitializedObject(typeof(T)), values);

    private static FieldInfo Find(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, name);
    }
}
