// Stands in for Unity IAP (UnityEngine.Purchasing), the billing: each product given is for sale;
// a purchase answers unpaid unless a test sets StoreStandIn.payNextPurchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // The host's hooks, not Unity's: prices by product id; pay for the next purchase (then reset).
    public static class StoreStandIn
    {
        public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        public static bool payNextPurchase;
    }

    public enum ProductType
    {
        Consumable, NonConsumable
    }

    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public enum AndroidStore
    {
        GooglePlay
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable, NoProductsAvailable, AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IMicrosoftConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        public AndroidStore androidStore => AndroidStore.GooglePlay;
    }

    public class IDs : IEnumerable
    {
        readonly List<string> ids = new List<string>();
        public void Add(string id, params string[] stores) => ids.Add(id);
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public class ConfigurationBuilder : IMicrosoftConfiguration, IGooglePlayConfiguration
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public T Configure<T>() => (T)(object)this;
        public bool useMockBillingSystem { get; set; }

        public void SetPublicKey(string key)
        {
        }

        public void AddProduct(string id, ProductType type, IDs storeIDs) => products.Add(new Product(id));
    }

    public class ProductDefinition(string id)
    {
        public string id { get; } = id;
    }

    public class ProductMetadata(string id)
    {
        public string localizedPriceString => StoreStandIn.prices.GetValueOrDefault(id, string.Empty);
    }

    public class Product(string id)
    {
        public ProductDefinition definition { get; } = new ProductDefinition(id);
        public ProductMetadata metadata { get; } = new ProductMetadata(id);
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection(List<Product> all)
    {
        public Product WithID(string id) => all.Find(product => product.definition.id == id);
    }

    public class PurchaseEventArgs(Product product)
    {
        public Product purchasedProduct { get; } = product;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }

        class Store(IStoreListener listener, ProductCollection products) : IStoreController, IExtensionProvider, IAppleExtensions
        {
            static int paid;
            public ProductCollection products { get; } = products;
            public T GetExtension<T>() => this is T extension ? extension : default(T);

            // Never called: no purchase is deferred here.
            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }

            public void InitiatePurchase(Product product)
            {
                string id = product.definition.id;
                if (!StoreStandIn.payNextPurchase)
                {
                    Host.Print("[store] purchase of " + id + ": unpaid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                StoreStandIn.payNextPurchase = false;
                product.transactionID = "standin-" + ++paid;
                product.receipt = "stand-in receipt " + product.transactionID + " for " + id;
                Host.Print("[store] purchase of " + id + ": paid, " + product.transactionID);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Imported by IAPController, which uses nothing from it: receipts are not validated.
    internal static class NoReceiptValidation
    {
    }
}
