/*
 * Offers a paid skip for the sibling lock. While enabled, it shows the bag's skip button; the
 * button's callback records m_SkipID in PlayerPrefs and opens the lock. Once the lock reports
 * open, Update disables the component and hides the skip button.
 */
using UnityEngine;

public class ComponentSkip : MonoBehaviour
{
    public int m_Consume = 3;
    public string m_SkipID;

    LockBase m_Lock;

    private void Start()
    {
        m_Lock = GetComponent<LockBase>();
    }

    private void Update()
    {
        if (m_Lock.m_LockOpend)
        {
            enabled = false;
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).HideSkip();
        }
    }

    private void OnEnable()
    {
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ShowSkip(m_Consume, m_SkipID, () => {
            PlayerPrefs.SetInt(m_SkipID, 1);
            m_Lock.LockOpen();
        });
    }

    private void OnDisable()
    {
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).HideSkip();
    }

}
