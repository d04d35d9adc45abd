/*
 * Shows the m_TextID top message every time this object is enabled.
 */
using UnityEngine;

public class ComponentEnableShowTop : MonoBehaviour
{
    public string m_TextID;

    private void OnEnable()
    {
        UIRoot.Instance.ShowTop(m_TextID);
    }
}
