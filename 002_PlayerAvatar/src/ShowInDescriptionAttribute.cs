/*
 * Attributes that tag fields and methods with a tag name for descriptions. The value variant can
 * rescale a field's number with an expression in X before it is shown, the string variant carries
 * an order, and the unit variant carries only the tag. The attached name is not a constructor
 * argument and is set afterwards through SetAttachedToName.
 */
using System;

public abstract class ShowInDescriptionAttribute : Attribute
{
    private string tagName;
    private string attachedToName;

    public ShowInDescriptionAttribute(string tagName)
    {
        this.tagName = tagName;
    }

    public string GetTag()
    {
        return tagName;
    }

    public void SetAttachedToName(string attachedToName)
    {
        this.attachedToName = attachedToName;
    }

    public string GetAttachedToName()
    {
        return attachedToName;
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class ShowInDescriptionAsValueAttribute : ShowInDescriptionAttribute
{
    private string convertExpression;
    private const string variableName = "X";

    public ShowInDescriptionAsValueAttribute(string tagName, string convertExpression = "") : base(tagName)
    {
        // Uppercased so a lowercase x in the expression matches variableName.
        this.convertExpression = convertExpression.ToUpper();
    }

    public float CalculateShownValue(float value)
    {
        if (string.IsNullOrEmpty(convertExpression) ||
            string.IsNullOrWhiteSpace(convertExpression) ||
            !convertExpression.Contains(variableName))
            return value;

        try
        {
            // Float ToString follows the current culture, so a comma decimal separator is turned
            // into the dot that DataTable expressions need.
            string valueString = value.ToString().Replace(',', '.');

            // Every X is replaced; with the expression X*100 and the value 0.25 the text becomes
            // 0.25*100, which Compute evaluates to 25.
            string expression = convertExpression.Replace(variableName, valueString);

            return (float)System.Convert.ChangeType(new System.Data.DataTable().Compute(expression, ""), typeof(float));
        }
        catch
        {
            // Any parse or evaluation failure falls back to the raw value.
            return value;
        }
    }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class ShowInDescriptionAsStringAttribute : ShowInDescriptionAttribute
{
    private int order;

    public ShowInDescriptionAsStringAttribute(string tagName, int order) : base(tagName)
    {
        this.order = order;
    }

    public int GetOrder()
    {
        return order;
    }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class ShowInDescriptionAsUnitAttribute : ShowInDescriptionAttribute
{
    public ShowInDescriptionAsUnitAttribute(string tagName) : base(tagName)
    {
    }
}
