// Stand-in for Unity IAP (UnityEngine.Purchasing and .Security) and the store behind it. The store
// answers unpaid: every purchase fails, unless a test's own call sets StandInStore.pays. Its
// receipts are accepted by the validator only because this store made them. Restore finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }
    class StandInConfiguration : IGooglePlayConfiguration
    {
        public void SetPublicKey(string key) { }
    }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)new StandInConfiguration(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product { definition = d, availableToPurchase = true });
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store: unpaid unless a test sets pays; restore finds nothing.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Only a test's own call may set this.</summary>
        public static bool pays;
        internal static readonly HashSet<string> issuedReceipts = new HashSet<string>();
        private readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        internal StandInStore(IStoreListener listener) { this.listener = listener; }

        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("[Store] purchase " + product.definition.id + (pays ? ": paid" : ": unpaid"));
            if (!pays) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            string receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + Guid.NewGuid() + "\",\"ProductID\":\"" + product.definition.id + "\"}";
            issuedReceipts.Add(receipt);
            product.receipt = receipt;
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }
        public void RestoreTransactions(Action<bool> callback) { callback(true); }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    class StandInReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
    }

    /// <summary>Generated per project from the store keys; this project holds none.</summary>
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (unityIAPReceipt == null || !StandInStore.issuedReceipts.Contains(unityIAPReceipt)) throw new IAPSecurityException();
            string Field(string key)
            {
                int i = unityIAPReceipt.IndexOf("\"" + key + "\":\"") + key.Length + 4;
                return unityIAPReceipt.Substring(i, unityIAPReceipt.IndexOf('"', i) - i);
            }
            return new IPurchaseReceipt[] { new StandInReceipt { productID = Field("ProductID"), transactionID = Field("TransactionID"), purchaseDate = DateTime.Now } };
        }
    }
}
