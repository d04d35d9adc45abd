/*
 * Loads the Language table from Resources the first time the lazy singleton is used, mapping each
 * id to its row, and returns the cell for the saved language. Texts set through SetText are
 * remembered. RefreshTexts rewrites them after a language change and then posts a RefreshLanguage
 * notification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面文本的id，数值即语言表里的id
/// </summary>
public enum TextID
{
    /// <summary>
    /// These numbers are the table keys: TextID.Ok is looked up as the string "20001".
    /// </summary>
    Ok = 20001,
    Cancel = 20002,
    ConnectionFailedTitle = 20003,
    ConnectionFailedContent = 20004,
    SkipConsume = 20005,
    WatchTipTitle = 20006,
    WatchTipContent = 20007,
    TipReward = 20008,
    ADAddWatchTip = 20009,
    AdEnough = 20010,
    LoadingAd = 20011,
    Evaluate = 20012,
    EvaluateGetTip = 20013,
    BackToStartContent = 20014,
    TipNotEnough = 20015,
    ShopContent = 20016,
}

/// <summary>
/// 多语言：Resources/Language.txt，每行 id\t语言1..7
/// </summary>
public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, string[]> m_Texts = new Dictionary<string, string[]>();
    /// <summary>
    /// 按id设置过的Text，切换语言时刷新
    /// </summary>
    internal Dictionary<Text, TextID> m_TextIDs = new Dictionary<Text, TextID>();

    private LanguageManager()
    {
        foreach (string line in Resources.Load<TextAsset>("Language").text.Split('\n'))
        {
            // TrimEnd removes the \r so the last column matches. Rows with fewer than two cells
            // are skipped, and a repeated id replaces the earlier row.
            string[] cells = line.TrimEnd('\r').Split('\t');
            if (cells.Length > 1)
            {
                m_Texts[cells[0]] = cells;
            }
        }
    }

    public string GetText(string ID)
    {
        // Language indexes the row directly because cell 0 holds the id, so Language 1 reads cell
        // 1. An unknown id, or a row shorter than the language number, throws.
        return m_Texts[ID][GameDataManager.Language];
    }

    public void RefreshTexts()
    {
        foreach (KeyValuePair<Text, TextID> pair in m_TextIDs)
        {
            string[] texts = m_Texts[((int)pair.Value).ToString()];
            //之后被直接改过的文本不再刷新
            if (System.Array.IndexOf(texts, pair.Key.text, 1) > 0)
            {
                pair.Key.text = texts[GameDataManager.Language];
            }
        }
        Norvario.SDK.NotificationCenter.Instance.DoNotificationCenter(Norvario.SDK.NotificationName.RefreshLanguage);
    }
}
