using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the inspector's part for a component: each serialized reference it leaves unset (a
/// GameObject, a component or a sprite) gets a child object named after the field.
/// </summary>
public static class Wire
{
    public static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || (UnityEngine.Object)field.GetValue(component) != null) continue;
            field.SetValue(component, Make(field.FieldType, field.Name, component.transform));
        }
        return component;
    }

    /// <summary>
    /// A new child of that name holding what the type asks for.
    /// </summary>
    public static UnityEngine.Object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(Sprite))
            return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f).Named(name);
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return null;
        GameObject child = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        child.transform.SetParent(parent, false);
        if (type == typeof(GameObject)) return child;
        if (type == typeof(Transform)) return child.transform;
        return child.AddComponent(type);
    }

    static Sprite Named(this Sprite sprite, string name)
    {
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A child object with a component, wired to its parent.
    /// </summary>
    public static T Child<T>(Transform parent, string name) where T : Component
    {
        return (T)Make(typeof(T), name, parent);
    }
}
