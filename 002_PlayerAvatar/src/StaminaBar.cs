/*
 * Animates an Image fill toward a target level. A coroutine started in Awake calls MoveBar every
 * fixed step, moving barLevel by speed times fixedDeltaTime toward barLevelTarget and clamping at
 * the target, so speed 1 with a 0.02 step takes 20 steps to go from 0.9 to 0.5.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StaminaBar : MonoBehaviour
{
    private float barLevel;
    private float barLevelTarget;
    private Image bar;
    private float speed = 1f;
    private bool isBarMoving;
    
    public bool IsBarMoving => isBarMoving;
    public float BarLevelTarget
    {
        set => barLevelTarget = value;
    }
    public float BarLevel => barLevel;
    
    private void Awake()
    {
        bar = GetComponent<Image>();
        
        StartCoroutine(MovingBar());
    }
    
    public void SetBarLevelImmediately(float level)
    {
        barLevelTarget = level;
        
        barLevel = barLevelTarget;
        bar.fillAmount = barLevel;
        isBarMoving = false;
    }
    
    public void ChangeBarLevel(float barLevelToChange)
    {
        // This is a relative change: it adds to the current target and takes one step at once
        // instead of waiting for the next fixed update.
        barLevelTarget += barLevelToChange;
        isBarMoving = true;
        MoveBar();
    }
    
    private IEnumerator MovingBar()
    {
        while (true)
        {
            MoveBar();
            yield return new WaitForFixedUpdate();
        }
    }

    void MoveBar()
    {
        
        if (barLevelTarget < barLevel)
        {
            barLevel -= speed * Time.fixedDeltaTime;
            // An overshoot snaps to the target, and this snap clears isBarMoving.
            if (barLevel < barLevelTarget)
            {
                barLevel = barLevelTarget;
                isBarMoving = false;
            }
        }
        else if (barLevelTarget > barLevel)
        {
            barLevel += speed * Time.fixedDeltaTime;
            if (barLevel > barLevelTarget)
            {
                barLevel = barLevelTarget;
                isBarMoving = false;
            }
        }

        bar.fillAmount = barLevel;
    }
}
