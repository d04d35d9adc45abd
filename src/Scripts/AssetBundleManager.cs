/*
 * Loads named assets from three AssetBundles in StreamingAssets. Each bundle is opened on its
 * first use and then kept in a dictionary for every later call.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum AssetBundleNames
{
    prefabs,
    sounds,
    sprites,
}

public class AssetBundleManager
{
    public static AssetBundleManager Instance { get; } = new AssetBundleManager();
    private Dictionary<AssetBundleNames, AssetBundle> m_BundleDic = new Dictionary<AssetBundleNames, AssetBundle>();

    public T LoadAsset<T>(AssetBundleNames BundleName, string Name) where T : Object
    {
        AssetBundle rBundle;
        if (!m_BundleDic.TryGetValue(BundleName, out rBundle))
        {
            // The file name comes from ToString, so renaming an enum member changes which bundle
            // file is opened.
            rBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, BundleName.ToString()));
            m_BundleDic.Add(BundleName, rBundle);
        }
        return rBundle.LoadAsset<T>(Name);
    }
}
