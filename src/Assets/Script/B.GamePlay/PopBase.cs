/*
 * Pop-ups show and hide by activation, and their buttons open or close them through
 * MissionManager's stack.
 */
using UnityEngine;

public class PopBase : MonoBehaviour
{
    public bool m_ShowBG = true;
    private bool m_Init;
    /// <summary>
    /// Initializes only if Init has not already run, so a pop-up set up by OpenBagPop is not
    /// initialized a second time with no parameters. Overrides of Init need base.Init to set the
    /// flag.
    /// </summary>
    private void Start()
    {
        if (m_Init)
        {
            return;
        }
        Init();
    }
    public virtual void Init(params string[] Paramters)
    {
        m_Init = true;
    }

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPop(this);
    }

    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
    }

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
