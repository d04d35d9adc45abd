/*
 * Swap lock: a first click selects a trigger and greys it, and a second click swaps the two sprite
 * indices. After each swap, the indices joined into a string are compared with every entry of
 * m_Key, so several orders can open the lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockSwapSprite : LockBase
{
    public Sprite[] m_Sprites;
    public string[] m_Key;
    public int[] m_MyKey;

    /// <summary>
    /// A value of −1 means nothing is selected.
    /// </summary>
    private int m_SlectIndex = -1;
    /// <summary>
    /// When true, only triggers whose indices differ by at most one may swap; a farther second
    /// click moves the selection instead.
    /// </summary>
    public bool m_LimitNear = true;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);
        if (m_MyKey == null || m_MyKey.Length <= 0)
        {
            m_MyKey = new int[m_Key.Length];
        }

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
        }
    }
    public override void Btn_TriggerClick(int index)
    {
        if (m_SlectIndex == -1)
        {
            m_SlectIndex = index;
            m_Triggers[index].color = Color.grey;
        }
        else
        {
            //限制只能挨着交换
            if (m_LimitNear && Mathf.Abs(m_SlectIndex - index) > 1)
            {
                //重新选择
                m_Triggers[m_SlectIndex].color = Color.white;
                m_Triggers[index].color = Color.grey;
                m_SlectIndex = index;
            }
            else
            {
                //交换
                int temp = m_MyKey[m_SlectIndex];
                // Clicking the selected trigger again swaps it with itself, which only clears the
                // selection and reruns the check.
                m_MyKey[m_SlectIndex] = m_MyKey[index];
                m_MyKey[index] = temp;

                m_Triggers[m_SlectIndex].sprite = m_Sprites[m_MyKey[m_SlectIndex]];
                m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];

                m_Triggers[m_SlectIndex].color = Color.white;
                m_SlectIndex = -1;

                //检测
                string checkMyKey = string.Empty;
                // Digits are joined with no separator, so {2,0,1} becomes "201".
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    checkMyKey += m_MyKey[i];
                }
                for (int i = 0; i < m_Key.Length; i++)
                {
                    if (checkMyKey.Equals(m_Key[i]))
                    {
                        LockOpen();
                        return;
                    }
                }
            }
        }
    }
}
