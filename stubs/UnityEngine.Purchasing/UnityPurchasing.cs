// Stand-in for Unity IAP (UnityEngine.Purchasing), headless: the store knows the configured products but no prices, and every purchase answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    //本店从不初始化失败
    public enum InitializationFailureReason
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<Product> m_Products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public void AddProduct(string id, ProductType type)
        {
            m_Products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        //商店不知道价格
        public string localizedPriceString = "";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
    }

    public class ProductCollection
    {
        public Product[] all;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        static StoreController s_Controller;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            s_Controller = new StoreController();
            s_Controller.m_Listener = listener;
            s_Controller.products = new ProductCollection { all = builder.m_Products.ToArray() };
            // OnInitialized is called synchronously inside Initialize, before it returns, while
            // Unity IAP initializes asynchronously and reports back later.
            listener.OnInitialized(s_Controller, new ExtensionProvider());
        }

        /// <summary>
        /// 只供测试调用: 把一笔已付款的购买交给监听者 (等待中的拒付回答作废)
        /// </summary>
        public static PurchaseProcessingResult DeliverPaid(string productId)
        {
            if (s_Controller.m_Answer)
            {
                Object.Destroy(s_Controller.m_Answer.gameObject);
            }
            return s_Controller.m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = s_Controller.Find(productId) });
        }
    }

    class StoreController : IStoreController
    {
        internal IStoreListener m_Listener;
        internal PurchaseAnswer m_Answer;

        public ProductCollection products { get; set; }

        internal Product Find(string productId)
        {
            return Array.Find(products.all, p => p.definition.id == productId);
        }

        //付款被拒, 下一帧回答
        public void InitiatePurchase(string productId)
        {
            m_Answer = new GameObject("UnityPurchasing").AddComponent<PurchaseAnswer>();
            m_Answer.m_Listener = m_Listener;
            m_Answer.m_Product = Find(productId);
        }
    }

    class PurchaseAnswer : MonoBehaviour
    {
        internal IStoreListener m_Listener;
        internal Product m_Product;

        void Update()
        {
            Destroy(gameObject);
            m_Listener.OnPurchaseFailed(m_Product, PurchaseFailureReason.PaymentDeclined);
        }
    }

    class ExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        //没有可恢复的购买
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}
