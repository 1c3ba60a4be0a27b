/*
 * Gives lazy access to one scene component of type T: the first read looks it up through
 * GameObjectExtension.FindInScene and caches it.
 */
using System;

using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            // Comparing as UnityEngine.Object makes a destroyed instance count as null, so it is
            // looked up again.
            if ((UnityEngine.Object)_instance == (UnityEngine.Object)null)
            {
                _instance = (T)GameObjectExtension.FindInScene(typeof(T));
            }
            return _instance;
        }
    }
}
