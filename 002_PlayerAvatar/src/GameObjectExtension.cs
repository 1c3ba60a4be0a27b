/*
 * Scene lookups shared by the game. FindInScene backs Singleton<T>: it returns the live component
 * of the type, or creates a GameObject named after the type that holds it and survives scene
 * loads.
 */
using System;
using UnityEngine;

public static class GameObjectExtension
{
    public static UnityEngine.Object FindInScene(Type type)
    {
        UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(type);
        if (found != null)
        {
            return found;
        }

        GameObject gameObject = new GameObject(type.Name);
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        return gameObject.AddComponent(type);
    }

    /// <summary>
    /// Returns null when no descendant has that name.
    /// </summary>
    public static T GetComponentFromNamedChild<T>(this GameObject gameObject, string name) where T : Component
    {
        Transform child = gameObject.transform.FindDeepChild(name);
        return child == null ? null : child.GetComponent<T>();
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }
}
