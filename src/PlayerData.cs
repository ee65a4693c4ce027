/*
 * Holds the player's survival stats and turns them into damage, death and bar updates each time
 * UpdateStats runs. Hunger and thirst drain at fixed rates, warmth moves toward the zone target
 * plus the clothes bonus, and any of the three at zero drains health. The Change methods apply
 * instant changes clamped to each stat's range, while ChangeMaxStats shifts the maxima those
 * clamps use.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's survival stats. GameController calls UpdateStats every FixedUpdate; the rates are
/// per second of scaled time, so nothing changes while the game is paused.
/// </summary>
public class PlayerData : MonoBehaviour
{
    public RecipeList recList = RecipeList.Main;
    public GameController.GameState gameState = GameController.GameState.GameProcess;

    [Header("Stats")]
    public float healthCurrent = 100;
    public float healthMax = 100;
    public float energyCurrent = 100;
    public float energyMax = 100;
    public float fulnessCurrent = 100;
    public float fulnessMax = 100;
    public float waterCurrent = 100;
    public float waterMax = 100;
    public float warmCurrent = 100;
    public float warmMax = 100;
    public float oxygenCurrent = 100;
    public float oxygenMax = 100;

    [Header("Rates per second")]
    public float fulnessPerSecond = 0.1f;
    public float waterPerSecond = 0.15f;
    public float healthLossPerSecond = 1f;
    public float warmPerSecond = 1f;

    [Header("Warmth")]
    public float WarmResistance = 100;  // the zone's target warmth (ChangeTemperRegTrigger)
    public int warmBonus;               // from worn clothes

    [Header("Inventory")]
    public int InventorySize;
    public int InventoryMaxSize = 20;
    public int[] counterGathered;

    [Header("Bars")]
    public StatBar healthBar;
    public StatBar energyBar;
    public StatBar fulnessBar;
    public StatBar waterBar;
    public StatBar warmBar;

    // Death is called once until health is above 0 again
    bool dead;

    void Awake()
    {
        // One counter per ItemType, indexed by the enum's int value, which works because the
        // values run from 0 with no gaps.
        counterGathered = new int[Enum.GetValues(typeof(ItemType)).Length];
    }

    public void ChangeHealth(int amount)
    {
        // A hit that takes health to 0 does not call Death here; that happens on the next
        // UpdateStats.
        healthCurrent = Mathf.Clamp(healthCurrent + amount, 0, healthMax);
    }

    public void ChangeEnergy(float amount)
    {
        energyCurrent = Mathf.Clamp(energyCurrent + amount, 0, energyMax);
    }

    public void ChangeStats(float health, float energy, float fulness, float oxygen, float water)
    {
        healthCurrent = Mathf.Clamp(healthCurrent + health, 0, healthMax);
        energyCurrent = Mathf.Clamp(energyCurrent + energy, 0, energyMax);
        fulnessCurrent = Mathf.Clamp(fulnessCurrent + fulness, 0, fulnessMax);
        oxygenCurrent = Mathf.Clamp(oxygenCurrent + oxygen, 0, oxygenMax);
        waterCurrent = Mathf.Clamp(waterCurrent + water, 0, waterMax);
    }

    /// <summary>
    /// Clothes put on (or, negated, taken off). Both warmth values raise the warmth target.
    /// </summary>
    public void ChangeMaxStats(int health, int energy, int warm, int warmCoaf)
    {
        healthMax += health;
        energyMax += energy;
        warmBonus += warm + warmCoaf;
        // Current values are cut down to lowered maxima but not raised when maxima grow; for
        // example, healthMax going from 100 to 90 with health at 95 leaves health at 90.
        healthCurrent = Mathf.Min(healthCurrent, healthMax);
        energyCurrent = Mathf.Min(energyCurrent, energyMax);
    }

    public void UpdateStats()
    {
        float dt = Time.deltaTime;

        fulnessCurrent -= fulnessPerSecond * dt;
        waterCurrent -= waterPerSecond * dt;

        // Warmth follows the zone plus the clothes
        float target = WarmResistance + warmBonus;
        float step = warmPerSecond * dt;
        // When the gap is within one step, warmth snaps to the target so it never overshoots and
        // flips back and forth. The clamp below still caps it at warmMax, so a target of 130 with
        // warmMax 100 holds warmth at 100.
        if (Mathf.Abs(target - warmCurrent) <= step)
            warmCurrent = target;
        else
            warmCurrent += warmCurrent < target ? step : -step;

        fulnessCurrent = Mathf.Clamp(fulnessCurrent, 0, fulnessMax);
        waterCurrent = Mathf.Clamp(waterCurrent, 0, waterMax);
        warmCurrent = Mathf.Clamp(warmCurrent, 0, warmMax);
        energyCurrent = Mathf.Clamp(energyCurrent, 0, energyMax);
        oxygenCurrent = Mathf.Clamp(oxygenCurrent, 0, oxygenMax);

        // Hunger, thirst or cold hurt
        if (fulnessCurrent <= 0 || waterCurrent <= 0 || warmCurrent <= 0)
            healthCurrent -= healthLossPerSecond * dt;
        // At 1 per second, a full 100 health reaches 0 after 100 scaled seconds, and this clamp
        // keeps it at 0 rather than below.
        healthCurrent = Mathf.Clamp(healthCurrent, 0, healthMax);

        if (healthCurrent <= 0)
        {
            // The latch makes Death run once per drop to 0. Any health above 0 on a later call,
            // such as healing through ChangeStats, clears it.
            if (!dead)
            {
                dead = true;
                GameController.Instance.playerController.Death();
            }
        }
        else
        {
            dead = false;
        }

        UpdateBar(healthBar, healthCurrent, healthMax);
        UpdateBar(energyBar, energyCurrent, energyMax);
        UpdateBar(fulnessBar, fulnessCurrent, fulnessMax);
        UpdateBar(waterBar, waterCurrent, waterMax);
        UpdateBar(warmBar, warmCurrent, warmMax);
    }

    void UpdateBar(StatBar bar, float current, float max)
    {
        if (bar != null)
        {
            // Bars take ints, so values are truncated: 99.9 health shows as 99.
            bar.SetMax((int)max);
            bar.SetCurrent((int)current);
        }
    }
}
