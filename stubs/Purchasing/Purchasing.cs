// Stand-in for Unity IAP (UnityEngine.Purchasing), as UnityUtilities.IAPManager uses it. The store
// plays Google Play: a frame after Initialize it lists the configured products (store id: the
// Google Play id, else the product id); it answers unpaid, so every purchase fails, unless a
// test's own call to UnityPurchasing.MarkNextPurchasePaid() pays the next one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class WindowsStore { public const string Name = "WinRT"; }

    /// <summary>A product's id in each named store.</summary>
    public class IDs
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) byStore[store] = id;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            storeIDs.byStore.TryGetValue(GooglePlay.Name, out var storeId);
            products.Add(new Product(new ProductDefinition(id, storeId ?? id, type)));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The title here is the store-specific id; in Unity IAP the store fills a product's
            // metadata from its own listing.
            metadata = new ProductMetadata { localizedTitle = definition.storeSpecificId };
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; }

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        static bool payNext;

        /// <summary>The store answers a frame later, as the real one answers once it has been reached.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var answer = new GameObject("UnityPurchasing").AddComponent<Answer>();
            Object.DontDestroyOnLoad(answer.gameObject);
            answer.reply = () =>
            {
                Object.Destroy(answer.gameObject);
                if (builder.products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(new Store(listener, new ProductCollection(builder.products.ToArray())), null);
            };
        }

        class Answer : MonoBehaviour
        {
            public Action reply;

            void Start() => reply();
        }

        /// <summary>For tests only: the store pays the next purchase instead of declining it.</summary>
        public static void MarkNextPurchasePaid() => payNext = true;

        class Store : IStoreController
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId, string payload)
            {
                var product = products.WithID(productId);
                if (product == null || !payNext)
                {
                    listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                payNext = false;
                product.transactionID = Guid.NewGuid().ToString("N");
                // Payload here is the payload argument of InitiatePurchase; in Unity IAP's receipt
                // it is the store's own receipt data.
                product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + payload + "\"}";
                // The result of ProcessPurchase is ignored here; Unity IAP finishes the
                // transaction on Complete and keeps it pending otherwise.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
