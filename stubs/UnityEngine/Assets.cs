// Stand-in for UnityEngine (Unity engine), headless: Resources, AssetBundle and the asset types.
using System;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Engine.Load(path, typeof(T)); }
    }

    // 包里的资源就是宿主登记的（或占位的）资源
    public class AssetBundle : Object
    {
        /// <summary>
        /// Reads nothing, so any path yields a bundle; Unity gives null on failure.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = Path.GetFileName(path) }; }
        public T LoadAsset<T>(string name) where T : Object { return (T)Engine.Load(name, typeof(T)); }
    }
}
