/*
 * Concrete serializable lists, one per super power. Each binds a level data type and adds
 * translation keys and attributed getters that GetParams turns into description rows. A
 * ShowInDescriptionAsString getter names a tag and an order. GetParams pairs it by tag with a
 * ShowInDescriptionAsUnit getter in the same class and with a value attribute on the level data
 * type. Orders of 200 and above place these rows after the shared cooldown row at 100.
 */
using System;
using UnityEngine;
using SuperPowers;

[Serializable]
public class FireballDataList : SuperPowerDataList<FireballData>
{
    /// <summary>
    /// The stunTime row comes after cooldown. Its numbers come from a FireballData member whose
    /// value attribute uses the same tag, or 0 if there is none.
    /// </summary>
    [ShowInDescriptionAsString("stunTime", 200)]
    public string GetTranslatedStunTime()
    {
        return GetTranslatedText(stunTimeTag);
    }

    [ShowInDescriptionAsUnit("stunTime")]
    public string GetTranslatedStunTimeUnit()
    {
        return GetTranslatedText(stunTimeUnitTag);
    }

    /// <summary>
    /// Translation keys serialized into the asset and passed to GetTranslatedText by the getters
    /// above.
    /// </summary>
    [SerializeField] private string stunTimeTag = "";
    [SerializeField] private string stunTimeUnitTag = "";
}

[Serializable]
public class FakeBallsDataList : SuperPowerDataList<FakeBallsData>
{
    /// <summary>
    /// Duration has order 200 and ball count has 300, so duration is listed before the number of
    /// balls.
    /// </summary>
    [ShowInDescriptionAsString("durationTime", 200)]
    public string GetTranslatedDurationTime()
    {
        return GetTranslatedText(durationTimeTag);
    }

    [ShowInDescriptionAsUnit("durationTime")]
    public string GetTranslatedDurationTimeUnit()
    {
        return GetTranslatedText(durationTimeUnitTag);
    }

    [ShowInDescriptionAsString("numberOfBalls", 300)]
    public string GetTranslatedNumberOfBallsTag()
    {
        return GetTranslatedText(numberOfBallsTag);
    }

    /// <summary>
    /// The unit attribute is matched to its label by the numberOfBalls tag alone, not by its
    /// position in the class.
    /// </summary>
    [ShowInDescriptionAsUnit("numberOfBalls")]
    public string GetTranslatedNumberOfBallsUnit()
    {
        return GetTranslatedText(numberOfBallsUnitTag);
    }

    [SerializeField] private string durationTimeTag = "";
    [SerializeField] private string durationTimeUnitTag = "";
    [SerializeField] private string numberOfBallsTag = "";
    [SerializeField] private string numberOfBallsUnitTag = "";
}

[Serializable]
public class VanishingBallDataList : SuperPowerDataList<VanishingBallData>
{
    /// <summary>
    /// Maximum alpha has order 200 and comes before vanishing time at 300.
    /// </summary>
    [ShowInDescriptionAsString("maxAlpha", 200)]
    public string GetTranslatedMaxAlphaTag()
    {
        return GetTranslatedText(maxAlphaTag);
    }

    [ShowInDescriptionAsUnit("maxAlpha")]
    public string GetTranslatedMaxAlphaUnit()
    {
        return GetTranslatedText(maxAlphaUnitTag);
    }

    [ShowInDescriptionAsString("vanishingTime", 300)]
    public string GetTranslatedVanishingTime()
    {
        return GetTranslatedText(vanishingTimeTag);
    }

    /// <summary>
    /// This unit is paired with the vanishingTime row above through the shared tag.
    /// </summary>
    [ShowInDescriptionAsUnit("vanishingTime")]
    public string GetTranslatedVanishingTimeUnit()
    {
        return GetTranslatedText(vanishingTimeUnitTag);
    }

