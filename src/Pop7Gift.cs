/*
 * Runs a symbol-dial lock. Each trigger cycles through m_Sprites, m_MyKey stores the current
 * sprite indices, and the lock opens when their concatenated digits equal any entry of m_Key.
 */
using UnityEngine;

public class Pop7Gift : LockBase
{
    public Sprite[] m_Sprites;
    public string[] m_Key;
    public int[] m_MyKey;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);
        if (m_MyKey == null || m_MyKey.Length <= 0)
        {
            m_MyKey = new int[m_Key[0].Length];
        }
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        // The index wraps to the first sprite after the last one; for example, with 4 sprites, 3
        // becomes 0.
        m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
        string key = string.Empty;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            key += m_MyKey[i];
        }
        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_Key[i].Equals(key))
            {
                LockOpen();
                return;
            }
        }
    }
}
