/*
 * Cycles an Image through m_Sprites, one every m_PlaySpd seconds. Being enabled or calling Play
 * restarts the cycle from the first frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画：按m_PlaySpd秒轮流显示m_Sprites
/// </summary>
[RequireComponent(typeof(Image))]
public class PlayFrameBySprites : MonoBehaviour
{
    public Sprite[] m_Sprites;
    /// <summary>
    /// 每帧间隔(秒)
    /// </summary>
    public float m_PlaySpd = 0.1f;

    void OnEnable()
    {
        Play();
    }

    public void Play()
    {
        StopAllCoroutines();
        StartCoroutine(PlayFrames());
    }

    public void Stop()
    {
        StopAllCoroutines();
    }

    IEnumerator PlayFrames()
    {
        Image image = GetComponent<Image>();
        // The modulo makes i wrap, so the loop never ends by itself: with 3 sprites i goes 0, 1,
        // 2, 0 and so on. An empty array ends the coroutine at once.
        for (int i = 0; i < m_Sprites.Length; i = (i + 1) % m_Sprites.Length)
        {
            image.sprite = m_Sprites[i];
            yield return new WaitForSeconds(m_PlaySpd);
        }
    }
}
