/*
 * Scales a sprite uniformly so it covers the whole main orthographic camera view, letting one axis
 * overflow instead of leaving bars.
 */
using UnityEngine;

public class ResizeToScreenSize : MonoBehaviour
{
    void Awake()
    {
        ResizeSpriteToScreen();
    }

    [ContextMenu("Resize")]
    void ResizeSpriteToScreen()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        if (sr == null)
        {
            return;
        }

        transform.localScale = Vector3.one;

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        float worldScreenHeight = Camera.main.orthographicSize * 2.0f;

        // The larger factor wins: the first term is for the view's world width and the second for
        // its height, so both edges are covered.
        float resizeValue = Mathf.Max(worldScreenHeight / Screen.height * Screen.width / width, worldScreenHeight / height);
        transform.localScale = new Vector3(resizeValue, resizeValue, 1f);
    }
}
