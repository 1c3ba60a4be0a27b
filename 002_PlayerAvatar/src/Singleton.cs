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
            // T is a UnityEngine.Object, so a destroyed instance compares equal to null and is
            // looked up again.
            if (_instance == null)
            {
                _instance = (T)GameObjectExtension.FindInScene(typeof(T));
            }
            return _instance;
        }
    }
}
