// The host's part: builds the root object, registers what the prefabs must hold beyond blank placeholders,
// drives the frame loop and reads typed lines (click NAME | call TYPE.METHOD [int] | wait SECONDS | pause | resume | quit).
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// 搭建根对象（Canvas, CanvasScaler, UIRoot, GameManager），注册预制体
    /// </summary>
    public static GameManager Boot()
    {
        GameObject sdk = StandIn.Prefab("NorvarioSdk/NorvarioSdk");
        AdManager ad = Child(sdk, "AD_Prefab").AddComponent<AdManager>();
        StandIn.Fill(ad);
        ad.selfClueObj.gameObject.AddComponent<Button>();
        ad.selfClueAd_Image.gameObject.AddComponent<Button>();
        ad.selfBannerAd_Image.gameObject.AddComponent<Button>();
        ad.m_BottmBannerSprite = new[] { new Sprite { name = "room17" }, new Sprite { name = "room14" }, new Sprite { name = "room12" } };
        ad.m_CenterBannerSprite = ad.m_BottmBannerSprite;
        GameObject loading = Child(sdk, "IAPLoading");
        loading.AddComponent<Image>();
        StandIn.Fill(loading.AddComponent<IAPLoading>());

        GameObject begin = StandIn.Prefab("MissionBegin", typeof(MissionBase));
        Child(begin, "Btn_Start").AddComponent<Button>().onClick.AddListener(() => GameManager.Instance.Btn_Start());

        Window_Bag bag = Resources.Load<GameObject>("Window_Bag").GetComponent<Window_Bag>();
        bag.m_BagItemPrefab = Resources.Load<GameObject>("BagItem");
        bag.m_FloatingPrefab = StandIn.Prefab("Floating", typeof(Image));

        Window_Store store = StandIn.Prefab("Window_Store", typeof(Window_Store)).GetComponent<Window_Store>();
        store.m_StoreItems = new StoreItemTest[4];
        for (int i = 0; i < store.m_StoreItems.Length; i++)
        {
            GameObject item = Child(store.gameObject, "Product" + (i + 1));
            item.AddComponent<Button>();
            Child(item, "TitleText").AddComponent<Text>();
            Child(item, "MoneyText").AddComponent<Text>();
            store.m_StoreItems[i] = item.AddComponent<StoreItemTest>();
            store.m_StoreItems[i].m_ID = i + 1;
        }
        StandIn.Fill(store);

        GameObject root = new GameObject("UIRoot");
        root.AddComponent<Canvas>();
        root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(640, 1136);
        UIRoot ui = root.AddComponent<UIRoot>();
        StandIn.Fill(ui);
        StandIn.Fill(ui.m_Guide);
        ui.m_LoadingBg.color = Color.clear;
        ui.m_LoadingBg.raycastTarget = ui.m_PopCloseMask.enabled = false;
        return root.AddComponent<GameManager>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Main()
    {
        GameManager game = Boot();
        StandIn.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            if (words[0] == "wait" && words.Length > 1)
                StandIn.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "click" && words.Length > 1)
                Click(game.transform, words[1]);
            else if (words[0] == "call" && words.Length > 1)
                Call(game.transform, words[1], words.Length > 2 ? words[2] : null);
            else if (words[0] == "pause" || words[0] == "resume")
                StandIn.Pause(words[0] == "pause");
            else
                Console.WriteLine("? click NAME | call TYPE.METHOD [int] | wait SECONDS | pause | resume | quit");
            StandIn.Step();
        }
    }

    static void Click(Transform root, string name)
    {
        GameObject go = FindActive(root, t => t.name == name ? t.gameObject : null);
        Graphic graphic = go == null ? null : go.GetComponent<Graphic>();
        if (go == null || graphic != null && !graphic.raycastTarget)
            Console.WriteLine("nothing to click: " + name);
        else
        {
            // 鼠标在物体处按下、松开，松开那一帧送出点击
            StandIn.SetMouse(go.transform.position, true);
            StandIn.Step();
            StandIn.SetMouse(go.transform.position, false);
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = go.transform.position }, ExecuteEvents.pointerClickHandler);
        }
    }

    static void Call(Transform root, string target, string argument)
    {
        string[] parts = target.Split('.');
        MonoBehaviour mb = parts.Length == 2 ? FindActive(root, t => Array.Find(t.GetComponents<MonoBehaviour>(), c => c.enabled && c.GetType().Name == parts[0])) : null;
        MethodInfo method = mb == null ? null : mb.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, null,
            argument == null ? Type.EmptyTypes : new[] { typeof(int) }, null);
        if (method == null)
            Console.WriteLine("no such handler: " + target);
        else
        {
            try { method.Invoke(mb, argument == null ? null : new object[] { int.Parse(argument) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    static T FindActive<T>(Transform t, Func<Transform, T> match) where T : class
    {
        if (!t.gameObject.activeInHierarchy)
            return null;
        T found = match(t);
        for (int i = 0; found == null && i < t.childCount; i++)
            found = FindActive(t.GetChild(i), match);
        return found;
    }
}
