// Stand-in for the Unity in-app purchasing service: the product types the game adds, looks up
// and reads prices from.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>Store names used as keys in IDs.</summary>
    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>
    /// The product id each store knows a product by, filled with a collection initializer:
    /// new IDs() { { "id_on_apple", AppleAppStore.Name }, { "id_on_google", GooglePlay.Name } }.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeToId = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            if (stores == null)
            {
                return;
            }
            foreach (string store in stores)
            {
                storeToId[store] = id;
            }
        }

        internal string IdForStore(string store, string fallback)
        {
            string id;
            if (storeToId.TryGetValue(store, out id) && !string.IsNullOrEmpty(id))
            {
                return id;
            }
            return fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeToId.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            // Always true in this stub. In Unity IAP, availableToPurchase reflects what the store
            // reports for the product.
            this.availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        /// <summary>The product with this id (or store-specific id), or null.</summary>
        public Product WithID(string id)
        {
            foreach (Product product in products)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            foreach (Product product in products)
            {
                if (product.definition.storeSpecificId == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
