/// <summary>
/// One stat changed by a skill, with its value at the first and last level.
/// </summary>
public class AttributeTarget
{
    public string attributeName;
    public float startValue;
    public float endValue;

    public AttributeTarget(string attributeName, float startValue, float endValue)
    {
        this.attributeName = attributeName;
        this.startValue = startValue;
        this.endValue = endValue;
    }
}
