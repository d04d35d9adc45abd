/*
 * Builds lock components by hand inside a booted game and checks how each kind answers taps and
 * drags: the click code lock with its open effects, the jigsaw, klotski, rotate, slider and swap
 * locks, plus the robocon popup and an item-gated click operation. Lock creates an inactive object
 * under the current mission and fills in the triggers and one visible image that starts hidden.
 * Opened reads that image's raycastTarget, so a lock counts as open once its visible image takes
 * clicks. Open presses the lock's own open button and steps a frame, and Tap and the base class's
 * Drag then feed it input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockTests : GameTest
{
    static T Lock<T>(int Triggers, params Type[] Parts) where T : LockBase
    {
        // The lock is added while its object is inactive, and Unity runs Awake and OnEnable only
        // on activation, so the fields the caller sets are in place by then.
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
            // The extra component types go onto the object at creation, before the Image, so a
            // drag item and its Image share one object.
            GameObject go = new GameObject("Image" + i, Parts);
            go.transform.SetParent(Parent.transform, false);
            images[i] = go.AddComponent<Image>();
        }
        return images;
    }

    static void Open(LockBase Lock)
    {
        // Steps one frame after the button so whatever the lock starts on opening has run before
        // any input.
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
        // Runs in mission 5, whose m_Cats and m_StepComplete the opened lock is checked against.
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
        // Starts off so the later assertion shows that opening switched it on.
        l.m_RayCast[0].raycastTarget = false;
        Open(l);

        // Triggers 1 and 1 spell "11", as long as the key "21" but wrong. The last trigger is
        // briefly unclickable and tinted, and after 0.5 s it is clickable and white again, with
        // the lock still shut.
        Tap(l, 1, 1);
        StandIn.Run(0.05f);
        Assert.False(l.m_Triggers[2].raycastTarget);
        Assert.NotEqual(Color.white, l.m_Triggers[2].color);
        StandIn.Run(0.5f);
        Assert.True(l.m_Triggers[2].raycastTarget);
        Assert.Equal(Color.white, l.m_Triggers[2].color);
        Assert.False(Opened(l));

        // Triggers 2 then 1 spell the key and the lock opens at once. It swaps M5Key for M5Iron1,
        // applies every visibility and raycast list, marks step 3 at index 2 of m_StepComplete,
        // closes itself and plays the door sound on the first audio source.
        Tap(l, 2, 1);
        Assert.True(Opened(l));
        Assert.False(Bag.ContainsItem("M5Key"));
        Assert.True(Bag.ContainsItem("M5Iron1"));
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
        // The numbers fit a move of half each pointer delta. a goes to 80, 20 short of 100, and
        // snaps there; b goes to 50, 50 short, and stays, still draggable.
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

        // A further 1000 would reach 550, but b stops at 265. Pulling back 310 gives 265 - 155 =
        // 110, within 20 of 100, and after the 0.3 s snap all pieces are placed and the lock
        // opens.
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
        // A 3 by 3 grid of 100 px cells: t is 2 wide at column 0, row 1, and b is one cell at
        // column 2, row 1, with m_MoveType 1. The goal is t at column 1, row 1.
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
        // 拖到尽头时浮点差一点点，也只走空出来的一格
        b.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30.1f);
        l.m_TargetItem = t;
        l.m_TargetX = 1;
        l.m_TargetY = 1;
        Open(l);

        // b holds column 2, so t can't move right and stays put.
        Drag(t, new Vector2(100, 0));
        Assert.Equal(0, t.m_PosX);
        Assert.Equal(Vector2.zero, t.GetComponent<RectTransform>().anchoredPosition);
        // A drag of -8 is too short, and b snaps back to its cell and position. +300 moves it only
        // into the one free cell, row 0, so y rises by exactly one cell, from 30.1 to 130.1.
        Drag(b, new Vector2(0, -8));
        Assert.Equal(1, b.m_PosY);
        Assert.Equal(new Vector2(0, 30.1f), b.GetComponent<RectTransform>().anchoredPosition);
        Drag(b, new Vector2(0, 300));
        Assert.Equal(0, b.m_PosY);
        Assert.Equal(new Vector2(0, 130.1f), b.GetComponent<RectTransform>().anchoredPosition);
        Assert.False(Opened(l));

        // With column 2 free, a drag of 60 moves t one cell to column 1, x 100, its target, and
        // the lock opens.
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
        // Rotate values wrap at m_MaxKey 4: four taps on trigger 0 go 1, 2, 3, 0, two taps on
        // trigger 1 reach 2, and one more makes 3, matching {0, 3}.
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

        // Nine taps move the first slider column to 9 × 50 = 450, and a tenth wraps it back to 0
        // although no m_MaxKey is set here. The lock opens only after the 0.2 s slide, not on the
        // tap.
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
    public void SwapLockSwapsOnlyNeighboursAndOpensOnAnyKey()
    {
        LockSwapSprite w = Lock<LockSwapSprite>(4);
        w.m_Sprites = Sprites(4);
        w.m_Key = new[] { "3210", "0123" };
        w.m_MyKey = new[] { 1, 0, 3, 2 };
        Open(w);

        // A first tap marks trigger 0 grey; tapping its neighbour swaps their sprites, giving
        // order 0, 1, 3, 2, and clears the mark.
        Tap(w, 0);
        Assert.Equal(Color.grey, w.m_Triggers[0].color);
        Tap(w, 1);
        Assert.Equal(w.m_Sprites[0], w.m_Triggers[0].sprite);
        Assert.Equal(w.m_Sprites[1], w.m_Triggers[1].sprite);
        Assert.Equal(Color.white, w.m_Triggers[0].color);
        // 1 and 3 aren't neighbours, so nothing swaps and the mark moves from 1 to 3. Tapping 2
        // then swaps 3 and 2, giving 0123, the second key.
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
    public void RoboconTurnipFreesItsHoleAndAHoleWithoutTheIronShowsNone()
    {
        GameDataManager.Mission = 5;
        // Starts saved mission 5, waits 10 s and opens the robocon popup from the scene.
        Play("click Btn_Start", "wait 10", "click Robocon");
        Pop5Robocon robocon = Top<Pop5Robocon>();
        Assert.False(robocon.m_HoleTriggers[1].raycastTarget);
        // Pulling turnip 1 takes a second: it ends near y 90 and stops taking clicks, and hole 1
        // opens for clicks. Hole 0 stops taking clicks while turnip 0 still takes them.
        Play("call Pop5Robocon.Btn_TurnipClick 1", "wait 1");
        Assert.False(robocon.m_Turnips[1].raycastTarget || robocon.m_HoleTriggers[0].raycastTarget);
        Assert.True(robocon.m_HoleTriggers[1].raycastTarget && robocon.m_Turnips[0].raycastTarget);
        Assert.Equal(90, robocon.m_Turnips[1].rectTransform.anchoredPosition.y, 1);
        // Hole 1 holds no iron: the hole shows, but clicking m_Iron gives no item and leaves the
        // iron image disabled.
        Play("call Pop5Robocon.Btn_HoleClick 1", "click m_Iron");
        Assert.True(robocon.m_Hole.gameObject.activeSelf);
        Assert.False(robocon.m_Iron.enabled || Bag.ContainsItem("M5Iron1"));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void OperationClickHandlesTheRightItemShowsTheTopTextForTheTippedWrongOneAndNothingForNone()
    {
        // The operation needs M5Key, while M5Iron1 is the wrong item that gets a hint through text
        // id 10002; success swaps M5Key for M8Fish.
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

        // With nothing selected no top text shows; the hidden image appears and fades out again
        // within 4.1 s.
        Click(op);
        Assert.Empty(UIRoot.Instance.m_TopText.text);
        Assert.Equal(1, op.m_showHideImage.color.a);
        StandIn.Run(4.1f);
        Assert.Equal(0, op.m_showHideImage.color.a);

        // The hinted wrong item shows the text for 10002 and keeps the key.
        Click(iron);
        Click(op);
        Assert.Equal(LanguageManager.Instance.GetText("10002"), UIRoot.Instance.m_TopText.text);
        Assert.True(Bag.ContainsItem("M5Key"));

        // Clicking the iron again drops its selection so the key is picked alone, and the
        // operation then succeeds.
        Click(iron);
        Click(key);
        Click(op);
        Assert.False(Bag.ContainsItem("M5Key"));
        Assert.True(Bag.ContainsItem("M8Fish"));
        Assert.Empty(StandIn.Exceptions);
    }
}
