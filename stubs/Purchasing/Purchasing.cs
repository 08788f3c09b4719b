// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that declines every purchase unless a test calls FakeStore.ApproveForTest.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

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

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, bool hasReceipt)
        {
            this.definition = definition;
            this.hasReceipt = hasReceipt;
        }

        public ProductDefinition definition { get; private set; }

        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            foreach (Product p in all)
            {
                if (p.definition.id == id) return p;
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

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module argument is ignored here: the builder starts empty and only collects the id
        /// and type given to each AddProduct call, unlike Unity IAP, where the module decides which
        /// store the configuration is for.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore.Store(listener, builder.definitions);
            Debug.Log("[store] initialized with " + store.products.all.Length + " products");
            // OnInitialized is called before Initialize returns, with the store serving as both
            // controller and extension provider. In Unity IAP initialization is asynchronous and
            // the listener hears back later, possibly through OnInitializeFailed, which this stub
            // never calls.
            listener.OnInitialized(store, store);
        }
    }

    // The only way to make a purchase succeed is a test calling ApproveForTest.
    public static class FakeStore
    {
        static readonly HashSet<string> approved = new HashSet<string>();
        static readonly HashSet<string> owned = new HashSet<string>();

        public static void ApproveForTest(string productId)
        {
            approved.Add(productId);
        }

        public static void ResetForTest()
        {
            approved.Clear();
            owned.Clear();
        }

        internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            internal Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                var all = new Product[definitions.Count];
                for (int i = 0; i < all.Length; i++)
                {
                    ProductDefinition d = definitions[i];
                    all[i] = new Product(d, owned.Contains(d.id));
                }
                products = new ProductCollection(all);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    Debug.Log("[store] purchase " + productId + ": unknown product");
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), false),
                        PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!approved.Contains(productId))
                {
                    Debug.Log("[store] purchase " + productId + ": declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Debug.Log("[store] purchase " + productId + ": approved by test");
                product.hasReceipt = true;
                if (product.definition.type != ProductType.Consumable)
                {
                    owned.Add(productId);
                }
                // The value ProcessPurchase returns is ignored, so a Pending result is neither
                // kept nor delivered again here. Unity IAP keeps such a purchase pending until
                // ConfirmPendingPurchase and may deliver it again later.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void ConfirmPendingPurchase(Product product)
            {
                // Confirming only logs and changes no state here, unlike Unity IAP, which finishes
                // the pending transaction.
                Debug.Log("[store] confirm " + product.definition.id);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                bool any = false;
                foreach (Product product in products.all)
                {
                    if (!owned.Contains(product.definition.id)) continue;
                    any = true;
                    Debug.Log("[store] restore: " + product.definition.id);
                    product.hasReceipt = true;
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                if (!any)
                {
                    Debug.Log("[store] restore: nothing to restore");
                }
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
