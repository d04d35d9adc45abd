/*
 * Runs the in-game inventory bar and its top-right settings menu. Picked-up items become BagItem
 * rows under m_VerticalTrans; tapping rows drives a selection state machine in SelectItem. That
 * state machine can open an item popup through MissionManager or a close-up panel (m_CSBg and
 * m_CSIcon), or combine two items using the m_CombiInfos recipes. From the close-up,
 * Btn_BigIconClick splits an item using m_SplitInfos. Removed rows and flying pickup images go
 * back to stacks and are reused instead of destroyed. m_SelectedItem is shared state: CloseBig and
 * RemoveItem both clear it, so any path that closes the close-up or removes the selected row also
 * ends the selection.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One recipe row. The two part names are matched against item names, m_CombiName lists the items
/// created, and m_Step becomes the current mission's m_StepNow. m_Destroy1 and m_Destroy2 decide
/// whether the item matching each part is removed. Split rows are matched on m_Part1Name only.
/// </summary>
[Serializable]
public class CSInfo
{
    /// <summary>
    /// 物品1
    /// </summary>
    public string m_Part1Name;
    /// <summary>
    /// 物品2
    /// </summary>
    public string m_Part2Name;
    /// <summary>
    /// 获得物品
    /// </summary>
    public string[] m_CombiName;
    /// <summary>
    /// 跳转至步骤
    /// </summary>
    public int m_Step;
    /// <summary>
    /// 物品1是否销毁
    /// </summary>
    public bool m_Destroy1 = true;
    /// <summary>
    /// 物品2是否销毁
    /// </summary>
    public bool m_Destroy2 = true;
}

public class Window_Bag : WindowBase
{
    /// <summary>
    /// 组装信息集合
    /// </summary>
    public CSInfo[] m_CombiInfos;
    /// <summary>
    /// 拆分信息集合
    /// </summary>
    public CSInfo[] m_SplitInfos;

    //选中物品特写信息
    /// <summary>
    /// 底图
    /// </summary>
    public Image m_CSBg;
    /// <summary>
    /// 图片
    /// </summary>
    public Image m_CSIcon;

    /// <summary>
    /// 右上角的设置按钮
    /// </summary>
    public Image[] m_Settings;
    /// <summary>
    /// 关闭设置二级菜单触发区
    /// </summary>
    public Image m_CloseSettingTrigger;
    /// <summary>
    /// 提示次数
    /// </summary>
    public Text m_TipCount;
    /// <summary>
    /// 跳过的次数
    /// </summary>
    public Text m_SkipText;

    /// <summary>
    /// Index 0 is shown on the sound button while sound is on and index 1 while it is off, both in
    /// Open and in Btn_Sound.
    /// </summary>
    public Sprite[] m_SoundSprites;

    /// <summary>
    /// 存放物品的UI
    /// </summary>
    public RectTransform m_VerticalTrans;
    /// <summary>
    /// 跳过
    /// </summary>
    public GameObject m_SkipGo;
    /// <summary>
    /// 跳过背景
    /// </summary>
    public GameObject m_SkipBg;

    /// <summary>
    /// 物品预制体
    /// </summary>
    public GameObject m_BagItemPrefab;
    /// <summary>
    /// 飞行物预制体
    /// </summary>
    public GameObject m_FloatingPrefab;

    /// <summary>
    /// 激活一级菜单的Tweener对象
    /// </summary>
    private Sequence m_SettingTweener;

    /// <summary>
    /// 跳过消耗的提示数量
    /// </summary>
    private int m_SkipConsume;
    /// <summary>
    /// 跳过的ID
    /// </summary>
    private string m_SkipID;
    /// <summary>
    /// 跳过的回调
    /// </summary>
    private Action m_SkipCallBack;

    /// <summary>
    /// 获得的物品集合
    /// </summary>
    private List<BagItem> m_ItemList = new List<BagItem>();
    /// <summary>
    /// object pool管理
    /// </summary>
    private Stack<BagItem> m_ItemPool = new Stack<BagItem>();
    /// <summary>
    /// 飞行物池
    /// </summary>
    private Stack<Image> m_FloatingPool = new Stack<Image>();

    /// <summary>
    /// The bag never reads or changes m_AdIndex.
    /// </summary>
    private int m_AdIndex = -1;

    /// <summary>
    /// 选中物品
    /// </summary>
    public BagItem m_SelectedItem { get; private set; }

    /// <summary>
    /// Builds the settings menu sequence once. All three buttons fade in over 0.15 s while sliding
    /// to Y -300, -200 and -100 over 0.05, 0.1 and 0.15 s. SetAutoKill(false) keeps the sequence
    /// alive so the buttons can later play, reverse or rewind it. Pause stops it from running as
    /// soon as it is built.
    /// </summary>
    public override void Init(WindowName Name)
    {
        base.Init(Name);

        //初始化一级菜单的各种动画组合
        m_SettingTweener = DOTween.Sequence().
            Append(m_Settings[0].DOFade(1, 0.15f)).
            Insert(0, m_Settings[1].DOFade(1, 0.15f)).
            Insert(0, m_Settings[2].DOFade(1, 0.15f)).
            Insert(0, m_Settings[0].rectTransform.DOAnchorPosY(-300, 0.05f)).
            Insert(0, m_Settings[1].rectTransform.DOAnchorPosY(-200, 0.1f)).
            Insert(0, m_Settings[2].rectTransform.DOAnchorPosY(-100, 0.15f)).
            SetAutoKill(false).Pause();

        // The tip label is filled here and changes only when RefreshTipCount runs again.
        RefreshTipCount();
    }

    public override void Open()
    {
        base.Open();

        // The sound icon is re-synced with the stored setting on every open, because the setting
        // can also be changed from Window_Setting.
        if (GameDataManager.IsOpenSound)
        {
            m_Settings[1].sprite = m_SoundSprites[0];
        }
        else
        {
            m_Settings[1].sprite = m_SoundSprites[1];
        }

        ShowBanner();
    }
    public void ShowBanner()
    {
        // The banner shown here is hidden again in Close; Window_Pause calls ShowBanner when it
        // closes over an active bag.
        AdManager.Instance.ShowBannerAd(false);
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideBannerAd();
    }
    /// <summary>
    /// 显示跳过按钮
    /// </summary>
    /// <param name="SkipConsume"></param>
    /// <param name="SkipID"></param>
    /// <param name="SkipCallBack"></param>
    public void ShowSkip(int SkipConsume, string SkipID, Action SkipCallBack)
    {
        m_SkipGo.SetActive(true);
        m_SkipBg.SetActive(true);
        m_SkipID = SkipID;

        m_SkipCallBack = SkipCallBack;

        // A stored value of 1 under the SkipID key makes the skip free: the cost becomes 0, the
        // label is hidden and so is the background. Otherwise the label shows the cost, for
        // example "X3" for SkipConsume 3.
        if (PlayerPrefs.GetInt(SkipID, 0) == 1)
        {
            m_SkipConsume = 0;
            m_SkipText.enabled = false;
            m_SkipBg.SetActive(false);
        }
        else
        {
            m_SkipConsume = SkipConsume;
            m_SkipText.text = "X" + m_SkipConsume;
            m_SkipText.enabled = true;
        }
    }
    /// <summary>
    /// 隐藏跳过按钮
    /// </summary>
    public void HideSkip()
    {
        // Undoes what ShowSkip set up: both objects are hidden, and the cost and callback are
        // reset.
        m_SkipBg.SetActive(false);
        m_SkipGo.SetActive(false);
        m_SkipConsume = 0;
        m_SkipCallBack = null;
    }
    /// <summary>
    /// 刷新提示数量显示
    /// </summary>
    public void RefreshTipCount()
    {
        m_TipCount.text = GameDataManager.TipCount.ToString();
    }
    /// <summary>
    /// 当前选中的物品
    /// </summary>
    /// <param name="Item"></param>
    public void SelectItem(BagItem Item)
    {
        // If nothing is selected, only BagPop, Tip and Split items open something: a popup or the
        // close-up. Every other type simply becomes selected. If something is selected, tapping
        // the same item again deselects it. Tapping a different item acts on its own type, and a
        // Combi item first tries to combine with the selected item.
        ItemInfo info = Item.m_Info;

        if (m_SelectedItem == null)
        {
            if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
            else if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Split)
            {
                OpenBig(info);
            }
        }
        else
        {
            // The previous selection is visually unselected before any branch runs, even when
            // another item will be selected below.
            m_SelectedItem.UnSelect();
            if (m_SelectedItem == Item)
            {
                // Tapping the selected item a second time closes whatever it opened and returns
                // without reselecting it, so the tap acts as a toggle.
                if (m_CSIcon.enabled)
                {
                    CloseBig();
                }
                else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    MissionManager.Instance.ClosePop();
                }

                m_SelectedItem = null;
                return;
            }

            if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(info);
            }
            else if (info.m_ItemType == ItemType.Combi)
            {
                CSInfo combi;

                // On a recipe match, CombiOrSplit may send the tapped item back to the pool.
                // CloseBig then clears the selection, and the early return keeps the tapped item
                // from being selected at the end.
                if (GetCombiInfo(info, out combi))
                {
                    CombiOrSplit(combi, Item);
                    CloseBig();
                    return;
                }
                // With no matching recipe, the close-up is closed and the tapped Combi item
                // becomes the new selection below.
                if (m_CSIcon.enabled)
                {
                    CloseBig();
                }
            }
            else if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Split)
            {
                OpenBig(info);
            }
            else if (m_CSIcon.enabled)
            {
                // Any other item type only closes an open close-up before being selected.
                CloseBig();
            }
        }

        // Reached by every path that did not return early, so the tapped item always ends up as
        // the selection here.
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }

    /// <summary>
    /// 获得物品
    /// </summary>
    /// <param name="Info"></param>
    /// <param name="Floating"></param>
    /// <returns></returns>
    public BagItem GetItem(ItemInfo Info, bool Floating = true)
    {
        // The row comes from AddBagItem, either pooled or new, and is filled from Info.
        BagItem item = AddBagItem();
        item.Refresh(Info);

        if (Floating)
        {
            // While the flying image travels, the row's icon and tap trigger stay disabled, so the
            // item can't be seen or tapped before it "arrives". FloatingImage re-enables both when
            // the tween completes.
            item.m_Icon.enabled = item.m_Trigger.enabled = false;

            CoroutineManager.Instance.DelayStart(() => { FloatingImage(item); });
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
        }

        return item;
    }
    /// <summary>
    /// 使用该道具
    /// </summary>
    /// <param name="Destroy"></param>
    public void UseItem(bool Destroy = true)
    {
        // Needs a current selection. RemoveItem also clears m_SelectedItem, so after a destroying
        // use nothing is selected.
        m_SelectedItem.UnSelect();

        if (Destroy)
        {
            RemoveItem(m_SelectedItem);
        }
    }
    /// <summary>
    /// 判断选中物品是否是某个
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool IsSelect(string ItemName)
    {
        // Returns false when nothing is selected; otherwise it compares the name exactly with
        // string.Equals.
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 判断包里是否存在该道具
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool ContainsItem(string ItemName)
    {
        // A linear search by name. Several rows may share a name, and the first match is enough.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info.m_ItemName.Equals(ItemName))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 删除一个道具
    /// </summary>
    /// <param name="ItemName"></param>
    public void DeleteItem(string ItemName)
    {
        // Removes only the first row with the given name, even if duplicates exist.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info.m_ItemName.Equals(ItemName))
            {
                RemoveItem(m_ItemList[i]);
                break;
            }
        }
    }
    /// <summary>
    /// 清除全部数据
    /// </summary>
    public void Clear()
    {
        // CloseBig runs first so the selection and close-up are cleared before the rows are
        // recycled. The list is emptied only after the loop, because emptying it inside the loop
        // would skip rows.
        CloseBig();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].Clear();
            m_ItemPool.Push(m_ItemList[i]);
        }
        m_ItemList.Clear();
    }
    /// <summary>
    /// 飞行物
    /// </summary>
    /// <param name="Item"></param>
    private void FloatingImage(BagItem Item)
    {
        Image image;
        RectTransform trans;

        // A pooled image only needs re-enabling. A new one is parented to this window with
        // worldPositionStays false so it keeps its prefab layout values.
        if (m_FloatingPool.Count > 0)
        {
            image = m_FloatingPool.Pop();
            trans = image.rectTransform;
            image.enabled = true;
        }
        else
        {
            image = Instantiate<GameObject>(m_FloatingPrefab).GetComponent<Image>();
            trans = image.GetComponent<RectTransform>();

            trans.SetParent(transform, false);
        }

        image.sprite = Item.m_Info.m_Sprite;
        // The flight starts at the pointer: the mouse screen position is converted to world space
        // through the main camera. It then moves over 0.5 s to the row icon's world position.
        trans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        trans.DOMove(Item.m_IconTrans.position, 0.5f).OnComplete(() =>
            {
                // On arrival, the row becomes visible and tappable, and the image is hidden and
                // pushed back for reuse.
                Item.m_Icon.enabled = Item.m_Trigger.enabled = true;
                image.enabled = false;
                m_FloatingPool.Push(image);
            });
    }
    /// <summary>
    /// 添加一个物品
    /// </summary>
    /// <returns></returns>
    private BagItem AddBagItem()
    {
        BagItem bagitem;

        // A reused row is moved to the last sibling position so it appears at the end of the
        // layout, like a new row would. Init(this) runs only for new instances.
        if (m_ItemPool.Count > 0)
        {
            bagitem = m_ItemPool.Pop();
            m_ItemList.Add(bagitem);
            bagitem.GetComponent<RectTransform>().SetAsLastSibling();

            return bagitem;
        }

        bagitem = Instantiate<GameObject>(m_BagItemPrefab).GetComponent<BagItem>();
        bagitem.GetComponent<RectTransform>().SetParent(m_VerticalTrans, false);
        bagitem.Init(this);
        m_ItemList.Add(bagitem);

        return bagitem;
    }
    /// <summary>
    /// 删除一个道具
    /// </summary>
    /// <param name="Item"></param>
    private void RemoveItem(BagItem Item)
    {
        // The selection is cleared even when Item is not in the list. The Remove check keeps an
        // item that was already removed from being pushed into the pool twice.
        if (Item == m_SelectedItem)
            m_SelectedItem = null;

        // For a split, CombiOrSplit may pass the same row twice. The second call finds it gone and
        // returns here.
        if (!m_ItemList.Remove(Item))
            return;

        Item.Clear();

        m_ItemPool.Push(Item);
    }
    /// <summary>
    /// 打开一个物品弹窗
    /// </summary>
    /// <param name="info"></param>
    private void OpenBagPop(ItemInfo info)
    {
        // CloseBig also clears the selection; SelectItem sets it again afterwards.
        if (m_CSBg.enabled)
        {
            CloseBig();
        }
        MissionManager.Instance.OpenBagPop(info.m_ItemName);
    }
    /// <summary>
    /// 关闭一个物品弹窗
    /// </summary>
    /// <param name="ItemName"></param>
    public void CloseBagPop(string ItemName)
    {
        // Only the matching item is deselected, so closing a popup for a different item leaves the
        // current selection in place.
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }
    /// <summary>
    /// 打开特写信息面板
    /// </summary>
    /// <param name="Info"></param>
    private void OpenBig(ItemInfo Info)
    {
        m_CSIcon.sprite = Info.m_Sprite;
        m_CSIcon.enabled = m_CSBg.enabled = true;
    }
    /// <summary>
    /// 关闭特写信息面板
    /// </summary>
    private void CloseBig()
    {
        // Closing the close-up always ends the selection as well.
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }

        m_CSIcon.sprite = null;
        m_CSIcon.enabled = m_CSBg.enabled = false;
    }
    /// <summary>
    /// 获取组装信息
    /// </summary>
    /// <param name="Now"></param>
    /// <param name="CSInfo"></param>
    /// <returns></returns>
    private bool GetCombiInfo(ItemInfo Now, out CSInfo CSInfo)
    {
        CSInfo = null;

        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            // Order doesn't matter. A recipe with parts A and B matches tapping B while A is
            // selected, and tapping A while B is selected. The first matching row in the array
            // wins.
            if (m_CombiInfos[i].m_Part1Name.Equals(Now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName) ||
                m_CombiInfos[i].m_Part2Name.Equals(Now.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
            {
                CSInfo = m_CombiInfos[i];

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 获取拆分信息
    /// </summary>
    /// <param name="CSInfo"></param>
    /// <returns></returns>
    private bool GetSplitInfo(out CSInfo CSInfo)
    {
        CSInfo = null;

        for (int i = 0; i < m_SplitInfos.Length; i++)
        {
            // Only m_Part1Name is compared, against the selected item; the first match wins.
            if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
            {
                CSInfo = m_SplitInfos[i];

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 拆分或组装
    /// </summary>
    /// <param name="CSInfo"></param>
    /// <param name="Item"></param>
    private void CombiOrSplit(CSInfo CSInfo, BagItem Item)
    {
        // The parts are mapped to rows by which one is selected. In a split, Item is the selected
        // row itself. With m_Destroy1 set, the first RemoveItem removes the row and the second
        // finds it gone. With only m_Destroy2 set, the second call removes it.
        if (CSInfo.m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            if (CSInfo.m_Destroy1)
            {
                RemoveItem(m_SelectedItem);
            }
            if (CSInfo.m_Destroy2)
            {
                RemoveItem(Item);
            }
        }
        else
        {
            if (CSInfo.m_Destroy1)
            {
                RemoveItem(Item);
            }
            if (CSInfo.m_Destroy2)
            {
                RemoveItem(m_SelectedItem);
            }
        }

        for (int i = 0; i < CSInfo.m_CombiName.Length; i++)
        {
            // Results are added without the flying animation, one row per name in m_CombiName.
            GetItem(GameDataManager.GetItemInfo(CSInfo.m_CombiName[i]), false);
        }

        // The mission step jumps to the recipe's step after the new items are in the bag.
        MissionManager.Instance.m_MissionNow.m_StepNow = CSInfo.m_Step;
    }
    //按钮事件
    /// <summary>
    /// 点击特写事件
    /// </summary>
    public void Btn_BigIconClick()
    {
        // Tip items show a close-up but can't be split. A Split item with no recipe also does
        // nothing.
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
            return;

        CSInfo split;

        if (!GetSplitInfo(out split))
            return;

        CombiOrSplit(split, m_SelectedItem);

        CloseBig();
    }
    /// <summary>
    /// 点击关闭特写
    /// </summary>
    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        CloseBig();
    }
    /// <summary>
    /// 点击设置一级菜单
    /// </summary>
    public void Btn_Setting()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // PlayForward opens the menu. The close trigger and the button raycasts are enabled
        // together so the open menu can be tapped and closed.
        m_SettingTweener.PlayForward();
        m_CloseSettingTrigger.enabled = true;

        for (int i = 0; i < m_Settings.Length; i++)
        {
            m_Settings[i].raycastTarget = true;
        }
    }
    /// <summary>
    /// 点击关闭设置一级菜单
    /// </summary>
    public void Btn_CloseSetting()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // PlayBackwards animates the menu shut; raycasts are turned off so the hidden buttons stop
        // catching taps.
        m_SettingTweener.PlayBackwards();
        m_CloseSettingTrigger.enabled = false;

        for (int i = 0; i < m_Settings.Length; i++)
        {
            m_Settings[i].raycastTarget = false;
        }
    }
    /// <summary>
    /// 设置二级菜单的其他游戏按钮
    /// </summary>
    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }
    /// <summary>
    /// 设置二级菜单的评价按钮
    /// </summary>
    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Application.OpenURL(AppConst.LikeUrl);
        // Rewind snaps the menu straight back to its start state without animating. It is used
        // here and in Btn_Home, where the menu should vanish at once.
        m_SettingTweener.Rewind();

        m_CloseSettingTrigger.enabled = false;

        for (int i = 0; i < m_Settings.Length; i++)
        {
            m_Settings[i].raycastTarget = false;
        }
    }
    /// <summary>
    /// 设置二级菜单的声音按钮
    /// </summary>
    public void Btn_Sound()
    {
        // The click sound is played only when turning sound on, after StartSound.
        if (GameDataManager.IsOpenSound)
        {
            GameDataManager.IsOpenSound = false;
            m_Settings[1].sprite = m_SoundSprites[1];
            SoundManager.Instance.StopSound();
        }
        else
        {
            GameDataManager.IsOpenSound = true;
            m_Settings[1].sprite = m_SoundSprites[0];
            SoundManager.Instance.StartSound();
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }
    }
    /// <summary>
    /// 设置二级菜单的主页按钮
    /// </summary>
    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        m_SettingTweener.Rewind();

        m_CloseSettingTrigger.enabled = false;

        for (int i = 0; i < m_Settings.Length; i++)
        {
            m_Settings[i].raycastTarget = false;
        }

        // Going home first asks for confirmation through Window_CW.BackToHome; the Yes callback
        // does the actual return.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).BackToHome();
    }
    /// <summary>
    /// 点击购买按钮
    /// </summary>
    public void Btn_BuyTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }
    /// <summary>
    /// 点击提示按钮
    /// </summary>
    public void Btn_Tip()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
    }
    /// <summary>
    /// 点击跳过按钮
    /// </summary>
    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        // The skip callback runs only if UseTip succeeds for m_SkipConsume. A free skip (cost 0)
        // goes through the same call.
        if (GameDataManager.UseTip(m_SkipConsume, true))
        {
            m_SkipCallBack();
        }
    }
    public void Btn_AdClick()
    {

        // Only the click sound is played.
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
    }
}