    [SerializeField] private string maxAlphaTag = "";
    [SerializeField] private string maxAlphaUnitTag = "";
    [SerializeField] private string vanishingTimeTag = "";
    [SerializeField] private string vanishingTimeUnitTag = "";
}

[Serializable]
public class FasterMovementDataList : SuperPowerDataList<FasterMovementData>
{
    /// <summary>
    /// Uses the same tags and orders as SlowerOpponentMovementDataList. The two are separate
    /// classes because each binds its own level data type.
    /// </summary>
    [ShowInDescriptionAsString("durationTime", 200)]
    public string GetTranslatedDurationTime()
    {
        return GetTranslatedText(durationTimeTag);
    }

    [ShowInDescriptionAsUnit("durationTime")]
    public string GetTranslatedDurationTimeUnit()
    {
        return GetTranslatedText(durationTimeUnitTag);
    }

    [ShowInDescriptionAsString("speedMultiplier", 300)]
    public string GetTranslatedSpeedMultiplier()
    {
        return GetTranslatedText(speedMultiplierTag);
    }

    [ShowInDescriptionAsUnit("speedMultiplier")]
    public string GetTranslatedSpeedMultiplierUnit()
    {
        return GetTranslatedText(speedMultiplierUnitTag);
    }

    [SerializeField] private string durationTimeTag = "";
    [SerializeField] private string durationTimeUnitTag = "";
    [SerializeField] private string speedMultiplierTag = "";
    [SerializeField] private string speedMultiplierUnitTag = "";
}

[Serializable]
public class RestoreStaminaDataList : SuperPowerDataList<RestoreStaminaData>
{
    /// <summary>
    /// The only extra row for this power, so its description has the cooldown row and the
    /// restoreAmount row.
    /// </summary>
    [ShowInDescriptionAsString("restoreAmount", 200)]
    public string GetTranslatedRestoreAmount()
    {
        return GetTranslatedText(restoreAmountTag);
    }

    [ShowInDescriptionAsUnit("restoreAmount")]
    public string GetTranslatedRestoreAmountUnit()
    {
        return GetTranslatedText(restoreAmountUnitTag);
    }

    [SerializeField] private string restoreAmountTag = "";
    [SerializeField] private string restoreAmountUnitTag = "";
}

[Serializable]
public class SlowerOpponentMovementDataList : SuperPowerDataList<SlowerOpponentMovementData>
{

    /// <summary>
    /// Duration has order 200 and the speed multiplier has 300, so the rows come in that order.
    /// </summary>
    [ShowInDescriptionAsString("durationTime", 200)]
    public string GetTranslatedDurationTime()
    {
        return GetTranslatedText(durationTimeTag);
    }

    [ShowInDescriptionAsUnit("durationTime")]
    public string GetTranslatedDurationTimeUnit()
    {
        return GetTranslatedText(durationTimeUnitTag);
    }

    [ShowInDescriptionAsString("speedMultiplier", 300)]
    public string GetTranslatedSpeedMultiplier()
    {
        return GetTranslatedText(speedMultiplierTag);
    }

    [ShowInDescriptionAsUnit("speedMultiplier")]
    public string GetTranslatedSpeedMultiplierUnit()
    {
        return GetTranslatedText(speedMultiplierUnitTag);
    }

    [SerializeField] private string durationTimeTag = "";
    [SerializeField] private string durationTimeUnitTag = "";
    [SerializeField] private string speedMultiplierTag = "";
    [SerializeField] private string speedMultiplierUnitTag = "";
}

[Serializable]
public class RockThrowDataList : SuperPowerDataList<RockThrowData>
{
    /// <summary>
    /// This getter and the unit getter below have no description attribute, so GetParams lists no
    /// row for the number of rocks.
    /// </summary>
    public string GetTranslatedNumberOfRocks()
    {
        return GetTranslatedText(numberOfRocksTag);
    }

    public string GetTranslatedNumberOfRocksUnit()
    {
        return GetTranslatedText(numberOfRocksUnitTag);
    }

