/*
 * Base for UI windows. Open moves the window to the end of its parent's children, so it draws over
 * its siblings, then activates it. Close only deactivates it.
 */
using UnityEngine;

public enum WindowName
{
    Window_Bag,
    Window_Result,
    Window_CW,
    Window_Setting,
    Window_Pause,
    Window_Store,
    Window_Tips,
}

public class WindowBase : MonoBehaviour
{
    /// <summary>
    /// UIRoot.m_WindowPanels的层级
    /// </summary>
    public int m_Depth;

    public virtual void Init(WindowName Name)
    { }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
