/*
 * Pop tied to one bag item: the first Init parameter names the item, and closing the pop reports
 * back to the bag window, either removing the item and the pop or just closing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagPopBase : PopBase
{
	public string m_BagItemName { get; protected set; }
	internal bool m_IsDelete = false;

	public override void Init(params string[] paramter)
    {
        base.Init(paramter);
		// With no parameters m_BagItemName stays unset, and Close then skips the bag window.
		if(paramter.Length > 0){
			m_BagItemName = paramter[0];
		}
    }

	public override void Close ()
	{
		base.Close ();
		if (!string.IsNullOrEmpty (m_BagItemName)) {
			// m_IsDelete chooses between removing the item from the bag along with its pop and
			// simply closing the pop.
			if (m_IsDelete) {
				WindowManager.Instance.GetWindow<Window_Bag> (WindowName.Window_Bag).DeleteItem (m_BagItemName);
				MissionManager.Instance.DestroyBagPop (m_BagItemName);
			} else {
				WindowManager.Instance.GetWindow<Window_Bag> (WindowName.Window_Bag).CloseBagPop (m_BagItemName);

			}
		}

	}
}