    /// <summary>
    /// rockScale has a label attribute but no unit attribute, so its unit text is the default from
    /// FindTagString.
    /// </summary>
    [ShowInDescriptionAsString("rockScale", 300)]
    public string GetTranslatedRockScale()
    {
        return GetTranslatedText(rockScaleTag);
    }

    /// <summary>
    /// Without an attribute, this rock scale unit getter is never invoked by GetParams.
    /// </summary>
    public string GetTranslatedRockScaleUnit()
    {
        return GetTranslatedText(rockScaleUnitTag);
    }

    /// <summary>
    /// The tag here is rockStunTime, not stunTime. Tag matching is exact, so the value attribute on
    /// RockThrowData must use rockStunTime as well.
    /// </summary>
    [ShowInDescriptionAsString("rockStunTime", 400)]
    public string GetTranslatedStunTime()
    {
        return GetTranslatedText(stunTimeTag);
    }

    /// <summary>
    /// The rockStunTime tag pairs this unit with the stun time row at order 400, the last row for
    /// this power.
    /// </summary>
    [ShowInDescriptionAsUnit("rockStunTime")]
    public string GetTranslatedStinTimeUnity()
    {
        return GetTranslatedText(stunTimeUnitTag);
    }

    [SerializeField] private string numberOfRocksTag = "";
    [SerializeField] private string numberOfRocksUnitTag = "";
    [SerializeField] private string rockScaleTag = "";
    [SerializeField] private string rockScaleUnitTag = "";
    [SerializeField] private string stunTimeTag = "";
    [SerializeField] private string stunTimeUnitTag = "";
}

[Serializable]
public class InstantBlockDataList : SuperPowerDataList<InstantBlockData>
{
    /// <summary>
    /// Maximum height has order 200 and comes before show speed at 300.
    /// </summary>
    [ShowInDescriptionAsString("maxHeight", 200)]
    public string GetTranslatedMaxHeight()
    {
        return GetTranslatedText(maxHeightTag);
    }

    [ShowInDescriptionAsUnit("maxHeight")]
    public string GetTranslatedMaxHeightUnit()
    {
        return GetTranslatedText(maxHeightUnitTag);
    }

    [ShowInDescriptionAsString("showSpeed", 300)]
    public string GetTranslatedShowSpeed()
    {
        return GetTranslatedText(showSpeedTag);
    }

    /// <summary>
    /// This unit is paired with the showSpeed row above through the shared tag.
    /// </summary>
    [ShowInDescriptionAsUnit("showSpeed")]
    public string GetTranslatedShowSpeedUnit()
    {
        return GetTranslatedText(showSpeedUnitTag);
    }

    [SerializeField] private string maxHeightTag = "";
    [SerializeField] private string maxHeightUnitTag = "";
    [SerializeField] private string showSpeedTag = "";
    [SerializeField] private string showSpeedUnitTag = "";
}

[Serializable]
public class DisableOpponentPowerDataList : SuperPowerDataList<DisableOpponentPowerData>
{
    /// <summary>
    /// The only extra row for this power, listed after the cooldown row.
    /// </summary>
    [ShowInDescriptionAsString("durationTime", 200)]
    public string GetTranslatedDurationTime()
    {
        return GetTranslatedText(durationTimeTag);
    }

    [ShowInDescriptionAsUnit("durationTime")]
    public string GetTranslatedDurationTimeUnit()
    {
        return GetTranslatedText(durationTimeUnitTag);
    }

    [SerializeField] private string durationTimeTag = "";
    [SerializeField] private string durationTimeUnitTag = "";
}

/// <summary>
/// With no attributed getters of its own, this power's description has only the cooldown row
/// inherited from the base list.
/// </summary>
[Serializable]
public class AdditionalBallDataList : SuperPowerDataList<AdditionalBallData>
{
    // Does not have any parameters to show yet
}
