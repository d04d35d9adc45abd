/*
 * Runs a book-chain lock. A book may follow the previous one only if its sign starts with the last
 * character of the previous book's sign. A valid pick raises that book and appends its index, and
 * a broken chain drops every book and clears the entry. The lock opens when the entered index
 * string equals m_Key, m_Key2 or m_Key3.
 */
using DG.Tweening;
using UnityEngine;

public class Pop7BookShelf : LockBase
{
    public string m_Key;

    private string m_MyKey;

    //two pass keys
    public string m_Key2;
    public string m_Key3;

    private string[] m_BookSign = new string[11] {"24", "0", "13", "14", "98", "52"
        , "43", "39", "81", "41", "30"};

    private int m_LastSelect = -1;

    public override void Btn_TriggerClick(int index)
    {
        if (m_LastSelect != -1)
        {
            // For example, after book 0 (sign "24") only a sign starting with '4' continues the
            // chain, such as book 9 ("41"). Any other book resets the chain.
            if (!m_BookSign[index].StartsWith(m_BookSign[m_LastSelect][m_BookSign[m_LastSelect].Length - 1].ToString()))
            {
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    int tempI = i;
                    m_Triggers[i].raycastTarget = false;
                    m_Triggers[i].rectTransform.DOComplete();
                    m_Triggers[i].rectTransform.DOAnchorPosY(-155, 0.5f).OnComplete(() => { m_Triggers[tempI].raycastTarget = true; });
                }
                m_MyKey = string.Empty;
                m_LastSelect = -1;
                return;
            }
        }
        m_LastSelect = index;
        m_MyKey += index;
        m_Triggers[index].raycastTarget = false;
        m_Triggers[index].rectTransform.DOAnchorPosY(-110, 0.5f);
        if (m_Key.Equals(m_MyKey) || m_Key2.Equals(m_MyKey) || m_Key3.Equals(m_MyKey))
        {
            LockOpen();
        }
    }
}
