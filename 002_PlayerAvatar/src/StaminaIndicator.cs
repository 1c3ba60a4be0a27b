/*
 * Drives three StaminaBar children: the main bar, a yellow bar that trails it, and a white bar
 * marking maximal regeneration. Gameplay stamina in 0 to 1 is mapped into the fill range 0.05 to
 * 0.94, and changes are scaled by that span before reaching the bars. Small changes move the main
 * bar at once, while large ones animate it and restart a 0.5 second timer, after which the yellow
 * bar catches up.
 */
using System.Collections;
using UnityEngine;

public class StaminaIndicator : MonoBehaviour
{
    private float stamina;
    private float staminaTarget;
    private StaminaBar staminaYellowBar;
    private StaminaBar staminaBar;

    /// <summary>
    /// The fill span is 0.94 minus 0.05, or 0.89, so a gameplay change of -0.1 becomes -0.089, and
    /// full stamina of 1 becomes 0.94 with the yellow bar 0.01 above.
    /// </summary>
    private const float maxStaminaValue = 0.94f;
    private const float minStaminaValue = 0.05f;
    private const float staminaYellowBarOffset = 0.01f;

    private Coroutine yellowStaminaBarDelay;
    private StaminaBar staminaWhiteBar;


    private void Awake()
    {
        DefineConnections();
    }
    
    private void DefineConnections()
    {
        staminaWhiteBar = transform.FindDeepChild("StaminaWhiteBar").GetComponent<StaminaBar>();
        staminaYellowBar = transform.FindDeepChild("StaminaYellowBar").GetComponent<StaminaBar>();
        staminaBar = transform.FindDeepChild("StaminaBar").GetComponent<StaminaBar>();
    }
    
    public void ChangeStaminaWithoutDelay(float staminaToChange)
    {
        float changeStaminaValue = ChangeStaminaValueScale(staminaToChange);
        stamina += changeStaminaValue;
        
        staminaBar.SetBarLevelImmediately(stamina);
        
        // While a delayed catch-up is pending the yellow bar is left alone, so the timer decides
        // its next target.
        if (yellowStaminaBarDelay == null)
        {
            staminaYellowBar.ChangeBarLevel(changeStaminaValue);
        }
    }
    
    public void ChangeStaminaWithDelay(float staminaToChange)
    {
        stamina += ChangeStaminaValueScale(staminaToChange);
        staminaBar.ChangeBarLevel(ChangeStaminaValueScale(staminaToChange));
        
        WaitToMoveYellowStaminaBar();
    }
    
    float ChangeStaminaValueScale(float originalStaminaLevel)
    {
        return (maxStaminaValue - minStaminaValue) * originalStaminaLevel;
    }

    float ConvertStaminaValueToVisualization(float originalStaminaLevel)
    {
        return minStaminaValue + ChangeStaminaValueScale(originalStaminaLevel);
    }

    public void SetStamina(float staminaLevel)
    {
        stamina = ConvertStaminaValueToVisualization(staminaLevel);
        
        staminaBar.SetBarLevelImmediately(stamina);
        staminaYellowBar.SetBarLevelImmediately(stamina + staminaYellowBarOffset);
    }

    private IEnumerator DelayYellowStaminaBar()
    {
        yield return new WaitForSeconds(0.5f);

        // If the main bar is still animating after 0.5 seconds, the yellow target is not changed
        // on this pass.
        if (!staminaBar.IsBarMoving)
        {
            staminaYellowBar.BarLevelTarget = staminaBar.BarLevel + staminaYellowBarOffset;
        }

        yellowStaminaBarDelay = null;
    }

    void WaitToMoveYellowStaminaBar()
    {
        if (yellowStaminaBarDelay != null)
        {
            StopCoroutine(yellowStaminaBarDelay);
        }

        yellowStaminaBarDelay = StartCoroutine(DelayYellowStaminaBar());
    }

    public void CheckMaxRegenrationStamina(PlayerAvatar.Player player)
    {
        float xMin = 0f;
        float xMax = player.Stamina.MaximalStamina;
        float x = player.Stamina.MaximalRegenerationStamina;
        // Maps the regeneration cap from 0..MaximalStamina onto 0.05..0.95; with MaximalStamina
        // 100 and a cap of 60 that gives 0.05 + 60 × 0.9 / 100 = 0.59.
        float targetStaminaLevel = Normalize(minStaminaValue, maxStaminaValue + staminaYellowBarOffset, xMin, xMax, x);
        staminaWhiteBar.SetBarLevelImmediately(targetStaminaLevel);
    }
    
    private float Normalize(float a, float b, float xMin, float xMax, float x)
    {
        return a + (x - xMin) * (b - a) / (xMax - xMin);
    }
}
