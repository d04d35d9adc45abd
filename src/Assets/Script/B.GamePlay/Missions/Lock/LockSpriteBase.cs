/*
 * Sprite lock: each click shows the next sprite in m_Sprites on that trigger. When all indices
 * match m_Key the lock opens and, if a mission is set, records its colour step.
 */
using UnityEngine;

public class LockSpriteBase : LockBase
{
    public Sprite[] m_Sprites;
    public int[] m_Key;
    public int[] m_MyKey;

    /// <summary>
    /// Optional; when it is null, only LockOpen runs on success.
    /// </summary>
    public Mission6 m_mission;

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
        // Wraps at m_Sprites.Length, so the number of sprites sets how many states each trigger
        // has.
        m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];

        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();

        if (m_mission)
        {
            m_mission.m_isColorFinish = true;
            // The control item is removed from the bag only when the cooked-food step is finished
            // as well.
            if (m_mission.m_isCookedFoodFinish)
            {
                Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

                window.DeleteItem("M6Control");
            }
        }
    }
}
