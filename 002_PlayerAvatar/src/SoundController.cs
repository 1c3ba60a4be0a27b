/*
 * Holds a single flag about multiple scenes, set and read by other code.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    private bool multipleScenes;

    public void SetMultipleScenes(bool b)
    {
        multipleScenes = b;
    }

    public bool IfMultipleScenes()
    {
        return multipleScenes;
    }
}
