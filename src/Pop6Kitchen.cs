/*
 * Runs a cooking puzzle. Selected bag ingredients and seasoning buttons each append a sprite index
 * to the entered sequence and play a short fade-and-drop icon. Btn_Finish lowers the lid and sets
 * m_Finish, and the next Btn_SetFood lifts the lid and compares the whole sequence with m_Key. A
 * match shows the hamburger, removes the four ingredients from the bag and sets the mission flag.
 * A mismatch flashes the dark overlay and resets both the sequence and m_Finish.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pop6Kitchen : PopBase
{
    public Image m_Hamburger;

    public Image m_Dark;

    public Image m_LidDown;
    public Image m_LidUp;

    public Image m_SetTrigger;
    public Image m_SetIcon;
    public Sprite[] m_SetSprites;

    private string m_Key = "627819";
    private string m_MyKey;

    private int m_Finish;

    public Mission6 m_mission6;

    public void Btn_SetFood()
    {
        // While the lid is down (m_Finish is 1), this call resolves the dish instead of adding an
        // ingredient.
        if (m_Finish >= 1)
        {
            m_LidDown.enabled = false;
            m_LidUp.enabled = true;
            // The lid-drop tween is completed at once so it stops moving the lid image that has
            // just been hidden.
            m_LidDown.rectTransform.DOComplete();
            if (m_MyKey.Equals(m_Key))
            {
                m_Hamburger.enabled = true;
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.DeleteItem("M6Pork");
                bag.DeleteItem("M6Vagetables");
                bag.DeleteItem("M6Tomato");
                bag.DeleteItem("M6Bread");
                if (m_mission6)
                {
                    m_mission6.m_isCookedFoodFinish = true;
                    // The control item is removed here only if m_isColorFinish is already set.
                    if (m_mission6.m_isColorFinish)
                    {
                        bag.DeleteItem("M6Control");
                    }
                }
            }
            else
            {
                m_Dark.DOFade(1, 0.25f).SetLoops(2, LoopType.Yoyo);
                m_Finish = 0;
                m_MyKey = string.Empty;
            }
        }
        else
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Ingredients map to sprite indices 6 to 9, checked in this order, while seasonings
            // pass their own index. If none of the four is selected, the call returns and the
            // sequence is unchanged.
            int index = -1;
            if (bag.IsSelect("M6Pork"))
            {
                index = 6;
            }
            else if (bag.IsSelect("M6Vagetables"))
            {
                index = 7;
            }
            else if (bag.IsSelect("M6Tomato"))
            {
                index = 8;
            }
            else if (bag.IsSelect("M6Bread"))
            {
                index = 9;
            }
            else
            {
                return;
            }
            // Completing the previous tweens first restarts the icon animation from its start
            // position when clicks come faster than the one-second fade.
            m_SetIcon.DOComplete();
            m_SetIcon.rectTransform.DOComplete();
            m_SetIcon.color = Color.white;
            m_SetIcon.rectTransform.anchoredPosition = new Vector2(-68, -87);
            m_SetIcon.sprite = m_SetSprites[index];
            m_SetIcon.SetNativeSize();
            m_SetIcon.DOFade(0, 1);
            m_SetIcon.rectTransform.DOAnchorPosY(-150, 1);
            m_MyKey += index;
        }
    }

    public void Btn_SetSeasoning(int index)
    {
        if (m_Finish >= 1)
        {
            return;
        }
        m_SetIcon.DOComplete();
        m_SetIcon.rectTransform.DOComplete();
        m_SetIcon.color = Color.white;
        m_SetIcon.rectTransform.anchoredPosition = new Vector2(-68, -87);
        m_SetIcon.sprite = m_SetSprites[index];
        m_SetIcon.SetNativeSize();
        m_SetIcon.DOFade(0, 1);
        m_SetIcon.rectTransform.DOAnchorPosY(-150, 1);

        m_MyKey += index;
    }

    public void Btn_Finish()
    {
        // Closing the lid is refused if it is already down or nothing has been entered yet; the
        // top text is shown instead.
        if (m_Finish >= 1 || string.IsNullOrEmpty(m_MyKey))
        {
            UIRoot.Instance.ShowTop("10091");
            return;
        }
        m_LidUp.enabled = false;
        m_LidDown.enabled = true;
        RectTransform trans = m_LidDown.rectTransform;
        trans.anchoredPosition = new Vector2(-66, -150);
        trans.DOAnchorPosY(-189, 0.5f);
        m_Finish = 1;
    }
}
