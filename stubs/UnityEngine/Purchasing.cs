// Stand-in for Unity IAP's UnityEngine.Purchasing and .Purchasing.Extension (billing stand-in: every purchase answers unpaid unless a test sets the next one paid).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum PurchaseProcessingResult { Complete, Pending }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    // Store name -> the product's id in that store.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) ids[store] = id;
        }

        internal string SpecificIDForStore(string store, string defaultValue)
        {
            return ids.TryGetValue(store, out string id) ? id : defaultValue;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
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
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }

        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        static bool nextPurchasePaid;

        public static StandardPurchasingModule Instance() { return instance; }

        // Test-only: makes the next InitiatePurchase pay (ProcessPurchase) instead of failing with PaymentDeclined.
        public static void SetNextPurchasePaidForTest(bool paid) { nextPurchasePaid = paid; }

        /// <summary>
        /// Reading the flag also clears it, so a single SetNextPurchasePaidForTest(true) pays for
        /// exactly one purchase. Any later purchase is declined until the flag is set again.
        /// </summary>
        internal static bool TakeNextPurchasePaid()
        {
            bool paid = nextPurchasePaid;
            nextPurchasePaid = false;
            return paid;
        }

        // The store the platform would use; elsewhere Unity's fake store.
        internal static string StoreName
        {
            get
            {
                if (Application.platform == RuntimePlatform.Android) return GooglePlay.Name;
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) return AppleAppStore.Name;
                return "fake";
            }
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string specific = storeIDs == null ? id : storeIDs.SpecificIDForStore(StandardPurchasingModule.StoreName, id);
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, specific, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StandInStoreController(listener, builder.products), new StandInExtensionProvider());
        }
    }

    // The controller handed to OnInitialized. Products carry Unity's fake-store metadata.
    public class StandInStoreController : IStoreController
    {
        readonly IStoreListener listener;

        public readonly List<Product> pendingPurchases = new List<Product>();
        public readonly List<Product> confirmedPurchases = new List<Product>();

        internal StandInStoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions.Select(d =>
                new Product(d, new ProductMetadata("$0.01", "Fake title for " + d.id, "Fake description", "USD", 0.01m), true)).ToArray());
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                // An id that is not in the collection produces a throwaway product with empty
                // metadata and availableToPurchase false, which is passed only to
                // OnPurchaseFailed.
                var unknown = new Product(new ProductDefinition(productId, productId, ProductType.Consumable), new ProductMetadata("", "", "", "", 0m), false);
                listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.LogWarning("Trying to purchase null Product");
                return;
            }
            if (!StandardPurchasingModule.TakeNextPurchasePaid())
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString();
            // The Payload field is left empty, whereas a real Unity IAP receipt carries the
            // store's own receipt data there.
            product.receipt = "{\"Store\":\"" + StandardPurchasingModule.StoreName + "\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            Security.CrossPlatformValidator.Issue(product);
            // If the listener returns Complete, nothing is recorded. If it returns Pending, the
            // product waits in pendingPurchases until ConfirmPendingPurchase moves it to
            // confirmedPurchases, which a test can inspect.
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                pendingPurchases.Add(product);
        }

        public void ConfirmPendingPurchase(Product product)
        {
            // The product is added to confirmedPurchases whether or not it was in
            // pendingPurchases.
            pendingPurchases.Remove(product);
            confirmedPurchases.Add(product);
        }
    }

    class StandInExtensionProvider : IExtensionProvider
    {
        readonly StandInAppleExtensions apple = new StandInAppleExtensions();

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (apple is T extension) return extension;
            throw new ArgumentException("No binding for type " + typeof(T));
        }
    }

    // No store account here: there is never anything to restore.
    class StandInAppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null) callback(false);
        }
    }
}
