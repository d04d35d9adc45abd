/*
 * Applies a configured scene action when Handle runs, in fixed order: it shows and hides images,
 * turns raycasts on and off, removes and then adds bag items, and plays the use and pickup sounds.
 * Finally it sends m_OperationName as a message to the current mission and sets the mission's step
 * to m_Step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OperationBase : MonoBehaviour
{
    public Image[] m_Visibales;
    public Image[] m_InVisiables;
    public Image[] m_Raycasts;
    public Image[] m_InRaycasts;

    public string m_OperationName;

    public string m_SelectItemName;
    public string[] m_GetItemNames;
    public string[] m_DeleteItemNames;

    public int m_Step = 1;

    public virtual void Handle()
    {
        for (int i = 0; i < m_Visibales.Length; i++)
        {
            m_Visibales[i].Visiable();
        }
        for (int i = 0; i < m_InVisiables.Length; i++)
        {
            m_InVisiables[i].InVisiable();
        }
        for (int i = 0; i < m_Raycasts.Length; i++)
        {
            m_Raycasts[i].raycastTarget = true;
        }
        for (int i = 0; i < m_InRaycasts.Length; i++)
        {
            m_InRaycasts[i].raycastTarget = false;
        }
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemNames[i]);
        }
        for (int i = 0; i < m_GetItemNames.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true);
        }

        // An operation that both removes and adds items plays both sounds.
        if (m_DeleteItemNames.Length > 0)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_use);
        }

        if (m_GetItemNames.Length > 0)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
        }

        // With DontRequireReceiver, a mission that has no method of that name gets no error.
        MissionManager.Instance.m_MissionNow.SendMessage(m_OperationName, null, SendMessageOptions.DontRequireReceiver);
        MissionManager.Instance.m_MissionNow.m_StepNow = m_Step;
    }
}
