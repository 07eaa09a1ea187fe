/*
 * Wraps Unity IAP. The order is Init to create the builder, AddProduct for each product, then
 * InitializeProductPurchasing. Initialisation is asynchronous: OnInitialized stores the controller
 * and extension provider in static fields, and IsInitialized checks those fields. BuyProductID and
 * RestorePurchases store the caller's success and failure callbacks in instance fields, which
 * ProcessPurchase and OnPurchaseFailed invoke later, so only the most recently registered
 * callbacks receive purchase events.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Obrenex.Unity
{
    public class IAPPurchasing : MonoBehaviour, IStoreListener
    {
        public static IAPPurchasing _this;
        void Awake()
        {
            _this = this;
        }

        public void Init()
        {
            _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        }

        /// <summary>
        /// Must come after Init and before InitializeProductPurchasing, because the builder is read
        /// when initialisation starts.
        /// </summary>
        public void AddProduct(string productId, ProductType productType, IDs storeID)
        {
            _builder.AddProduct(productId, productType, storeID);
        }

        /// <summary>
        /// Does nothing once the static controller fields are set, so repeated calls or new
        /// component instances don't reinitialise.
        /// </summary>
        public void InitializeProductPurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            // Completion arrives in OnInitialized. On failure only OnInitializeFailed logs the
            // reason, and IsInitialized stays false.
            UnityPurchasing.Initialize(this, _builder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Returns null when the store is not initialised or the id is unknown.
        /// </summary>
        public ProductMetadata GetProductMetaData(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);
                if (product != null)
                {
                    return product.metadata;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The callbacks are stored before any check. Immediate failures call onFail synchronously
        /// with the product id and a message; otherwise the result comes later through
        /// ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        public void BuyProductID(string productId, Action<string> onSuccess, Action<string, string> onFail)
        {
            _delegateSuccess = onSuccess;
            _delegateFail = onFail;

            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    onFail(productId, "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                onFail(productId, "BuyProductID FAIL. Not initialized.");
            }
        }

        /// <summary>
        /// Works only on iOS and macOS players. The Apple restore delivers each restored purchase
        /// through ProcessPurchase, so onBuySuccess fires once per product, and onComplete then
        /// gets the overall result. OnRestoreFail covers the not-initialised and
        /// unsupported-platform cases.
        /// </summary>
        public void RestorePurchases(Action<string> onBuySuccess, Action<string, string> onBuyFail, Action<bool> onComplete, Action<string> OnRestoreFail)
        {
            _delegateSuccess = onBuySuccess;
            _delegateFail = onBuyFail;

            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                OnRestoreFail("RestorePurchases FAIL. Not initialized.");
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                    onComplete(result);
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                OnRestoreFail("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// Static, so the initialised store outlives any one component instance.
        /// </summary>
        static IStoreController m_StoreController;
        static IExtensionProvider m_StoreExtensionProvider;
        ConfigurationBuilder _builder;
        Action<string> _delegateSuccess;
        Action<string, string> _delegateFail;


        #region IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Reports the product's definition id to the success callback, if one is set. Returning
        /// Complete tells Unity IAP the purchase is finished, even when no callback is registered.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (_delegateSuccess != null)
            {
                _delegateSuccess(args.purchasedProduct.definition.id);
            }
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Unlike the success path, passes the store-specific id together with the failure reason
        /// as text.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            if (_delegateFail != null)
            {
                _delegateFail(product.definition.storeSpecificId, failureReason.ToString());
            }
        }
        #endregion
    }
}
