/*
 * Holds SDK-wide settings on a persistent singleton created by its static constructor. Init stores
 * the canvas, the purchase type and the ad flag, and instantiates the prefab at the Resources path
 * NorvarioSdk/NorvarioSdk under the canvas. It then sizes the prefab and its AD_Prefab child to
 * the canvas. IAPManager.Init copies m_IAPtype from here, so this Init must run first for a
 * non-default type to take effect.
 */
using UnityEngine;

/// <summary>
/// SDK 入口
/// </summary>
public class NorvarioSDK : MonoBehaviour
{

    static NorvarioSDK()
    {
        try
        {
            // Same pattern as GDTAdsMgr: a UnityException during creation is logged, and
            // m_Instance stays null.
            GameObject _gameObject = new GameObject("NorvarioSDK");
            m_Instance = _gameObject.AddComponent<NorvarioSDK>();
            DontDestroyOnLoad(_gameObject);
        }
        catch (UnityEngine.UnityException)
        {
            Debug.LogWarning("It looks like you have the NorvarioSDK on a GameObject in your scene. Please remove the script from your scene.");
        }
    }


    private static NorvarioSDK m_Instance;
    public static NorvarioSDK Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogWarning(" NorvarioSDK is NUll");
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 游戏Canvas
    /// </summary>
    public Canvas m_RootCanvas;
    /// <summary>
    /// 默认GAG 内购类型
    /// </summary>
    public IAPTYPE m_IAPtype = IAPTYPE.GoogleAndIos;
    /// <summary>
    /// 是否自动初始化广告
    /// </summary>
    public bool m_IsInitAd = true;
    /// <summary>
    /// SDk 是否初始化
    /// </summary>
    public bool IsSdkInit;

    //========================================== 开放方法 =================
    /// <summary>
    /// -AD_Prefab： 对应GAG,
    /// -CN_AD_Prefab: 中国区 播放视频，推广，激励视频按钮提前位置
    /// </summary>
    /// <param name="rootCanvas"></param>
    /// <param name="iAPtype"></param>
    /// <param name="isInitAd"></param>
    public void Init(Canvas rootCanvas, IAPTYPE iAPtype, bool isInitAd = true)
    {
        m_RootCanvas = rootCanvas;
        m_IAPtype = iAPtype;
        m_IsInitAd = isInitAd;
        GameObject allprefabs = Resources.Load<GameObject>("NorvarioSdk/NorvarioSdk");
        GameObject sdkPrefabs = GameObject.Instantiate(allprefabs);
        // SetParent keeps the world position by default; the size and unit scale set below make
        // the instance match the canvas.
        sdkPrefabs.transform.SetParent(rootCanvas.transform);

        RectTransform _rootTrans = (RectTransform)rootCanvas.transform;
        RectTransform sdkrect = (RectTransform)sdkPrefabs.transform;
        // Copies the canvas sizeDelta and resets the scale, which reparenting while keeping the
        // world position may have changed.
        sdkrect.sizeDelta = _rootTrans.sizeDelta;
        sdkPrefabs.transform.localScale = new Vector2(1f, 1f);

        //中国无视频
        Transform admanager = sdkPrefabs.transform.Find("AD_Prefab");
        RectTransform admanagerrect = (RectTransform)admanager;
        float adm_y = (Screen.height - 1136) / 2f;
        admanagerrect.sizeDelta = _rootTrans.sizeDelta;

        admanager.gameObject.GetComponent<AdManager>();
        IsSdkInit = false;
    }
}
