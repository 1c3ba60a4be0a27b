/*
 * Tracks a stamina pool with three values: the fixed maximum, the current amount and a
 * regeneration ceiling that starts at the maximum. Overdrawing below zero lowers the ceiling.
 * Gains and full restores cannot go past that ceiling until RecoverMaximalStamina raises it again,
 * never above the maximum.
 */
using UnityEngine;


public class Stamina
{
    private float maxStamina;
    private float stamina;
    private float maxRegenerationStamina;

    public float MaximalRegenerationStamina { get { return maxRegenerationStamina; } }

    public float MaximalStamina { get { return maxStamina; } }

    public float CurrentStamina { get { return stamina; } }

    public float StaminaPercent
    {
        get
        {
            return CurrentStamina / MaximalStamina;
        }
    }

    public float StmainaModifier
    {
        get { return stmainaModifier; }
        set { stmainaModifier = value; }
    }
    private float stmainaModifier = 1.0f;

    public Stamina(float maxValue)
    {
        this.maxStamina = maxValue;
        this.stamina = maxStamina;
        this.maxRegenerationStamina = maxStamina;
    }

    public void AddStamina(float value)
    {
        stamina = Mathf.Min(stamina + value, maxRegenerationStamina);
    }

    public void DecreaseStamina(float value)
    {
        // The modifier scales every cost; at 1.0 costs apply unchanged.
        stamina -= value * StmainaModifier;
        if (stamina < 0.0f)
        {
            DecreaseMaximalStamina(stamina);
            stamina = 0.0f;
        }
    }

    public void RestoreStamina()
    {
        stamina = maxRegenerationStamina;
    }

    private void DecreaseMaximalStamina(float stamina)
    {
        // The ceiling loses 20% of the overdraft, floored at 10% of the maximum: with max 100,
        // stamina 10 and cost 30 the result is -20, so the ceiling drops from 100 to 96.
        maxRegenerationStamina = Mathf.Max(maxStamina * 0.1f, maxRegenerationStamina - Mathf.Abs(stamina) * 0.2f);
    }

    public void RecoverMaximalStamina(float stamina)
    {
        maxRegenerationStamina = Mathf.Min(maxStamina, maxRegenerationStamina + Mathf.Abs(stamina));
    }
}
