/*
 * Connects Unity IAP to the DDDStoreBase flow: Init registers each item that has a Google Play ID
 * and starts UnityPurchasing, and Unity later calls back OnInitialized or OnInitializeFailed.
 * After initialization, Buy starts one purchase at a time, and ProcessPurchase or OnPurchaseFailed
 * end it by clearing isPurchasing and reporting the item looked up through DDDStoreManager. Buy
 * and Restore use the store controller and extension provider saved on initialization.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class DDDStoreUIAP : DDDStoreBase, IStoreListener
{
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;
    private IAppleExtensions m_AppleExtensions;

    public DDDStoreUIAP()
    {

    }

    public override void Init(DDDItemBase[] items)
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (DDDItemBase item in items)
        {
            // Items with an empty Google Play ID are not added to the configuration, so WithID in
            // Buy finds no product for them and the attempt is only logged as an error.
            if (item.idGooglePlay != string.Empty)
            {
                builder.AddProduct(item.id, item.type, new IDs
                {
                    { item.idGooglePlay, GooglePlay.Name },
                });

                builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
            }


        }
        UnityPurchasing.Initialize(this, builder);
    }

    public override void Buy(DDDItemBase i, Action<DDDItemBase> onComplete, Action<DDDItemBase> onFail)
    {
        // Only one purchase runs at a time; ProcessPurchase or OnPurchaseFailed clear the flag
        // again.
        if (isPurchasing)
            return;

        isPurchasing = true;
        base.Buy(i, onComplete, onFail);

        Product product = m_StoreController.products.WithID(i.id);
        if (product != null && product.availableToPurchase)
        {
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.LogError("[DDDSTORE]: cant buy product");
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        InitializeFailed();
        Debug.Log("[DDDSTORE]: Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("[DDDSTORE]: Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("[DDDSTORE]: Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("[DDDSTORE]: No products available for purchase!");
                break;
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The store's product ID is mapped back to the item through DDDStoreManager before success
        // is reported.
        Purchase(DDDStoreManager.Instance.FindItemByID(e.purchasedProduct.definition.id));
        isPurchasing = false;
        // Complete tells Unity IAP the purchase is finished, so it is not redelivered as pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        isPurchasing = false;
        PurchaseFailed(DDDStoreManager.Instance.FindItemByID(i.definition.id));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        Initialized();
        // Only products the store reports as purchasable get their localized title, description
        // and price copied into the matching item.
        foreach (Product product in controller.products.all)
        {
            if (product.availableToPurchase)
                DDDStoreManager.Instance.UpdateItemInformation(DDDStoreManager.Instance.FindItemByID(product.definition.id), product.metadata.localizedTitle, product.metadata.localizedDescription, product.metadata.localizedPriceString);
        }
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("[DDDSTORE]: Purchase deferred: " + item.definition.id);
    }

    public override bool Restore()
    {
        bool result = false;
        // The Apple extension comes from the provider saved in OnInitialized; the callback writes
        // the store's success flag into result.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((bool r) =>
        {
            if (r)
            {
                result = true;
                Debug.Log("[DDDSTORE]: restoration process succeeded");
            }
            else
            {
                result = false;
                Debug.Log("[DDDSTORE]: restoration failed");
            }
        });
        return result;
    }
}
