/*
 * A purchasable store product: its store ID, its Unity IAP product type and a Consume step.
 */
using UnityEngine.Purchasing;

public interface IAPProduct
{    
    string ID { get; }
    ProductType ProductType { get; }       
    void Consume();
}
