/*
 * Panels show and hide by activation. Btn_Open goes through MissionManager, so this panel becomes
 * the one that ClosePanel closes.
 */
using DG.Tweening;
using UnityEngine;

public class PanelBase : MonoBehaviour
{
    //点击空白，遮罩关闭
    public bool[] m_IsDrakOpenClose = new bool[2];

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPanel(this);
    }

    public virtual void Init()
    {
    }
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
