/*
 * Runs delayed callbacks and keyed coroutines on one component, which is added to GameManager's
 * object the first time Instance is read. DelayStart wraps the callback in a coroutine that yields
 * a WaitForSeconds, or null for one frame, and then calls it. AddCoroutine keys routines by
 * string, so starting one under a key already in use first stops the earlier one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    private Dictionary<string, IEnumerator> m_CoroutineDic = new Dictionary<string, IEnumerator>();

    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 延迟执行（受timeScale影响）
    /// </summary>
    public void DelayStart(float DelayTime, Action CallBack)
    {
        StartCoroutine(Delay(new WaitForSeconds(DelayTime), CallBack));
    }
    /// <summary>
    /// 下一帧执行
    /// </summary>
    public void DelayStart(Action CallBack)
    {
        StartCoroutine(Delay(null, CallBack));
    }

    IEnumerator Delay(object Wait, Action CallBack)
    {
        yield return Wait;
        CallBack();
    }

    public void AddCoroutine(string Key, IEnumerator Routine)
    {
        // Removing first keeps at most one routine tracked per key, so RemoveCoroutine can always
        // stop it.
        RemoveCoroutine(Key);
        m_CoroutineDic[Key] = Routine;
        StartCoroutine(Routine);
    }

    public void RemoveCoroutine(string Key)
    {
        IEnumerator rRoutine;
        if (m_CoroutineDic.TryGetValue(Key, out rRoutine))
        {
            StopCoroutine(rRoutine);
            m_CoroutineDic.Remove(Key);
        }
    }
}
