/*
 * Digit lock: each click advances one wheel and slides its content to show the new digit, and the
 * lock opens once every digit equals m_Key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字锁
/// </summary>
public class LockSliderText : LockBase
{
    public RectTransform[] m_ContentTrans;
    //最大值
    public int m_MaxKey = 10;
    //目标
    public int[] m_Key;
    public int[] m_MyKey;
    //文字切换的，上下高度
    public float m_ItemSpace;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);
        if (m_MyKey == null || m_MyKey.Length <= 0)
        {
            // Without preset digits, every wheel starts at 0.
            m_MyKey = new int[m_Key.Length];
        }
    }
    public override void Btn_TriggerClick(int index)
    {
        // With m_MaxKey 10, 9 wraps to 0, and the content slides all the way back to y 0.
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        Tweener t = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);

        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }

        // Opening waits for the last slide to finish.
        t.OnComplete(LockOpen);
    }
}
