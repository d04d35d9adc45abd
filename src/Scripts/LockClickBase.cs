/*
 * Sequence lock: each click appends the trigger index to a string, and once it reaches the key's
 * length it is compared with m_Key.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LockClickBase: LockBase {
	protected string m_MyKey;
	public string m_Key;

	///String传入这个锁的key，int传入第几个按钮
	public override void Btn_TriggerClick(int index)
	{
		// Concatenation treats the initial null as empty. With key "312", clicks 3, 1, 2 give
		// "312" and open the lock. An index of 10 or more adds two characters.
		m_MyKey += index;
		if(m_MyKey.Length>=m_Key.Length){
			if(m_Key==m_MyKey){
				LockOpen();
			}else{
				// A wrong entry clears the input and blinks the triggers for 0.4 seconds, blocking
				// clicks until each blink ends.
				m_MyKey = string.Empty;
				for(int i=0;i<m_Triggers.Length;i++)
				{
					m_Triggers[i].raycastTarget = false;
					int rIndex = i;
					m_Triggers[i].DOColor(Color.black, 0.1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
						{
							m_Triggers[rIndex].raycastTarget = true;
						});
				}
			}
		}
	}
}
