// Stand-in for Unity's in-app purchasing service (billing), not the service: it initialises with the builder's
// products at one price and answers every purchase unpaid. Only a test's own call, ApproveNextPayment, makes it
// approve one payment, which then goes to the listener's ProcessPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Initialize calls the listener's OnInitialized synchronously, before it returns, unlike
    /// Unity, whose initialisation completes asynchronously. The value ProcessPurchase returns is
    /// ignored here, so a Pending result is never delivered again as it would be in Unity.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, ProductUnavailable, Unknown }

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
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product
            {
                definition = new ProductDefinition { id = id, storeSpecificId = id, type = type },
                metadata = new ProductMetadata { localizedPrice = 0.99m, isoCurrencyCode = "USD" },
                availableToPurchase = true
            });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool approveNext;

        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                if (approveNext) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                approveNext = false;
            }

            /// <summary>
            /// GetExtension always returns null here, including for IAppleExtensions, unlike Unity,
            /// which supplies the platform's extension object.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void ApproveNextPayment() => approveNext = true;

        internal static void Reset() => approveNext = false;
    }
}
