using System.Collections;
using UnityEngine;

/// <summary>
/// Zooms an orthographic camera in on the player for the result screen. The zoomed view stays
/// inside the view the camera had before, so no area outside the court comes into sight.
/// </summary>
public class ZoomCameraToPlayer : MonoBehaviour
{
    // The component is added at run time, so these are fixed here.
    private const float zoomTime = 0.8f;
    private const float zoomScale = 0.7f;

    public void ZoomToPlayer(Camera camera, Transform player)
    {
        StartCoroutine(Zoom(camera, player));
    }

    IEnumerator Zoom(Camera camera, Transform player)
    {
        float startSize = camera.orthographicSize;
        float endSize = startSize * zoomScale;
        Vector3 startPosition = camera.transform.position;

        // The centre may move by the margin the smaller view leaves on each side.
        float marginY = startSize - endSize;
        float marginX = marginY * camera.aspect;
        Vector3 endPosition = new Vector3(
            startPosition.x + Mathf.Clamp(player.position.x - startPosition.x, -marginX, marginX),
            startPosition.y + Mathf.Clamp(player.position.y - startPosition.y, -marginY, marginY),
            startPosition.z);

        float progress = 0f;
        while (progress < 1f)
        {
            progress = Mathf.Min(1f, progress + Time.deltaTime / zoomTime);
            camera.orthographicSize = Mathf.Lerp(startSize, endSize, progress);
            camera.transform.position = Vector3.Lerp(startPosition, endPosition, progress);
            yield return null;
        }
    }
}
