/*
 * Holds the catalogue of in-app products and grants each product once it is paid for. Awake
 * registers every catalogue entry with Unity Purchasing. The OnInitialized callback then stores
 * the controller and extension provider in static fields, which price lookup and restore depend
 * on. Buying goes a separate way: BuyProduct maps the product ID to a numeric pay index, hands
 * both to Adunion4Unity and registers OnPurchaseSuccess as the callback. ProcessPurchase and
 * OnPurchaseSuccess both look the product up by exact ordinal ID, call its Consume and then save
 * UserPreferences.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour, IStoreListener
{
    private List<IAPProduct> _products = new List<IAPProduct>();
    /// <summary>
    /// The store fields are static, so a later IAPController instance sees a store that an earlier
    /// instance initialised; Awake relies on this to skip a second initialisation.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public IAPProduct GetProduct(string id)
    {
        // Returns null when no catalogue entry has that ID.
        return _products.Find(x => x.ID.Equals(id));
    }

    public void BuyProduct(string productId)
    {
        // Index handed to Pay alongside the ID, for example volleyball_gems2 gives 6 and
        // volleyball_vip gives 9.
        int payId = 0;

        switch (productId)
        {
            case "volleyball_noads":
                payId = 0;
                break;
            case "volleyball_coins1":
                payId = 1;
                break;
            case "volleyball_coins2":
                payId = 2;
                break;
            case "volleyball_coins3":
                payId = 3;
                break;
            case "volleyball_coins4":
                payId = 4;
                break;
            case "volleyball_gems1":
                payId = 5;
                break;
            case "volleyball_gems2":
                payId = 6;
                break;
            case "volleyball_gems3":
                payId = 7;
                break;
            case "volleyball_gems4":
                payId = 8;
                break;
            case "volleyball_vip":
                payId = 9;
                break;
            default:
                break;
        }

        Adunion4Unity.Instance.Pay(payId, productId);
        // Routes the result of the Pay request to OnPurchaseSuccess, which grants the product.
        AdPayCallback.Instance.SetCallback(OnPurchaseSuccess);
    }

    public string GetProductLocalizedPriceString(string productId)
    {
        // Until OnInitialized has stored the controller, no price can be read, so an empty string
        // is returned instead.
        if (!IsInitialized())
        {
            return "";
        }

        Product product = m_StoreController.products.WithID(productId);
        if (product != null)
        {
            return product.metadata.localizedPriceString;
        }
        return "";
    }

    protected bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // A set static controller means an earlier instance already initialised the store, so
        // initialisation is not repeated.
        if (m_StoreController != null)
            return;

        InitializePurchasing();
    }

    protected void InitializePurchasing()
    {
        // This must run before the builder loop, because only products already in _products get
        // registered with the store.
        InitializeProducts();

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var product in _products)
            builder.AddProduct(product.ID, product.ProductType);
        UnityPurchasing.Initialize(this, builder);
    }

    protected void InitializeProducts()
    {
        _products.Add(new IAPCoinsProduct("volleyball_coins1", 8000));
        _products.Add(new IAPCoinsProduct("volleyball_coins2", 16000));
        _products.Add(new IAPCoinsProduct("volleyball_coins3", 32000));
        _products.Add(new IAPCoinsProduct("volleyball_coins4", 80000));
        _products.Add(new IAPGemsProduct("volleyball_gems1", 20));
        _products.Add(new IAPGemsProduct("volleyball_gems2", 40));
        _products.Add(new IAPGemsProduct("volleyball_gems3", 120));
        _products.Add(new IAPGemsProduct("volleyball_gems4", 200));
        _products.Add(new IAPNoAdsProduct("volleyball_noads"));
        // The VIP bundle holds 70000 coins, 120 gems and six loot boxes (one common, two epic,
        // three legendary), in the order the IAPVIPProduct constructor takes them.
        _products.Add(new IAPVIPProduct("volleyball_vip", 70000, 120, new List<LootBoxType>()
        {
            LootBoxType.COMMON, LootBoxType.EPIC, LootBoxType.EPIC, LootBoxType.LEGENDARY, LootBoxType.LEGENDARY, LootBoxType.LEGENDARY
        }));
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on Apple platforms through IAppleExtensions, and its result is only
        // logged here.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("Restoring started...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("Restore continuing: " + result.ToString());
            });
        }
        else
        {
            Debug.Log("Restore FAIL. Not supported platform");
        }
    }

    #region IStoreListener IAP

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFaile: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Zakupiono: " + e.purchasedProduct.definition.id);

        // Store product IDs are matched exactly and case-sensitively against the catalogue.
        var product = _products.Find(x => x.ID.Equals(e.purchasedProduct.definition.id, System.StringComparison.Ordinal));

        if (product == null)
        {
            Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + e.purchasedProduct.definition.id);
        }
        else
        {
            product.Consume();
            Singleton<UserPreferences>.instance.Save();
        }

        // Complete is returned for recognised and unrecognised products alike, so the store treats
        // every transaction as finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
    {
        Debug.Log("PurchaseFailed. Product: " + i.definition.storeSpecificId + " reason: " + p);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("On Initialized: PASS");
        // Once both fields are set, IsInitialized returns true and price lookup and restore can
        // work.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    #endregion

    /// <summary>
    /// Callback that BuyProduct registers; it grants a purchase made through the Pay route the same
    /// way ProcessPurchase does.
    /// </summary>
    private void OnPurchaseSuccess(string skuId)
    {
        var product = _products.Find(x => x.ID.Equals(skuId, System.StringComparison.Ordinal));

        if (product == null)
        {
            Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + skuId);
        }
        else
        {
            product.Consume();
            // Saving right after Consume persists the granted currency or flags.
            Singleton<UserPreferences>.instance.Save();
        }
    }
}
