/*
 * Combination lock that multiplies the clicked trigger indices together and checks the product
 * after every four clicks. A match opens the second TV on the current mission, which must be a
 * Mission6. A miss resets and flashes the triggers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BagPop6Control: LockBase {
	public int m_Key;
	protected int m_MyKey = 1;
	private int m_NowIndex=0;

	public override void Btn_TriggerClick(int index)
	{
		// Order does not matter: clicks 2, 3, 1, 2 give 12, the same product as 1, 2, 2, 3. Any
		// click on index 0 makes the product 0.
		m_MyKey *= index;
		m_NowIndex++;
		if(m_NowIndex >= 4){
			if(m_MyKey==m_Key){
				((Mission6)MissionManager.Instance.m_MissionNow).OpenTV2();
				m_NowIndex=0;
				m_MyKey = 1;
			}else{
				m_NowIndex=0;
				m_MyKey = 1;
				for(int i=0;i<m_Triggers.Length;i++)
				{
					// Each trigger blinks black four times (0.4 seconds) and accepts clicks again
					// only when its own blink ends.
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
