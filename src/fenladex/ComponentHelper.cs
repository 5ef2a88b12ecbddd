/*
 * Copies a component onto another GameObject by adding a new component of the same runtime type
 * and copying its fields through reflection.
 */
using UnityEngine;
using System.Reflection;

namespace fenladex {
    public class ComponentHelper {
        /// <summary>
        /// The flags take only public instance fields declared on the runtime type itself, so
        /// properties and inherited fields are not copied.
        /// </summary>
        public static T CopyComponent<T>(T original, GameObject destination) where T : Component {
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.FlattenHierarchy;
            System.Type type = original.GetType();
            Component copy = destination.AddComponent(type);
            FieldInfo[] fields = type.GetFields(flags);
            foreach (FieldInfo field in fields) {
                field.SetValue(copy, field.GetValue(original));
            }
            return copy as T;
        }
    }
}
