/*
 * Wraps Unity IAP as a singleton store listener. Init registers every configured product, treating
 * IDs that contain "non-" as non-consumable, and starts the asynchronous initialization; on
 * success the controller is shared with IAPManager and a RefreshPrice notification goes out.
 * BuyProduct shows a loading indicator, starts the store purchase and sets a 30-second timeout
 * under the coroutine key "UnityPurchaseFailed". ProcessPurchase or OnPurchaseFailed cancels that
 * timeout and reports through OnPaySuccess. RestoreTransaction uses the same key with a 15-second
 * timeout and the Apple extension.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityEngine.Purchasing
{
    public class Unity_IAP : IStoreListener
    {
        private IStoreController m_controller;
        private IExtensionProvider m_extensions;
        private static Unity_IAP m_Instance;

        private IAPConfig m_IAPConfig;
        /// <summary>
        /// 支付回调
        /// </summary>
        public System.Action<bool, int> OnPaySuccess;
        /// <summary>
        /// 恢复购买回调
        /// </summary>
        private System.Action<bool> m_RestoreCall;
        /// <summary>
        /// Remembers the item of the latest BuyProduct call, because the failure callback and the
        /// timeout report its ID rather than looking up the store product.
        /// </summary>
        private IAPItem buyIapitem;

        private Unity_IAP()
        {

        }

        public static Unity_IAP Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new Unity_IAP();
                }
                return m_Instance;
            }
        }

        public void Init(IAPConfig IAP_Config)
        {
            m_IAPConfig = IAP_Config;

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
            {
                IAPItem _item = IAP_Config.iAPConfig[i];
                // Matches the substring anywhere in the ID: "gold.non-ads" is registered as
                // NonConsumable, while "gold100" is registered as Consumable.
                if (_item.Product_ID.Contains("non-") == true)
                {
                    builder.AddProduct(_item.Product_ID, ProductType.NonConsumable);
                }
                else
                {
                    builder.AddProduct(_item.Product_ID, ProductType.Consumable);
                }
            }

            UnityPurchasing.Initialize(this, builder);
        }

        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("===================内购 初始成功==========================");

            m_controller = controller;
            // IAPManager reads this controller to look up localized prices, and the notification
            // lets price labels refresh now that prices are available.
            IAPManager.Instance.m_controller = controller;
            m_extensions = extensions;
            Norvario.SDK.NotificationCenter.Instance.DoNotificationCenter(Norvario.SDK.NotificationName.RefreshPrice);
        }

        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("=====================内购 初始失败=====================" + error);
        }

        /// <summary>
        /// Unity 内购 购买商品成功
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
        {
            var ProductID = e.purchasedProduct.definition.id;
            // Also runs for restored transactions, which then report success through the current
            // OnPaySuccess. The store ID must exist in the config for item to be non-null.
            IAPItem item = m_IAPConfig.GetIAPItemByProductID(ProductID);
            BuyResult(true, item.ID);
            IAPLoading.Instance.StopLoading();
            // Cancelling the timeout keeps it from reporting a second result, a false failure.
            CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");
            // Complete tells Unity IAP that the purchase is finished, so it will not be delivered
            // again.
            return PurchaseProcessingResult.Complete;///成功处理
        }

        /// <summary>
        /// Unity 内购 购买商品 失败
        /// </summary>
        /// <param name="i"></param>
        /// <param name="p"></param>
        void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            BuyResult(false,buyIapitem.ID);
            IAPLoading.Instance.StopLoading();
            CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");
        }


        /// <summary>
        /// 购买商品
        /// </summary>
        public void BuyProduct(IAPItem iapitem, System.Action<bool, int> paySuccess)
        {
            // Clears any timeout left from an earlier purchase or restore before setting a new
            // one.
            CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");
            buyIapitem = iapitem;
            OnPaySuccess = paySuccess;
            IAPLoading.Instance.StartLoading();
            // Needs Init to have succeeded, because m_controller is set only in OnInitialized.
            m_controller.InitiatePurchase(iapitem.Product_ID);
            // If no store callback arrives within 30 seconds a failure is reported, yet a later
            // ProcessPurchase can still report success for the same item.
            CoroutineManager.Instance.AddCoroutine("UnityPurchaseFailed", PurchaseFailed(30));
        }

        /// <summary>
        /// 恢复购买:iOs平台时候才可实现
        /// </summary>
        public void RestoreTransaction(System.Action<bool> restoreCall)
        {
            m_RestoreCall = restoreCall;
            IAPLoading.Instance.StartLoading();
            CoroutineManager.Instance.AddCoroutine("UnityPurchaseFailed", RestoreFailed(15));
            // IAppleExtensions restores only on Apple stores; the callback's flag is forwarded
            // unchanged.
            m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => {
                IAPLoading.Instance.StopLoading();
                CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");
                if (m_RestoreCall != null)
                {
                    m_RestoreCall(result);
                }
            });
        }

        private void BuyResult(bool IsSucc, int ID)
        {
            if (OnPaySuccess != null)
            {
                OnPaySuccess(IsSucc, ID);
            }
            else
            {
                Debug.LogError("OnPaySuccess is  NULL");
            }          
        }


        /// <summary>
        /// 支付异常
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private IEnumerator PurchaseFailed(float time)
        {
            yield return new WaitForSeconds(time);
            BuyResult(false, buyIapitem.ID);
        }


        /// <summary>
        /// Reports a failed restore through m_RestoreCall unless the Apple callback has cancelled
        /// this coroutine first.
        /// </summary>
        private IEnumerator RestoreFailed(float time)
        {
            yield return new WaitForSeconds(time);
            IAPLoading.Instance.StopLoading();
            if (m_RestoreCall != null)
            {
                m_RestoreCall(false);
            }
        }




    }


}
