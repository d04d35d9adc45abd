/*
 * Manages in-app purchases through one of two backends, chosen by m_IAPtype as copied from
 * NorvarioSDK: Unity IAP for GoogleAndIos and AiBei_IAP for AiBei. Init loads a locally saved
 * key-value settings file and the product list from a Resources text asset, starts the chosen
 * backend and records the first install time. BuyProduct stores the caller's callback and starts
 * the purchase. Each backend answer comes back through BuyResult, which builds an IAPResult with
 * the item ID and the coin count for the active region. Prices come from the Unity store
 * controller, which Unity_IAP hands in after it initializes, or from the configured CN_Price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;


/// <summary>
/// 内购管理
/// </summary>
public class IAPManager
{
    /// <summary>
    /// IAP 商品设置
    /// </summary>
    private IAPConfig IAP_Config;

    /// <summary>
    /// 内购类型
    /// </summary>
    public IAPTYPE m_IAPtype;

    /// <summary>
    /// Becomes true only after a backend Init call. For any other IAPTYPE it stays false, so
    /// purchases and Unity prices keep re-running Init instead of going ahead.
    /// </summary>
    private bool m_Inited = false;


    /// <summary>
    /// 支付回调
    /// </summary>
    public System.Action<bool, IAPResult> OnPaySuccess;

    private int BuyID;

    /// <summary>
    /// 是否正在购买
    /// </summary>
    internal bool m_IsPurchasing = false;

    private const string IAP_SETTINGNAME = "IAPSetting";

    #region 静态对象
    /// <summary>
    /// Static and shared by the static getters and SaveIAPSetting; it stays null until Init runs,
    /// so those methods must not be called earlier.
    /// </summary>
    private static Dictionary<string, string> m_IAPSettingDic { get; set; }
    
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }

            return m_Instance;
        }
    }
    #endregion
    
    /// <summary>
    /// Unity iap IStoreController
    /// </summary>
    internal UnityEngine.Purchasing.IStoreController m_controller;
    private UnityEngine.Purchasing.IExtensionProvider m_extensions;

    public IAPManager()
    {

    }

    public void Init()
    {
        // The type is read once here; a later change on NorvarioSDK only takes effect if Init runs
        // again.
        m_IAPtype = NorvarioSDK.Instance.m_IAPtype;

        Dictionary<string, string> data = null;
        try
        {
            string jsonStr = FileUtils.ReadFile(IAP_SETTINGNAME);
            data = JsonUtility.FromJson<Dictionary<string, string>>(jsonStr);
        }
        catch (Exception e)
        {
            // A failure to read or parse is only logged, leaving data null, so the settings start
            // empty below and Init still continues.
            Debug.LogError("存档损坏！" + e);
        }

        if (data == null)
        {
            m_IAPSettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_IAPSettingDic = data;
        }


        ////读取配置数据
        if (IAP_Config == null)
        {
            // Loaded only while IAP_Config is still null, so repeated Init calls reuse the first
            // parsed copy.
            TextAsset textAsset = Resources.Load<TextAsset>("NorvarioSdk/IAPConfig");
            if (textAsset == null)
            {
                Debug.LogError("===========没有内购配置文件!===================");
            }
            else
            {
                IAP_Config = JsonUtility.FromJson<IAPConfig>(textAsset.text);
                if (IAP_Config == null)
                {
                    Debug.LogError("=============内购配置文件错误!=================");
                    return;
                }
            }
        }
 
        if (m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            Unity_IAP.Instance.Init(IAP_Config);
            m_Inited = true;
        }
        else if (m_IAPtype == IAPTYPE.AiBei)
        {
            AiBei_IAP.init(AdConst.APP_ID, AdConst.APPV_KEY, AdConst.PLATP_KEY, "");
            m_Inited = true;
        }

        // InstallTime is written only while it is missing or empty, so it keeps the timestamp of
        // the first run; StoreItemTest measures its promotion countdown from it.
        if (string.IsNullOrEmpty(GetIAPSetttingData("InstallTime")))
        {
            long _nowTime = Norvario.SDK.Tools.Timestamp();
            SaveIAPSetting("InstallTime", _nowTime.ToString());
        }
    }

    /// <summary>
    /// 获取本地内购数值
    /// </summary>
    public static bool GetIAPSettting(string Key, bool DefaultValue = false)
    {
        if (m_IAPSettingDic.TryGetValue(Key, out string value))
        {
            // Only the exact string "1" reads as true; any other stored value, such as "0" or
            // "true", reads as false, and a missing key gives DefaultValue.
            return value == "1" ? true : false;
        }

        return DefaultValue;
    }

    /// <summary>
    /// 获取本地内购数值
    /// </summary>
    public static string GetIAPSetttingData(string Key)
    {
        if (m_IAPSettingDic.TryGetValue(Key, out string value))
        {
            return value;
        }

        return string.Empty;
    }

    /// <summary>
    /// 保存内购设置
    /// </summary>
    public static void SaveIAPSetting(string Key, string Value)
    {
        if (m_IAPSettingDic.ContainsKey(Key))
        {
            m_IAPSettingDic[Key] = Value;
        }
        else
        {
            m_IAPSettingDic.Add(Key, Value);
        }

        // Every save rewrites the whole dictionary to the file, not just the changed key.
        var jsonStr = JsonUtility.ToJson(m_IAPSettingDic);
        FileUtils.WriteFile(IAP_SETTINGNAME, jsonStr);
    }


    /// <summary>
    /// 购买商品
    /// </summary>
    public void BuyProduct(int ID, System.Action<bool, IAPResult> paySuccess)
    {
        // Each call replaces the previous callback, so a result that arrives later for an earlier
        // purchase goes to the newest caller.
        OnPaySuccess = paySuccess;
        BuyID = ID;
        BuyProduct(ID);
    }

    private void BuyProduct(int ID)
    {
        IAPItem item = IAP_Config.GetIAPItemByID(ID);

        if (!m_Inited)
        {
            Debug.Log("-----------------内购还未初始化-----------");
            // When no backend is ready, this only starts Init and returns. Nothing is bought and
            // no callback fires, so the caller has to buy again.
            Init();
            return;
        }

        // An ID that is missing from the config is ignored, with no callback and m_IsPurchasing
        // left unchanged.
        if (item != null)
        {
            m_IsPurchasing = true;

            //GAG
            if (m_IAPtype == IAPTYPE.GoogleAndIos)
            {
               
                Unity_IAP.Instance.BuyProduct(item, (bool isSuss, int pid) =>
                {
                    // The ID comes from the captured item, not from the backend's argument, so the
                    // result always names the item requested here.
                    BuyResult(isSuss, item.ID);
                });

            }
            //CN
            else if (m_IAPtype == IAPTYPE.AiBei)
            {
                int _id = item.ID;
                AiBei_IAP.BuyProduct(_id, (bool isSuss, string pid) =>
                {
                    BuyResult(isSuss, item.ID);
                });
            }
            else
            {
                Debug.LogError("IAPManager--未知类型");
            }
        }
    }

    private void BuyResult(bool IsSucc, int ID)
    {
        m_IsPurchasing = false;
        IAPItem item = IAP_Config.GetIAPItemByID(ID);
        if (OnPaySuccess != null)
        {     
            // IAPResult.Create reads item.ID, so the ID must exist in the config; the success flag
            // is passed through unchanged.
            OnPaySuccess(IsSucc, new IAPResult().Create(item));
        }
        else
        {
            Debug.LogError("OnPaySuccess is  NULL");
        }           
    }

    /// <summary>
    /// 恢复购买
    /// </summary>
    public void RestoreTransaction()
    {
        m_IsPurchasing = true;
        // Restore uses only the Unity IAP backend, whatever m_IAPtype is. This callback receives
        // each restored product that Unity_IAP.ProcessPurchase reports and sends it on to
        // OnPaySuccess.
        Unity_IAP.Instance.OnPaySuccess = (bool isSuss, int id) =>
        {
            BuyResult(isSuss, id);
        };

        Unity_IAP.Instance.RestoreTransaction((iresult) =>
        {
            if (!iresult)
            {
                // A failed restore is reported as one failed result for the config item with ID 1.
                // A successful restore reports nothing here, only through the per-product callback
                // above.
                BuyResult(false, 1);
            }
            m_IsPurchasing = false;
        });
    }

    /// <summary>
    /// 获取商品价格
    /// </summary>
    public string GetProdectPrice(int ID)
    {
        IAPItem iAP = IAP_Config.GetIAPItemByID(ID);

        if (iAP == null)
        {
            Debug.LogError("----------------- 获取商品价格错误!");
            return "";
        }
        //GAG，展示美元
        if (m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            string Price = "";
            if (!m_Inited)
            {
                Debug.Log("----------------- 内购还未初始化-----------");
                Init();
                return "";
            }

            // m_controller is set by Unity_IAP when the store finishes initializing, and Unity_IAP
            // then raises RefreshPrice so that price labels can ask again. The loop keeps the last
            // product whose store ID matches and returns an empty string when none does.
            foreach (var product in m_controller.products.all)
            {
                if (product.definition.id.Equals(iAP.Product_ID))
                {
                    Price = product.metadata.localizedPriceString;
                }
            }
            return Price;
        }
        //CN 使用配置的价格,显示人民币
        else if (m_IAPtype == IAPTYPE.AiBei)
        {
            // CN_Price is an integer, so joining it to an empty string gives only its digits,
            // without a currency sign: 6 becomes "6".
            return iAP.CN_Price + "";
        }

        return "";
    }

    /// <summary>
    /// 获取价格2
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public string GetProdectPrice2(int ID)
    {
        IAPItem iAP = IAP_Config.GetIAPItemByID(ID);

        if (iAP == null)
        {
            Debug.LogError("----------------- 获取商品价格错误!");
            return "";
        }
        //GAG，展示美元
        if (m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            string Price = "";
            if (!m_Inited)
            {
                Debug.Log("----------------- 内购还未初始化-----------");
                Init();
                return "";
            }

            // Unlike GetProdectPrice, this returns the configured Price text rather than the
            // store's localized price.
            return iAP.Price;

        }
        //CN 使用配置的价格,显示人民币
        else if (m_IAPtype == IAPTYPE.AiBei)
        {
            return iAP.CN_Price + "";
        }

        return "";
    }

    /// <summary>
    /// 获取购买商品数量
    /// </summary>
    public int GetBuyNumByID(int ID)
    {
        // Returns the first matching item's BuyNum, or its CN_BuyNum for AiBei; any other type
        // falls back to BuyNum, and -1 marks an unknown ID.
        for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
        {
            IAPItem item = IAP_Config.iAPConfig[i];
            if (item.ID == ID)
            {
                if (m_IAPtype == IAPTYPE.GoogleAndIos)
                {
                    return item.BuyNum;
                }
                else if (m_IAPtype == IAPTYPE.AiBei)
                {
                    return item.CN_BuyNum;
                }
                return item.BuyNum;
            }
        }
        Debug.LogError("没有对应的ID_" + ID);
        return -1;
    }

    public IAPItem GetIAPItemByID(int ID)
    {
        return IAP_Config.GetIAPItemByID(ID);
    }
}

/// <summary>
/// 内购文件数据
/// </summary>
[System.Serializable]
public class IAPConfig
{
    public IAPItem[] iAPConfig;

    public IAPItem GetIAPItemByID(int ID)
    {
        // A linear scan that returns the first item with the ID, so when IDs repeat the later
        // entries are never found; returns null when the ID is absent.
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }


    public IAPItem GetIAPItemByProductID(string ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].Product_ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }
}

/// <summary>
/// 内购商品
/// </summary>
[System.Serializable]
public class IAPItem
{
    public string Product_ID;
    public int BuyNum;
    public string Describe;

    public string Price;

    public int ID;

    public int CN_Price;
    public int CN_BuyNum;
    public string CN_Describe;
}

/// <summary>
/// 内购结果信息
/// </summary>
public class IAPResult
{
    /// <summary>
    /// 对应IID 商品ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 购买数量
    /// </summary>
    public int BuyNum;

    public IAPResult()
    {

    }

    public IAPResult(int id)
    {
        IAPItem item = IAPManager.Instance.GetIAPItemByID(id);
        Create(item);
    }

    /// <summary>
    /// Returns this so that a new IAPResult can be created and filled in one expression, as
    /// BuyResult does. The count follows the manager's current m_IAPtype, and every type other than
    /// GoogleAndIos takes CN_BuyNum.
    /// </summary>
    public IAPResult Create(IAPItem iapItem)
    {
        ID = iapItem.ID;
        //GAG
        if (IAPManager.Instance.m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            BuyNum = iapItem.BuyNum;
        }
        //CN
        else
        {
            BuyNum = iapItem.CN_BuyNum;
        }

        return this;
    }
}
