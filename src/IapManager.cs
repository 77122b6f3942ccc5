using UnityEngine;

using System.Collections.Generic;
using System;


#if UNITY_PURCHASING
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

#endif


public class IapManager : MonoBehaviour
#if UNITY_PURCHASING
    , IStoreListener
#endif
{
    public static IapManager Inst;

    public delegate void OnIAPInitComplete();
    public OnIAPInitComplete onIAPInitComplete;

    public delegate void OnIAPInitFault();
    public OnIAPInitFault onIAPInitFailed;

    public delegate void OnIAPComplete();
    public OnIAPComplete onIAPComplete;

    List<EffectData> IAPGroup = new List<EffectData>();

    Dictionary<string, EffectData> IAPList = new Dictionary<string, EffectData>();



    public void Wake()
    {
        Inst = this;
        IAPGroup = DataTableManager.GetEffectGroup(2);
        

    }

    public void CheckActive(OnIAPInitComplete del)
    {
        onIAPInitComplete = del;

        if (m_StoreController == null)
            InitializePurchasing();
        else if (onIAPInitComplete != null)
        {
            onIAPInitComplete();
            onIAPInitComplete = null;
        }
    }

    #region 設定
#if UNITY_PURCHASING
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
#endif

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        print("------InitializePurchasing------");
#if UNITY_PURCHASING
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < IAPGroup.Count; i++)
        {
            builder.AddProduct("oac_iap_item_" + IAPGroup[i].ID, ProductType.Consumable);
            IAPList["oac_iap_item_" + IAPGroup[i].ID] = IAPGroup[i];
        }
      
        UnityPurchasing.Initialize(this, builder);
#endif
    }

    public bool IsInitialized()
    {
#if UNITY_PURCHASING
        return m_StoreController != null && m_StoreExtensionProvider != null;
#else
        return false;
#endif
    }



    public void BuyNonConsumable()
    {
    }

    public void BuySubscription()
    {
    }


    public string GetlocalizedPrice(string productId)
    {
        #if UNITY_PURCHASING
        return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
        #else
        return "0";
        #endif
    }

    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
#if UNITY_PURCHASING
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                UI_Common.Inst.ShowLoadingFlower(false);
                UI_Common.Inst.ShowCommonHint("BuyProductID: FAIL. Not purchasing product", null);
            }
#endif
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            UI_Common.Inst.ShowLoadingFlower(false);
            UI_Common.Inst.ShowCommonHint("BuyProductID FAIL. Not initialized.", null);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        UI_Common.Inst.ShowLoadingFlower(false);
#if UNITY_PURCHASING
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // ... we are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
        
#endif
    }

    // --- IStoreListener
#if UNITY_PURCHASING


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        UI_Common.Inst.ShowLoadingFlower(false);
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        if (onIAPInitComplete != null)
            onIAPInitComplete();
    }
    #endif

#if UNITY_PURCHASING
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

        UI_Common.Inst.ShowLoadingFlower(false);
        if (onIAPInitFailed != null)
            onIAPInitFailed();

    }
#endif


    public void BuyItem(string iapID)
    {
        
        UI_Common.Inst.ShowLoadingFlower(true);



        print("Buy:" + iapID);
        BuyProductID(iapID);
    }

#if UNITY_PURCHASING
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        UI_Common.Inst.ShowLoadingFlower(false);
        string cacheProduct_id = args.purchasedProduct.definition.id;

        print("完成購買---cacheProduct_id:" + cacheProduct_id);

        ItemUnit iu = ItemManager.CreateItem(2602, 650);
        ItemManager.AddItem(iu);
        UI_Common.Inst.ShowGetItemHint(iu);

        SoundManager.Inst.PlaySound("money");
        UISingleton<UI_Store>.Inst.UpdateCrystal();

        GameMain.Inst.Save();


        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        UI_Common.Inst.ShowLoadingFlower(false);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
#endif
    #endregion
}
