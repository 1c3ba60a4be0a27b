using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
    /// <summary>
    /// Picks with Unity's random generator, so the seed set in Globals applies. Throws on an empty
    /// list.
    /// </summary>
    public static T GetRandom<T>(this IList<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }
}
