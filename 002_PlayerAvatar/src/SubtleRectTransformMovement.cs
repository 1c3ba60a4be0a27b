/*
 * Makes a UI element drift up and down around its starting y without end: each tween's completion
 * picks the next target on the opposite side, 10 to 35 units away, over 2 to 3.5 seconds.
 */
using UnityEngine;

public class SubtleRectTransformMovement : MonoBehaviour
{
    private RectTransform rectTransform;
    private float initialPositionY;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void StartMovement()
    {
        // Captures the base y at the moment of the call, so StartMovement must come after Awake.
        initialPositionY = rectTransform.anchoredPosition.y;
        CalculateNextMovement();
    }

    void CalculateNextMovement()
    {
        float nextPositionY = initialPositionY;

        // Strictly above the base moves down next; at or below it, including the first call at
        // rest, moves up.
        if (rectTransform.anchoredPosition.y > initialPositionY)
        {
            nextPositionY = initialPositionY + Random.Range(-35f, -10f);
        }
        else
        {
            nextPositionY = initialPositionY + Random.Range(10f, 35);
        }

        float time = Random.Range(2f, 3.5f);

        Move(rectTransform.anchoredPosition.y, nextPositionY, time);
    }

    void Move(float from, float to, float time)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", from, "to", to,
            "onupdate", "MovementTween",
            "time", time,
            "easetype", iTween.EaseType.easeInOutSine,
            "oncomplete", "CalculateNextMovement"));
    }

    void MovementTween(float value)
    {
        Vector2 currentPosition = rectTransform.anchoredPosition;
        currentPosition.y = value;

        rectTransform.anchoredPosition = currentPosition;
    }
}
