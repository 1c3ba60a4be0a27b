/*
 * Defines the serializable data for one super power: a list of per-level data objects, an unlock
 * level, images and translation keys. It also builds description rows by reflection. GetParams
 * gathers ShowInDescriptionAsString and ShowInDescriptionAsUnit attributes from the list object's
 * own members, and ShowInDescriptionAsValue attributes from the current and next level objects. It
 * sorts the string attributes by order and, for each tag, produces the translated label, the
 * current and next values and the translated unit. SuperPowersDataScriptableObject is the asset
 * that holds one such list per power.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using SuperPowers;

[Serializable]
public class SuperPowerDataList<T> : ISuperPowerDataList where T : BaseSuperPowerData
{
    [Header("Misc")]
    [Space(10)]
    [SerializeField] private int unlockLevel = 0;
    [SerializeField] private Sprite icon;
    [SerializeField] private Sprite previewImage;

    /// <summary>
    /// The list index is the level number, and GetLevel returns null for any level outside 0 to
    /// Count - 1.
    /// </summary>
    [SerializeField] private List<T> levels = new List<T>();

    public List<T> GetAllLevels()
    {
        return levels;
    }

    public T GetLevel(int level)
    {
        if (level < 0)
        {
            return null;
        }

        if (level >= levels.Count)
        {
            return null;
        }

        return levels[level];
    }

    public int GetMinLevel()
    {
        return 0;
    }

    public int GetMaxLevel()
    {
        // An empty list also gives 0 here, so a maximum level of 0 does not prove that level 0
        // exists.
        return Mathf.Max(0, levels.Count - 1);
    }

    public int GetUnlockLevel()
    {
        return unlockLevel;
    }

    public Sprite GetIcon()
    {
        return icon;
    }

    public Sprite GetPreviewImage()
    {
        return previewImage;
    }

    [Header("Tags for translation")]
    [Space(10)]
    [SerializeField] private string superPowerNameTag = "";
    [SerializeField] private string superPowerDescriptionTag = "";

    [SerializeField] private string cooldownTimeTag = "";
    [SerializeField] private string cooldownTimeUnitTag = "";

    public string GetTranslatedSuperPowerName()
    {
        return GetTranslatedText(superPowerNameTag);
    }

    public string GetTranslatedSuperPowerDescription()
    {
        return GetTranslatedText(superPowerDescriptionTag);
    }

    /// <summary>
    /// The cooldown row has order 100, which puts it before the subclass rows that use 200 and
    /// above.
    /// </summary>
    [ShowInDescriptionAsString("cooldownTime", 100)]
    public string GetTranslatedCooldownTimeTag()
    {
        return GetTranslatedText(cooldownTimeTag);
    }

    [ShowInDescriptionAsUnit("cooldownTime")]
    public string GetTranslatedCooldownTimeUnitTag()
    {
        return GetTranslatedText(cooldownTimeUnitTag);
    }

    protected string GetTranslatedText(string tag)
    {
        // Needs LanguageController.instance to be set whenever a translated getter runs.
        return LanguageController.instance.GetStringWithNewLinesAndSpaces(tag);
    }

    /// <summary>
    /// Explicit interface version that returns the typed level as its base type.
    /// </summary>
    BaseSuperPowerData ISuperPowerDataList.GetLevel(int level)
    {
        return GetLevel(level);
    }

    public List<Tuple<string, float, float, string>> GetParams(int currentLevel, int nextLevel)
    {
        List<Tuple<string, float, float, string>> texts = new List<Tuple<string, float, float, string>>();

        // A next level past the last shows the current one, so no change.
        T tCurrentLevel = GetLevel(currentLevel);
        T tNextLevel = GetLevel(nextLevel) ?? tCurrentLevel;

        List<ShowInDescriptionAsStringAttribute> stringAttributes = GetAttributes<ShowInDescriptionAsStringAttribute>(this);
        List<ShowInDescriptionAsUnitAttribute> unitAttributes = GetAttributes<ShowInDescriptionAsUnitAttribute>(this);
        // Value attributes are read from the level objects, so a null current level fails inside
        // GetAttributes.
        List<ShowInDescriptionAsValueAttribute> currentValueAttributes = GetAttributes<ShowInDescriptionAsValueAttribute>(tCurrentLevel);
        List<ShowInDescriptionAsValueAttribute> nextValueAttributes = GetAttributes<ShowInDescriptionAsValueAttribute>(tNextLevel);

        // OrderBy is stable, so attributes with the same order keep the order in which reflection
        // returned them.
        stringAttributes = stringAttributes.OrderBy(x => x.GetOrder()).ToList();

        for (int i = 0; i < stringAttributes.Count; i++)
        {
            string tag = stringAttributes[i].GetTag();
            // The label text comes from invoking the attributed getter method that carries this
            // tag.
            string textTag = FindTagString<ShowInDescriptionAsStringAttribute>(this, stringAttributes, tag);
            // If no value attribute on the level object shares this tag, the value is 0.
            float currentValue = FindTagFloat<ShowInDescriptionAsValueAttribute>(tCurrentLevel, currentValueAttributes, tag);
            float nextValue = FindTagFloat<ShowInDescriptionAsValueAttribute>(tNextLevel, nextValueAttributes, tag);
            // A tag with no unit attribute gets the default string from FindTagString.
            string unitTag = FindTagString<ShowInDescriptionAsUnitAttribute>(this, unitAttributes, tag);

            texts.Add(new Tuple<string, float, float, string>(textTag, currentValue, nextValue, unitTag));
        }

        return texts;
    }

    /// <summary>
    /// Collects every attribute of type A from the object's public and private instance fields and
    /// its public methods, with inheritance included. Each attribute records the name of its member
    /// so the Find methods can reach that member by name later.
    /// </summary>
    private List<A> GetAttributes<A>(object obj) where A : ShowInDescriptionAttribute
    {
        List<A> attributes = new List<A>();

        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        FieldInfo[] myTypeFields = obj.GetType().GetFields(flags);

        foreach (var field in myTypeFields)
        {
            A[] attributesInField = (A[])field.GetCustomAttributes(typeof(A), true);
            for (int i = 0; i < attributesInField.Length; i++)
            {
                attributesInField[i].SetAttachedToName(field.Name);
            }

            attributes.AddRange(attributesInField);
        }

        // GetMethods with no flags returns only public methods, so an attribute on a non-public
        // method is not collected.
        MethodInfo[] myTypeMethods = obj.GetType().GetMethods();

        foreach (var method in myTypeMethods)
        {
            A[] attributesInMethod = (A[])method.GetCustomAttributes(typeof(A), true);
            for (int i = 0; i < attributesInMethod.Length; i++)
            {
                attributesInMethod[i].SetAttachedToName(method.Name);
            }

            attributes.AddRange(attributesInMethod);
        }

        return attributes;
    }

    private float FindTagFloat<A>(object obj, List<A> attributes, string tagName) where A : ShowInDescriptionAsValueAttribute
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (attributes[i].GetTag() == tagName)
            {
                // The attached member is read as a field of the object. Convert.ChangeType turns
                // an int or other convertible value into a float before CalculateShownValue maps
                // it for display.
                float value = (float)Convert.ChangeType(obj.GetType().GetField(attributes[i].GetAttachedToName()).GetValue(obj), typeof(float));

                return attributes[i].CalculateShownValue(value);
            }
        }

        return 0f;
    }

    private string FindTagString<A>(object obj, List<A> attributes, string tagName) where A : ShowInDescriptionAttribute
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (attributes[i].GetTag() == tagName)
            {
                // Invokes the attached parameterless method, such as GetTranslatedCooldownTimeTag,
                // and casts its result to a string.
                return (string)obj.GetType().GetMethod(attributes[i].GetAttachedToName()).Invoke(obj, null);
            }
        }

        return "";
    }
}

/// <summary>
/// One data list per power. SuperPowerDataManager loads this asset and maps each SuperPower value
/// to one of these fields.
/// </summary>
[Serializable]
[CreateAssetMenu(menuName = "Scriptable Objects/Super Powers Data")]
public class SuperPowersDataScriptableObject : ScriptableObject
{
    [Space(20)]
    public FireballDataList fireballData = new FireballDataList();

    [Space(20)]
    public FakeBallsDataList fakeBallsData = new FakeBallsDataList();

    [Space(20)]
    public VanishingBallDataList vanishingBallData = new VanishingBallDataList();

    [Space(20)]
    public FasterMovementDataList fasterMovementData = new FasterMovementDataList();

    [Space(20)]
    public RestoreStaminaDataList restoreStaminaData = new RestoreStaminaDataList();

    [Space(20)]
    public SlowerOpponentMovementDataList slowerOpponentMovementData = new SlowerOpponentMovementDataList();

    [Space(20)]
    public RockThrowDataList rockThrowData = new RockThrowDataList();

    [Space(20)]
    public InstantBlockDataList instantBlockData = new InstantBlockDataList();

    [Space(20)]
    public DisableOpponentPowerDataList disableOpponentPowerData = new DisableOpponentPowerDataList();

    [Space(20)]
    public AdditionalBallDataList additionalBallData = new AdditionalBallDataList();
}
