/*
 * Plays the named sound effect on each pointer click on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ComponentSound : MonoBehaviour, IPointerClickHandler
{
    public string m_SoundName;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayEffect(m_SoundName);
    }
}
