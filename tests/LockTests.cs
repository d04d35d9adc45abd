using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockTests : GameTest
{
    static T Lock<T>(int Triggers, params Type[] Parts) where T : LockBase
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        go.SetActive(false);
        T l = go.AddComponent<T>();
        l.m_Triggers = Images(l, Triggers, Parts);
        l.m_Visiable = Images(l, 1);
        l.m_Visiable[0].InVisiable();
        return l;
    }

    static bool Opened(LockBase Lock)
    {
        return Lock.m_Visiable[0].raycastTarget;
    }

    static Image[] Images(Component Parent, int Count, params Type[] Parts)
    {
        Image[] images = new Image[Count];
        for (int i = 0; i < Count; i++)
        {
            GameObject go = new GameObject("Image" + i, Parts);
            go.transform.SetParent(Parent.transform, false);
            images[i] = go.AddComponent<Image>();
        }
        return images;
    }

    static void Open(LockBase Lock)
    {
        Lock.Btn_Open();
        StandIn.Step();
    }

    static void Tap(LockBase Lock, params int[] Index)
    {
        foreach (int i in Index)
            Click(Lock.m_Triggers[i]);
    }

    static Sprite[] Sprites(int Count)
    {
        Sprite[] sprites = new Sprite[Count];
        for (int i = 0; i < Count; i++)
            sprites[i] = new Sprite { name = "s" + i };
        return sprites;
    }

    [Fact]
    public void ClickLockFlashesOnAWrongCodeThenOpensWithEveryLockOpenEffect()
    {
        Resources.Load<GameObject>("Mission5").GetComponent<MissionBase>().m_StepMax = 8;
        GameManager.Instance.StartMission(MissionName.Mission5);
        StandIn.Run(0.1f);
        Mission5 mission = (Mission5)MissionManager.Instance.m_MissionNow;
        Bag.GetItem(GameDataManager.GetItemInfo("M5Key"), false);
        LockClickBase l = Lock<LockClickBase>(3);
        l.m_Key = "21";
        l.m_DeleteItemNames = new[] { "M5Key" };
        l.m_GetItemNames = new[] { "M5Iron1" };
        l.m_OperationName = "Btn_Next";
        l.m_Step = 3;
        l.m_CompleteClose = true;
        l.m_OpenSound = SoundName.effect_doorOpen;
        l.m_InVisiable = Images(l, 1);
        l.m_RayCast = Images(l, 1);
        l.m_InRayCast = Images(l, 1);
        l.m_RayCast[0].raycastTarget = false;
        Open(l);

        Tap(l, 1, 1);
        StandIn.Run(0.05f);
        Assert.False(l.m_Triggers[2].raycastTarget);
        Assert.NotEqual(Color.white, l.m_Triggers[2].color);
        StandIn.Run(0.5f);
        Assert.True(l.m_Triggers[2].raycastTarget);
        Assert.Equal(Color.white, l.m_Triggers[2].color);
        Assert.False(Opened(l));

        Tap(l, 2, 1);
        Assert.True(Opened(l));
        Assert.False(Bag.ConatinsItem("M5Key"));
        Assert.True(Bag.ConatinsItem("M5Iron1"));
        Assert.False(l.m_Triggers[0].raycastTarget);
        Assert.Equal(1, l.m_Visiable[0].color.a);
        Assert.True(l.m_Visiable[0].raycastTarget);
        Assert.Equal(0, l.m_InVisiable[0].color.a);
        Assert.False(l.m_InVisiable[0].raycastTarget);
        Assert.True(l.m_RayCast[0].raycastTarget);
        Assert.False(l.m_InRayCast[0].raycastTarget);
        Assert.False(mission.m_Cats[1].activeSelf);
        Assert.True(mission.m_StepComplete[2]);
        Assert.False(l.gameObject.activeSelf);
        Assert.Equal(SoundName.effect_doorOpen, GameManager.Instance.GetComponents<AudioSource>()[0].clip.name);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void JigsawKeepsAPieceOutsideTheToleranceSnapsInsideAndOpensWhenAllArePlaced()
    {
        LockJigsawBase l = Lock<LockJigsawBase>(2, typeof(LockJigsawDragItem));
        l.m_Tolerance = 20;
        LockJigsawDragItem a = l.m_Triggers[0].GetComponent<LockJigsawDragItem>();
        LockJigsawDragItem b = l.m_Triggers[1].GetComponent<LockJigsawDragItem>();
        a.m_TargetPos = new Vector2(100, 0);
        b.m_TargetPos = new Vector2(0, 100);
        Open(l);

        Drag(a, new Vector2(160, 0));
        Drag(b, new Vector2(0, 100));
        StandIn.Run(0.3f);
        Assert.Equal(new Vector2(100, 0), a.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(0, 50), b.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(l.m_Triggers[1].raycastTarget);
        Assert.False(Opened(l));

        Drag(b, new Vector2(0, 1000));
        Assert.Equal(new Vector2(0, 265), b.GetComponent<RectTransform>().anchoredPosition);
        Drag(b, new Vector2(0, -310));
        Assert.False(Opened(l));
        StandIn.Run(0.3f);
        Assert.Equal(new Vector2(0, 100), b.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(Opened(l));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void KlotskiBlocksOccupiedCellsSnapsBackShortDragsAndOpensOnTheTargetCell()
    {
        LockKlotskiBase l = Lock<LockKlotskiBase>(2, typeof(LockKlotskiDragItem));
        l.m_SizeX = l.m_SizeY = 3;
        l.m_GridSize = 100;
        LockKlotskiDragItem t = l.m_Triggers[0].GetComponent<LockKlotskiDragItem>();
        LockKlotskiDragItem b = l.m_Triggers[1].GetComponent<LockKlotskiDragItem>();
        t.m_PosY = 1;
        t.m_SizeX = 2;
        t.m_SizeY = 1;
        b.m_PosX = 2;
        b.m_PosY = 1;
        b.m_SizeX = b.m_SizeY = b.m_MoveType = 1;
        l.m_TargetItem = t;
        l.m_TargetX = 1;
        l.m_TargetY = 1;
        Open(l);

        Drag(t, new Vector2(100, 0));
        Assert.Equal(0, t.m_PosX);
        Assert.Equal(Vector2.zero, t.GetComponent<RectTransform>().anchoredPosition);
        Drag(b, new Vector2(0, -8));
        Assert.Equal(1, b.m_PosY);
        Assert.Equal(Vector2.zero, b.GetComponent<RectTransform>().anchoredPosition);
        Drag(b, new Vector2(0, 300));
        Assert.Equal(0, b.m_PosY);
        Assert.Equal(new Vector2(0, 100), b.GetComponent<RectTransform>().anchoredPosition);
        Assert.False(Opened(l));

        Drag(t, new Vector2(60, 0));
        Assert.Equal(1, t.m_PosX);
        Assert.Equal(new Vector2(100, 0), t.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(Opened(l));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RotateAndSliderLocksWrapAroundTheirMaxKeyAndOpenOnTheKey()
    {
        LockRotateBase r = Lock<LockRotateBase>(2);
        r.m_MaxKey = 4;
        r.m_Key = new[] { 0, 3 };
        LockSliderText s = Lock<LockSliderText>(2);
        s.m_Key = new[] { 0, 1 };
        s.m_ItemSpace = 50;
        s.m_ContentTrans = new[] { s.m_Triggers[0].rectTransform, s.m_Triggers[1].rectTransform };
        Open(r);
        Open(s);

        Tap(r, 0, 0, 0, 0, 1, 1);
        Assert.Equal(new[] { 0, 2 }, r.m_MyKey);
        Assert.False(Opened(r));
        Tap(r, 1);
        Assert.True(Opened(r));

        Tap(s, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        StandIn.Run(0.2f);
        Assert.Equal(450, s.m_ContentTrans[0].anchoredPosition.y);
        Tap(s, 0, 1);
        Assert.False(Opened(s));
        StandIn.Run(0.2f);
        Assert.Equal(0, s.m_ContentTrans[0].anchoredPosition.y);
        Assert.Equal(50, s.m_ContentTrans[1].anchoredPosition.y);
        Assert.True(Opened(s));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SpriteLockCyclesSpritesAndSwapLockSwapsOnlyNeighboursAndOpensOnAnyKey()
    {
        LockSpriteBase c = Lock<LockSpriteBase>(2);
        c.m_Sprites = Sprites(3);
        c.m_Key = new[] { 2, 1 };
        LockSwapSprite w = Lock<LockSwapSprite>(4);
        w.m_Sprites = Sprites(4);
        w.m_Key = new[] { "3210", "0123" };
        w.m_MyKey = new[] { 1, 0, 3, 2 };
        Open(c);
        Open(w);

        Assert.Equal(c.m_Sprites[0], c.m_Triggers[1].sprite);
        Tap(c, 1, 1, 1, 1);
        Assert.Equal(c.m_Sprites[1], c.m_Triggers[1].sprite);
        Tap(c, 0);
        Assert.False(Opened(c));
        Tap(c, 0);
        Assert.Equal(c.m_Sprites[2], c.m_Triggers[0].sprite);
        Assert.True(Opened(c));

        Tap(w, 0);
        Assert.Equal(Color.grey, w.m_Triggers[0].color);
        Tap(w, 1);
        Assert.Equal(w.m_Sprites[0], w.m_Triggers[0].sprite);
        Assert.Equal(w.m_Sprites[1], w.m_Triggers[1].sprite);
        Assert.Equal(Color.white, w.m_Triggers[0].color);
        Tap(w, 1, 3);
        Assert.Equal(Color.white, w.m_Triggers[1].color);
        Assert.Equal(Color.grey, w.m_Triggers[3].color);
        Assert.Equal(w.m_Sprites[0], w.m_Triggers[0].sprite);
        Assert.False(Opened(w));
        Tap(w, 2);
        Assert.Equal(w.m_Sprites[2], w.m_Triggers[2].sprite);
        Assert.True(Opened(w));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BookShelfResetsOnABrokenChainThenOpensOnTheKey()
    {
        Pop7BookShelf l = Lock<Pop7BookShelf>(11);
        l.m_Key = "0610";
        Open(l);

        Tap(l, 0, 6, 1);
        Assert.False(l.m_Triggers[0].raycastTarget);
        StandIn.Run(0.6f);
        Assert.True(l.m_Triggers[0].raycastTarget);
        Assert.Equal(-155, l.m_Triggers[6].rectTransform.anchoredPosition.y);
        Tap(l, 0, 6, 10);
        StandIn.Run(0.6f);
        Assert.Equal(-110, l.m_Triggers[10].rectTransform.anchoredPosition.y);
        Assert.True(Opened(l));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SkipPaysTheConsumedTipsOpensTheLockAndHidesItself()
    {
        GameDataManager.TipCount = 5;
        LockClickBase l = Lock<LockClickBase>(1);
        l.m_Key = "0";
        ComponentSkip skip = l.gameObject.AddComponent<ComponentSkip>();
        skip.m_Consume = 2;
        skip.m_SkipID = "SkipLock";
        Open(l);
        Assert.True(Bag.m_SkipGo.activeSelf);
        Assert.Equal("X2", Bag.m_SkipText.text);

        Bag.Btn_Skip();
        StandIn.Step();
        Assert.Equal(3, GameDataManager.TipCount);
        Assert.True(Opened(l));
        Assert.Equal(1, PlayerPrefs.GetInt("SkipLock"));
        Assert.False(Bag.m_SkipGo.activeSelf);
        Assert.False(skip.enabled);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void OperationClickHandlesTheRightItemShowsTheTopTextForTheTippedWrongOneAndNothingForNone()
    {
        OperationClick op = new GameObject("Op", typeof(Image), typeof(OperationClick)).GetComponent<OperationClick>();
        op.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        op.m_SelectItemName = "M5Key";
        op.m_SelectItemTipName = "M5Iron1";
        op.m_CantDoTopText = "10002";
        op.m_DeleteItemNames = new[] { "M5Key" };
        op.m_GetItemNames = new[] { "M8Fish" };
        op.m_showHideImage = Images(op, 1)[0];
        op.m_showHideImage.InVisiable();
        BagItem key = Bag.GetItem(GameDataManager.GetItemInfo("M5Key"), false);
        BagItem iron = Bag.GetItem(GameDataManager.GetItemInfo("M5Iron1"), false);

        Click(op);
        Assert.Empty(UIRoot.Instance.m_TopText.text);
        Assert.Equal(1, op.m_showHideImage.color.a);
        StandIn.Run(4.1f);
        Assert.Equal(0, op.m_showHideImage.color.a);

        Click(iron);
        Click(op);
        Assert.Equal(LanguageManager.Instance.GetText("10002"), UIRoot.Instance.m_TopText.text);
        Assert.True(Bag.ConatinsItem("M5Key"));

        Click(iron);
        Click(key);
        Click(op);
        Assert.False(Bag.ConatinsItem("M5Key"));
        Assert.True(Bag.ConatinsItem("M8Fish"));
        Assert.Empty(StandIn.Exceptions);
    }
}
