/*
 * Maps each NotificationName, by its enum string, to a list of callbacks, each tagged with the
 * object that registered it. addObserver appends an entry, and RemoveObserver drops every entry of
 * one owner across all names. DoNotificationCenter calls every callback in the named list with an
 * optional argument.
 */
using System.Collections.Generic;
using System;//Action

namespace Norvario.SDK
{
	//测试通知中心
	public class NotificationCenter
	{

		//单例
		static NotificationCenter m_Instance;
		Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();

		public static NotificationCenter Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new NotificationCenter();
				} 
				return m_Instance;
			}
		}

		public void addObserver(Action<object> action, System.Object regTaget, NotificationName enumName)
		{
			string name = enumName.ToString();
			//自己选择创建中心
			NotCenterStruct mycenter;
			mycenter.regTaget = regTaget;
			mycenter.action = action;
			if (notifyDic.ContainsKey(name))
			{
				// Duplicates are allowed, so registering the same callback twice runs it twice.
				notifyDic[name].Add(mycenter);
			}
			else
			{
				//新建名字
				List<NotCenterStruct> list = new List<NotCenterStruct>();
				list.Add(mycenter);
				notifyDic.Add(name, list);
			}
		}

		public void RemoveObserver(object regTaget)
		{
			foreach (KeyValuePair<string, List<NotCenterStruct>> kv in notifyDic)
			{
				List<NotCenterStruct> temp = kv.Value;
				for (int i = temp.Count - 1; i >= 0; i--)
				{
					// Compares objects by reference; iterating backwards keeps the indices valid
					// while entries are removed.
					if (temp[i].regTaget == regTaget)
					{
						temp.RemoveAt(i);
					}
				}
			}
		}

		public void DoNotificationCenter(NotificationName enumName, object args = null)
		{
			string strName = enumName.ToString();
			if (notifyDic.ContainsKey(strName))
			{
				// Iterating over a copy lets listeners add or remove observers during dispatch
				// without disturbing this loop.
				new List<NotCenterStruct>(notifyDic[strName]).ForEach(delegate (NotCenterStruct listener)
				{
					listener.action(args);
				});
			}
		}

	}
}
