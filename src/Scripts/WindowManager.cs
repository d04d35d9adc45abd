/*
 * Lazily created registry of UI windows, keyed by WindowName. Opening a window loads and caches
 * its prefab from the asset bundle, instantiates it once under the UIRoot panel for its depth, and
 * reuses that instance on every later open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // The first access adds the component to the GameManager object.
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    public void Init()
    { }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase rWindow;

        if (!m_WindowDic.TryGetValue(Name, out rWindow))
        {
            GameObject rWindowPrefab;
            // Prefabs are cached by the name's string, so each one is loaded from the bundle only
            // once.
            if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out rWindowPrefab))
            {
                rWindowPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                m_WindowPrefabDic.Add(Name.ToString(), rWindowPrefab);
            }

            rWindow = GameObject.Instantiate(rWindowPrefab).GetComponent<WindowBase>();
            // Passing false keeps the prefab's local layout under the depth panel.
            rWindow.transform.SetParent(UIRoot.Instance.m_WindowPanels[rWindow.m_Depth],false);
            m_WindowDic.Add(Name, rWindow);
            rWindow.Init(Name);
        }
        
        // Open runs on every call, for both new and cached windows. The cast to T fails if the
        // stored window is of another type.
        rWindow.Open();
        return (T)rWindow;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase rWindow;
        // Closing a window that was never opened does nothing.
        if (!m_WindowDic.TryGetValue(Name, out rWindow))
        {
            return;
        }
        rWindow.Close();
    }

    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase rWindow;
        if (!m_WindowDic.TryGetValue(Name, out rWindow))
        {
            // Returns null until the window has been opened at least once.
            return null;
        }

        return (T)rWindow;
    }
}
