/*
 * Clones a component onto another GameObject by adding one of the same runtime type and copying
 * each public field's value by reflection; properties and non-public fields are not copied.
 */
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class ComponentHelper
    {
        public static T CopyComponent<T>(T original, GameObject destination) where T : Component
        {
            System.Type type = original.GetType();
            Component copy = destination.AddComponent(type);
            System.Reflection.FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }
            return copy as T;
        }
    }
}
