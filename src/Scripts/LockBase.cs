/*
 * Base for puzzle pops: Init turns each trigger image into a clickable Button that routes to
 * Btn_TriggerClick. Subclasses decide when the puzzle is solved and then call LockOpen, which
 * updates the bag, the images and the mission.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public abstract class LockBase : BagPopBase
{
	internal bool m_LockOpend = false;

	public string m_OperationName;
	public int m_Step = 1;
	public bool m_CompleteClose = false;
	public string[] m_DeleteItemNames;
	public string[] m_GetItemNames;
	public Image[] m_Triggers;
	public Image[] m_RayCast;
	public Image[] m_InRayCast;
	public Image[] m_Visiable;
	public Image[] m_InVisiable;
	public string m_OpenSound;
	public override void Init (params string[] itemName)
	{
		base.Init (itemName);

		//脚本添加
		for(int i=0;i<m_Triggers.Length;i++){
			// Copied per pass so each listener keeps its own index rather than sharing the loop
			// variable.
			int index = i;
			// An existing Button is reused; otherwise one is added.
			Button rButton = m_Triggers[index].gameObject.GetComponent<Button> ();
			if (rButton == null) {
				rButton = m_Triggers[index].gameObject.AddComponent<Button> ();
			}
			rButton.onClick.AddListener (()=>{
				Btn_TriggerClick(index);
			});
		}
	}

	/// <summary>
	/// 开启机关
	/// </summary>
	public virtual  void LockOpen()
	{
		Window_Bag rBag = WindowManager.Instance.GetWindow<Window_Bag> (WindowName.Window_Bag);
		///删除某些包里的道具
		for(int i=0;i<m_DeleteItemNames.Length;i++){
			rBag.DeleteItem (m_DeleteItemNames [i]);
		}

		///给予奖品
		for(int i=0;i<m_GetItemNames.Length;i++){
			rBag.GetItem (GameDataManager.GetItemInfo(m_GetItemNames [i]),true);
		}

		///关闭触发器的点击
		for(int i=0;i<m_Triggers.Length;i++){
			// Triggers stop taking clicks once the lock is open.
			m_Triggers [i].raycastTarget = false;
		}

		///开启可存在Image，显示可存在Image
		for (int i = 0; i < m_Visiable.Length; i++) {
			m_Visiable [i].Visiable ();
		}
		///关闭可存在Image，隐藏
		for (int i = 0; i < m_InVisiable.Length; i++) {
			m_InVisiable [i].InVisiable();
		}

		///开启可点击Image，可点击
		for(int i=0;i<m_RayCast.Length;i++){
			m_RayCast [i].raycastTarget = true;
		}
		///关闭可点击Image，不可点击
		for(int i=0;i<m_InRayCast.Length;i++){
			m_InRayCast [i].raycastTarget = false;
		}

		///删除道具声音
		if (m_DeleteItemNames.Length > 0) {
			SoundManager.Instance.PlayEffect (SoundName.effect_use);
		}
		///获得道具声音
		if(m_GetItemNames.Length > 0)
		{
			SoundManager.Instance.PlayEffect (SoundName.effect_pickup);
		}
			

		// With DontRequireReceiver, a mission that has no method named m_OperationName is not an
		// error.
		m_LockOpend = true;
		/// 调用MissionManager.m_MissionNow里与传入的参数相对应的脚本方法
		MissionManager.Instance.m_MissionNow.SendMessage (m_OperationName, null, SendMessageOptions.DontRequireReceiver);
		/// 记录当前步骤
		MissionManager.Instance.m_MissionNow.m_StepNow=m_Step;
		/// CompleteClose为true时，解开机关自动关闭当前POP
		if(m_CompleteClose)
		{
			// With m_CompleteClose set, the pop closes before the open sound plays.
			MissionManager.Instance.ClosePop ();
		}

		///如果声音不为空则播放开启声音
		if (!string.IsNullOrEmpty (m_OpenSound)) {
			SoundManager.Instance.PlayEffect (m_OpenSound);
		}
	}
	public virtual void Btn_TriggerClick(int index)
	{
		///这个方法专门留给锁的点击事件
	}
}
