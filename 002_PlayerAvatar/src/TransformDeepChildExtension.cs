using System.Collections.Generic;
using UnityEngine;

public static class TransformDeepChildExtension
{
    /// <summary>
    /// Searches all descendants breadth first, so the shallowest child with the name wins; null
    /// when there is none.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            for (int i = 0; i < current.childCount; i++)
            {
                Transform child = current.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }
}
