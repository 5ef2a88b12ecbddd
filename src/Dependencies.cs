using System;
using System.Collections.Generic;

/// <summary>
/// Global registry: each script registers itself under its type and others look it up.
/// </summary>
public static class Dependencies
{
    private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

    /// <summary>
    /// A later instance of the same type replaces the earlier one, as when a scene is loaded again.
    /// </summary>
    public static void Set<T>(T instance)
    {
        instances[typeof(T)] = instance;
    }

    /// <summary>
    /// Returns default when nothing is registered under T.
    /// </summary>
    public static T Get<T>()
    {
        object instance;
        return instances.TryGetValue(typeof(T), out instance) ? (T)instance : default(T);
    }
}
