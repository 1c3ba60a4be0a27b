/// <summary>
/// Supplies display text describing an in-app purchase product.
/// </summary>
public interface IAPProductDescription
{
    string Description();
}
