/*
 * Rotation lock: each click turns one trigger's RectTransform by a fixed step, and the lock opens
 * when every trigger's step count equals the one in m_Key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 旋转锁：碗，花篮
/// </summary>
public class LockRotateBase : LockBase
{
    //选项，用于旋转
    protected RectTransform[] m_Trans;
    //顺时针&逆时针
    public int m_Sign = -1;
    //组成圆的个数
    public int m_MaxKey;
    //根据m_Key内组数0,1,2..m_Key.Length
    public int[] m_Key;
    public int[] m_MyKey;
    //每次旋转多少度
    protected float m_Power;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);

        // Degrees per step: m_MaxKey 4 with m_Sign −1 gives −90.
        m_Power = 360f / m_MaxKey * m_Sign;
        m_Trans = new RectTransform[m_Triggers.Length];

        // Without preset counts all triggers start at 0. m_MyKey is indexed by trigger, so it
        // needs at least m_Triggers.Length entries.
        if (m_MyKey == null || m_MyKey.Length <= 0)
        {
            m_MyKey = new int[m_Key.Length];
        }

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
            // Applies the starting counts so each image matches m_MyKey.
            m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_MyKey[i]));
        }
    }
    public override void Btn_TriggerClick(int index)
    {
        // Wraps the count: with m_MaxKey 4, a count of 3 becomes 0.
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        // LocalAxisAdd turns one step relative to the current angle over 0.1 seconds. LockOpen
        // below does not wait for this tween.
        m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);

        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }
}
