// Stand-in for the Unity in-app purchasing service: initialising with the game's products, buying
// and restoring. Nothing is charged: a purchase answers unpaid unless a test has set
// StandInStore.PayNextPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>What the game implements to hear from the store.</summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        /// <summary>The store extension of this type, or null when the stand-in has none.</summary>
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<Product> products = new List<Product>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>Adds a product; a second product with the same id replaces the first.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs == null ? id : storeIDs.IdForStore(UnityPurchasing.ActiveStoreName(), id);
            ProductDefinition definition = new ProductDefinition(id, storeSpecificId, type);
            Product product = new Product(definition, new ProductMetadata(StandInStore.PriceOf(id)));
            products.RemoveAll(p => p.definition.id == id);
            products.Add(product);
            return this;
        }

        internal List<Product> Products
        {
            get { return products; }
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once: OnInitialized with the added products, or OnInitializeFailed when there are none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>(builder.Products);
            if (products.Count == 0)
            {
                Debug.Log("store: initialize failed, no products");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Debug.Log("store: initialized with " + products.Count + " products on " + ActiveStoreName());
            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, new StandInExtensionProvider());
        }

        /// <summary>The store the products' store-specific ids are taken for, chosen by the platform.</summary>
        internal static string ActiveStoreName()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                return AppleAppStore.Name;
            }
            return GooglePlay.Name;
        }
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// Answers at once: unpaid (OnPurchaseFailed, UserCancelled) unless StandInStore.PayNextPurchase
        /// is set, in which case ProcessPurchase is called and the switch is reset.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("store: purchase of no product");
                return;
            }
            if (StandInStore.PayNextPurchase)
            {
                StandInStore.PayNextPurchase = false;
                Debug.Log("store: purchase of " + product.definition.id + " paid");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("store: purchase of " + product.definition.id + " not paid (UserCancelled)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            }
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
        private readonly StandInAppleExtensions apple = new StandInAppleExtensions();

        public T GetExtension<T>() where T : class
        {
            return apple as T;
        }
    }

    internal class StandInAppleExtensions : IAppleExtensions
    {
        /// <summary>Answers false at once: there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("store: restore transactions, nothing to restore");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
