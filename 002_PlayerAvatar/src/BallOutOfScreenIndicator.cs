/*
 * Keeps one UI indicator per ball in the scene and, each frame, shows an indicator only while its
 * ball is near or above the top edge of the orthographic camera view. A shown indicator slides
 * sideways to follow its ball and shrinks as the ball rises. Awake measures the view in world
 * units and the canvas width in pixels. Update does nothing until Initialize supplies the
 * controller. Before the loop, the indicator list is grown or trimmed to the ball count, so
 * indicator i pairs with ball i of that frame's list.
 */
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class BallOutOfScreenIndicator : MonoBehaviour
{
    public GameObject ballIndicatorPrefab;

    private float screenHeight;
    private float screenWidth;

    private float canvasWidth;

    private float maxScale = 1f;
    private float minScale = 0.5f;

    private IGameController gameController;
    private List<GameObject> indicators;

    private void Awake()
    {
        screenHeight = Camera.main.orthographicSize * 2f;
        screenWidth = screenHeight * Camera.main.aspect;

        canvasWidth = Screen.width;

        indicators = new List<GameObject>();
    }

    public void Initialize(IGameController gameController)
    {
        this.gameController = gameController;
    }

    private void Update()
    {
        if (gameController == null) return;

        List<Ball> balls = gameController.BallsManager.GetAllBallsInScene();
        AdjustIndicatorsAmountToBallsOutOfScreenAmount(balls.Count);

        for (int i = 0; i < balls.Count; i++)
        {
            // The threshold is half the view height minus 0.5 units: with orthographicSize 5 the
            // view is 10 tall, so an indicator appears once its ball's y passes 4.5.
            if (balls[i].Transform.position.y > screenHeight * 0.5f - 0.5f)
            {
                indicators[i].GetComponent<UnityEngine.UI.Image>().enabled = true;

                // Maps world x to canvas pixels with world x 0 at the canvas centre: with
                // screenWidth 17.78 and canvasWidth 1920, x = 0 gives 960 and x = 8.89 gives 1920.
                float indicatorPosX = balls[i].Transform.position.x / screenWidth * canvasWidth + canvasWidth * 0.5f;
                // Only x follows the ball; the indicator keeps its current y.
                indicators[i].transform.position = new Vector3(indicatorPosX, indicators[i].transform.position.y, 0f);

                // At the top edge this is 0, giving full scale, and 2 units higher it reaches 1,
                // giving minScale; it stays within 0 and 1.
                float heightAboveScreen = Mathf.Clamp01((balls[i].Transform.position.y - screenHeight * 0.5f) / 2f);
                // Interpolates from maxScale down to minScale: a ball 1 unit above the edge gives
                // heightAboveScreen 0.5, so the scale is 0.5 + 0.5 * 0.5 = 0.75.
                indicators[i].transform.localScale = Vector3.one * (minScale + (maxScale - minScale) * (1f - heightAboveScreen));
            }
            else
            {
                indicators[i].GetComponent<UnityEngine.UI.Image>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Only the difference is added or removed, so existing indicators are reused from frame to
    /// frame.
    /// </summary>
    private void AdjustIndicatorsAmountToBallsOutOfScreenAmount(int ballsAmount)
    {
        if (indicators.Count < ballsAmount)
        {
            AddIndicators(ballsAmount - indicators.Count);
        }
        else if (indicators.Count > ballsAmount)
        {
            RemoveIndicators(indicators.Count - ballsAmount);
        }
    }

    private void AddIndicators(int count)
    {
        for (int i = 0; i < count; i++)
        {
            AddIndicator();
        }
    }

    private void AddIndicator()
    {
        GameObject indicator = Instantiate(ballIndicatorPrefab, transform);
        indicators.Add(indicator);
    }

    private void RemoveIndicators(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Removes from the front, so the remaining indicators shift down and keep pairing by
            // index with the balls.
            Destroy(indicators[0]);
            indicators.RemoveAt(0);
        }
    }
}
