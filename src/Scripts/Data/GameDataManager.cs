/*
 * Keeps save data as properties over PlayerPrefs keys, each read on access with a default.
 * Spending or granting tips updates the open bag's counter and can open Window_CW: as a shop
 * prompt when tips are short, or to show a reward. ItemInfo is built from a tab-separated Item
 * table, parsed once from Resources, plus a sprite from the sprites bundle. Jump durations come
 * from distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemInfo
{
    public string m_ItemName;
    public ItemType m_ItemType;
    public Sprite m_Sprite;
}

public enum ItemType
{
    /// <summary>
    /// 普通道具
    /// </summary>
    Normal,
    /// <summary>
    /// 点击打开物品弹窗
    /// </summary>
    BagPop,
    /// <summary>
    /// 只看特写
    /// </summary>
    Tip,
    /// <summary>
    /// 特写里可拆分
    /// </summary>
    Split,
    /// <summary>
    /// 可与选中物品组装
    /// </summary>
    Combi,
}

/// <summary>
/// 存档数据（PlayerPrefs）
/// </summary>
public static class GameDataManager
{
    /// <summary>
    /// 物品表：名字 -> 类型
    /// </summary>
    private static Dictionary<string, ItemType> m_ItemTypes;

    /// <summary>
    /// These properties read and write PlayerPrefs directly, with no cache. Bools are stored as 1
    /// or 0, and any other stored number reads as false.
    /// </summary>
    public static bool IsOpenSound { get { return PlayerPrefs.GetInt("IsOpenSound", 1) == 1; } set { PlayerPrefs.SetInt("IsOpenSound", value ? 1 : 0); } }
    /// <summary>
    /// 语言 1..7
    /// </summary>
    public static int Language { get { return PlayerPrefs.GetInt("Language", 1); } set { PlayerPrefs.SetInt("Language", value); } }
    public static int TipCount { get { return PlayerPrefs.GetInt("TipCount", 0); } set { PlayerPrefs.SetInt("TipCount", value); } }
    public static int AdCount { get { return PlayerPrefs.GetInt("AdCount", 0); } set { PlayerPrefs.SetInt("AdCount", value); } }
    public static bool IsApprise { get { return PlayerPrefs.GetInt("IsApprise", 0) == 1; } set { PlayerPrefs.SetInt("IsApprise", value ? 1 : 0); } }
    /// <summary>
    /// 已解锁的最远关卡，0为没有
    /// </summary>
    public static int Mission { get { return PlayerPrefs.GetInt("Mission", 0); } set { PlayerPrefs.SetInt("Mission", value); } }
    public static int failureCount { get { return PlayerPrefs.GetInt("failureCount", 0); } set { PlayerPrefs.SetInt("failureCount", value); } }
    public static bool IsGuide { get { return PlayerPrefs.GetInt("IsGuide", 0) == 1; } set { PlayerPrefs.SetInt("IsGuide", value ? 1 : 0); } }
    public static bool IsFirstGuide { get { return PlayerPrefs.GetInt("IsFirstGuide", 0) == 1; } set { PlayerPrefs.SetInt("IsFirstGuide", value ? 1 : 0); } }
    public static bool isFirstMission1Animation { get { return PlayerPrefs.GetInt("isFirstMission1Animation", 0) == 1; } set { PlayerPrefs.SetInt("isFirstMission1Animation", value ? 1 : 0); } }
    public static bool IsOpassMission { get { return PlayerPrefs.GetInt("IsOpassMission", 0) == 1; } set { PlayerPrefs.SetInt("IsOpassMission", value ? 1 : 0); } }

    /// <summary>
    /// 消耗提示，不足时返回false，Shop为true时打开商城确认
    /// </summary>
    public static bool UseTip(int Num, bool Shop)
    {
        // Nothing is spent when tips are short: with TipCount 1 and Num 2 this returns false and
        // the count stays 1.
        if (TipCount < Num)
        {
            if (Shop)
            {
                // The shop dialog opens before false is returned, so callers passing Shop true
                // need not show one themselves.
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).GoShop();
            }
            return false;
        }
        TipCount -= Num;
        RefreshTipCount();
        return true;
    }
    /// <summary>
    /// 消耗提示，SelfShop为true时不足由调用者自己打开商城
    /// </summary>
    public static bool UseTipShop(int Num, bool SelfShop)
    {
        // The flag is inverted: SelfShop true passes Shop false, so UseTip opens nothing.
        return UseTip(Num, !SelfShop);
    }
    /// <summary>
    /// 奖励提示
    /// </summary>
    public static void RewardTip(int Num)
    {
        TipCount += Num;
        RefreshTipCount();
        // The dialog opens after the count is saved and the bag refreshed, so both already show
        // the new total.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowReward(Num);
    }
    private static void RefreshTipCount()
    {
        // When GetWindow gives null, only the bag display is skipped; the saved count has already
        // changed.
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag != null)
        {
            bag.RefreshTipCount();
        }
    }

    public static ItemInfo GetItemInfo(string ItemName)
    {
        // The table is parsed only on the first call and then kept.
        if (m_ItemTypes == null)
        {
            m_ItemTypes = new Dictionary<string, ItemType>();
            foreach (string line in Resources.Load<TextAsset>("Item").text.Split('\n'))
            {
                // Trim drops the \r of Windows line ends. Only lines with exactly two cells count,
                // so blank or malformed lines are skipped.
                string[] cells = line.Trim().Split('\t');
                if (cells.Length == 2)
                {
                    // Add throws on a repeated item name. Enum.Parse throws when the second cell
                    // is neither an ItemType name nor a number.
                    m_ItemTypes.Add(cells[0], (ItemType)Enum.Parse(typeof(ItemType), cells[1]));
                }
            }
        }

        ItemInfo info = new ItemInfo();
        info.m_ItemName = ItemName;
        // An item missing from the table throws KeyNotFoundException here.
        info.m_ItemType = m_ItemTypes[ItemName];
        info.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.sprites, ItemName);
        return info;
    }

    /// <summary>
    /// 跳跃时间，按距离算
    /// </summary>
    public static float getJumpTime(Vector3 Start, Vector3 End)
    {
        // Distance over 1000 plus 0.2 s: 500 units gives 0.5 + 0.2 = 0.7 s, and zero distance
        // gives 0.2 s.
        return Vector3.Distance(Start, End) / 1000f + 0.2f;
    }
}
