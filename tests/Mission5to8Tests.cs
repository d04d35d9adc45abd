using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Mission5to8Tests : GameTest
{
    static T Prefab<T>(string name) where T : Component
    {
        return Resources.Load<GameObject>(name).GetComponent<T>();
    }

    static T Child<T>(Component parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static T In<T>(Component parent) where T : Component
    {
        return parent.transform.Find(typeof(T).Name).GetComponent<T>();
    }

    // 关卡预制体里一个关着的弹窗，连上关卡，其余字段填空白
    static T Pop<T>(MissionBase mission) where T : Component
    {
        T pop = Child<T>(mission);
        pop.gameObject.SetActive(false);
        foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
            if (f.FieldType.IsInstanceOfType(mission))
                f.SetValue(pop, mission);
        StandIn.Fill(pop);
        return pop;
    }

    static T Now<T>() where T : MissionBase
    {
        return (T)MissionManager.Instance.m_MissionNow;
    }

    static void Give(params string[] names)
    {
        foreach (string name in names)
            Bag.GetItem(GameDataManager.GetItemInfo(name), false);
    }

    static void Select(string name)
    {
        for (int i = 0; i < Bag.m_VerticalTrans.childCount; i++)
        {
            BagItem item = Bag.m_VerticalTrans.GetChild(i).GetComponent<BagItem>();
            if (item.gameObject.activeSelf && item.m_Info.m_ItemName == name)
            {
                Click(item);
                return;
            }
        }
        Assert.Fail("not in the bag: " + name);
    }

    static Window_Result Result
    {
        get { return Window<Window_Result>(WindowName.Window_Result); }
    }

    static void AssertSuccess(int next)
    {
        Assert.True(Result.gameObject.activeSelf && Result.m_ResultGos[0].activeSelf && !Result.m_ResultGos[1].activeSelf);
        Assert.Equal(next, GameDataManager.Mission);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission5KeyIronsDoorLockAndNext()
    {
        Mission5 prefab = Prefab<Mission5>("Mission5");
        prefab.m_StepMax = 8;
        prefab.m_Irons[0].enabled = prefab.m_Irons[1].enabled = prefab.m_DoorLockTrigger[0].raycastTarget = false;
        Pop5DoorLock door = Pop<Pop5DoorLock>(prefab);
        door.m_Triggers = door.m_Triggers[..3];
        door.m_MaxKey = 4;
        door.m_LinkValue = new[] { 1, 1, 1 };
        door.m_Key = new[] { 1, 2, 1 };
        door.m_OperationName = "OpenDoor";
        door.m_Step = 7;
        GameManager.Instance.StartMission(MissionName.Mission5);
        StandIn.Run(10);
        Mission5 m = Now<Mission5>();
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        m.SetM5Key();
        StandIn.Run(12);
        Assert.Equal(0, m.m_DoorKey.color.a);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        Give("M5Iron1", "M5Iron2");
        m.SetM5Iron();
        Select("M5Iron1");
        m.SetM5Iron();
        Assert.True(m.m_Irons[0].enabled);
        Assert.False(m.m_DoorLockTrigger[0].raycastTarget || m.m_StepComplete[5]);
        Select("M5Iron2");
        m.SetM5Iron();
        Assert.True(m.m_DoorLockTrigger[0].raycastTarget && m.m_StepComplete[5] && !m.m_SetIronTrigger.raycastTarget);

        door = In<Pop5DoorLock>(m);
        door.Btn_Open();
        StandIn.Run(0.5f);
        Click(door.m_Triggers[0]);
        Assert.False(m.m_StepComplete[6]);
        Click(door.m_Triggers[1]);
        StandIn.Run(0.5f);
        Assert.True(m.m_StepComplete[6] && !door.m_Triggers[2].raycastTarget && !door.gameObject.activeSelf);
        Assert.Equal(-180, door.m_Triggers[1].transform.localEulerAngles.z, 1);
        StandIn.Run(10);

        m.Btn_Next();
        StandIn.Run(6);
        AssertSuccess(6);
    }

    [Fact]
    public void Mission6TvControlColoursKitchenFountainCan()
    {
        Mission6 prefab = Prefab<Mission6>("Mission6");
        prefab.m_StepMax = 16;
        BagPop6Control control = StandIn.Prefab("M6Control", typeof(BagPop6Control)).GetComponent<BagPop6Control>();
        StandIn.Fill(control);
        control.m_Triggers = control.m_Triggers[..4];
        control.m_Key = 18;
        LockSpriteBase colours = Pop<LockSpriteBase>(prefab);
        colours.m_Triggers = colours.m_Triggers[..2];
        colours.m_Sprites = colours.m_Sprites[..3];
        colours.m_Key = new[] { 1, 2 };
        Pop<Pop6Kitchen>(prefab).m_Hamburger.enabled = false;
        Pop6Fountain fountain = Pop<Pop6Fountain>(prefab);
        fountain.m_Water.fillAmount = 0;
        fountain.m_Glass[0].color = fountain.m_Glass[1].color = Color.clear;
        fountain.m_GetTrigger.raycastTarget = false;
        GameManager.Instance.StartMission(MissionName.Mission6);
        StandIn.Run(10);
        Mission6 m = Now<Mission6>();
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        m.OpenTV1();
        Assert.True(m.m_StepComplete[10]);
        Give("M6Control", "M6Pork", "M6Vagetables", "M6Tomato", "M6Bread");
        Select("M6Control");
        StandIn.Run(0.1f);
        Transform pops = UIRoot.Instance.m_PopPanel;
        control = pops.GetChild(pops.childCount - 1).GetComponent<BagPop6Control>();
        foreach (int i in new[] { 1, 1, 2, 3 })
            Click(control.m_Triggers[i]);
        Assert.False(control.m_Triggers[0].raycastTarget || m.m_Screens[1].enabled);
        StandIn.Run(0.5f);
        Assert.True(control.m_Triggers[0].raycastTarget);
        foreach (int i in new[] { 1, 2, 3, 3 })
            Click(control.m_Triggers[i]);
        Assert.True(m.m_Screens[1].enabled && !m.m_Screens[0].enabled && m.m_StepComplete[14] && !control.gameObject.activeSelf);

        colours = In<LockSpriteBase>(m);
        colours.Btn_Open();
        StandIn.Step();
        Click(colours.m_Triggers[0]);
        Click(colours.m_Triggers[1]);
        Click(colours.m_Triggers[1]);
        Assert.True(m.m_isColorFinish && Bag.ConatinsItem("M6Control"));
        colours.Btn_Close();

        Pop6Kitchen kitchen = In<Pop6Kitchen>(m);
        kitchen.Btn_Open();
        kitchen.Btn_SetSeasoning(1);
        kitchen.Btn_Finish();
        kitchen.Btn_SetFood();
        StandIn.Run(0.6f);
        Assert.False(kitchen.m_Hamburger.enabled || m.m_isCookedFoodFinish);
        void Cook(string food) { Select(food); kitchen.Btn_SetFood(); }
        Cook("M6Pork");
        kitchen.Btn_SetSeasoning(2);
        Cook("M6Vagetables");
        Cook("M6Tomato");
        kitchen.Btn_SetSeasoning(1);
        Cook("M6Bread");
        kitchen.Btn_Finish();
        kitchen.Btn_SetFood();
        Assert.True(kitchen.m_Hamburger.enabled && m.m_isCookedFoodFinish);
        Assert.False(Bag.ConatinsItem("M6Control") || Bag.ConatinsItem("M6Bread"));
        kitchen.Btn_Close();

        fountain = In<Pop6Fountain>(m);
        fountain.Btn_Open();
        foreach (char c in "00100110")
            fountain.Btn_SwitchClick(c - '0');
        StandIn.Run(0.5f);
        Assert.False(fountain.m_GetTrigger.raycastTarget || fountain.m_Water.fillAmount > 0);
        fountain.m_Glass[0].Visiable(); // 放上杯子
        foreach (char c in "100100110")
            fountain.Btn_SwitchClick(c - '0');
        StandIn.Run(0.5f);
        Assert.True(fountain.m_GetTrigger.raycastTarget && fountain.m_Water.fillAmount == 1 && !fountain.m_Trigger[0].raycastTarget);
        fountain.Btn_Close();

        m.UPMask();
        StandIn.Run(1);
        Assert.True(m.m_CatJump[3].color.a == 1 && m.m_CatJump[0].color.a == 0);
        m.DownMask();
        StandIn.Run(1);
        Assert.True(m.m_CatJump[0].color.a == 1 && m.m_CatJump[3].color.a == 0 && !UIRoot.Instance.m_LoadingBg.raycastTarget);

        m.GetM6Can();
        StandIn.Run(40);
        Assert.False(m.m_DogStand.enabled || m.m_CatStand[0].enabled);
        AssertSuccess(7);
    }

    // 猫在第一个房间的地上，第二个房间在关着的 m_Panel2 里
    static Mission7 Mission7Prefab()
    {
        Mission7 p = Prefab<Mission7>("Mission7");
        p.m_StepMax = 20;
        p.m_Panel2.gameObject.SetActive(false);
        foreach (GameObject c in p.m_Cats1)
            c.AddComponent<Image>().gameObject.SetActive(c == p.m_Cats1[0]);
        foreach (GameObject c in p.m_Cats2)
        {
            c.AddComponent<Image>().gameObject.SetActive(c == p.m_Cats2[0]);
            c.transform.SetParent(p.m_Panel2.transform, false);
        }
        return p;
    }

    [Fact]
    public void Mission7WaitingTooLongBringsTheShoeAndRestartBringsTheCatBack()
    {
        Mission7Prefab().m_Shoe.enabled = false;
        GameManager.Instance.StartMission(MissionName.Mission7);
        StandIn.Run(15);
        Mission7 m = Now<Mission7>();
        Assert.True(m.m_Target.gameObject.activeSelf && Bag.gameObject.activeSelf && !UIRoot.Instance.m_LoadingBg.raycastTarget);
        StandIn.Run(40);
        Assert.False(m.m_Die || m.m_Shoe.enabled);
        StandIn.Run(15);
        Assert.True(m.m_Die && Result.m_ResultGos[1].activeSelf && !Result.m_ResultGos[0].activeSelf);
        Assert.True(!m.m_Cats1[0].activeSelf && m.m_Cats2[6].activeSelf);

        Result.Btn_Restart();
        StandIn.Run(1);
        Assert.True(m.m_Cats1[0].activeSelf && !m.m_Cats2[6].activeSelf && !m.m_Die && !Result.gameObject.activeSelf);
        Assert.True(m.m_TimeSlider.value > 0.9f && Now<Mission7>() == m);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission7DeskShelfGiftPaintWindowThenOutWithoutAndWithTheUmbrella()
    {
        Mission7 p = Mission7Prefab();
        p.m_Shoe.enabled = false;
        p.m_CyliderBreak[0].enabled = p.m_Nails[0].enabled = p.m_Nails[1].enabled = false;
        p.m_GetKeyTrigger.raycastTarget = p.m_OutTrigger.raycastTarget = false;
        Pop7Desk desk = Pop<Pop7Desk>(p);
        desk.m_Key1 = "01";
        desk.m_Key2 = "21";
        Pop7RockerDrag rocker = Child<Pop7RockerDrag>(desk);
        rocker.m_Pop = desk;
        rocker.m_MaxDistance = 50;
        p.m_PopDesk = desk;
        Pop7BookShelf shelf = Pop<Pop7BookShelf>(p);
        shelf.m_Triggers = shelf.m_Triggers[..11];
        shelf.m_Key = "5067";
        shelf.m_Step = 6;
        p.m_PopBookShelf = shelf;
        Pop7Gift gift = Pop<Pop7Gift>(p);
        gift.m_Triggers = gift.m_Triggers[..2];
        gift.m_Sprites = gift.m_Sprites[..3];
        gift.m_Key = new[] { "12" };
        gift.m_RayCast = new[] { p.m_GetKeyTrigger };
        p.m_PopGift = gift;
        Pop7Paint paint = Pop<Pop7Paint>(p);
        paint.m_Key = "02";
        paint.m_Nail.raycastTarget = false;
        Pop7PaintDrag drag = Child<Pop7PaintDrag>(paint);
        drag.m_Pop = paint;
        drag.m_MaxDistance = 50;
        p.m_PopPaint = paint;
        GameManager.Instance.StartMission(MissionName.Mission7);
        StandIn.Run(15);
        Mission7 m = Now<Mission7>();

        m.Btn_GetUmbrealla();
        m.Btn_Desk();
        StandIn.Run(1);
        m.Btn_OpenDesk();
        StandIn.Step();
        rocker = In<Pop7RockerDrag>(m.m_PopDesk);
        Drag(rocker, new Vector2(-30, 0));
        Drag(rocker, new Vector2(0, 30));
        Assert.True(m.m_PopDesk.gameObject.activeSelf);
        Drag(rocker, new Vector2(30, 0));
        StandIn.Run(1.2f);
        Assert.True(m.m_DeskTrans.sizeDelta.y == 220 && !m.m_PopDesk.gameObject.activeSelf);
        m.Btn_Up();
        StandIn.Run(0.5f);
        Assert.True(m.m_Cats1[2].activeSelf && m.m_StepComplete[4]);

        m.Btn_OpenBookShelf();
        StandIn.Step();
        foreach (int i in new[] { 5, 6 })
            Click(((Pop7BookShelf)m.m_PopBookShelf).m_Triggers[i]);
        StandIn.Run(0.6f);
        foreach (int i in new[] { 5, 0, 6, 7 })
            Click(((Pop7BookShelf)m.m_PopBookShelf).m_Triggers[i]);
        Assert.True(m.m_StepComplete[5]);
        m.m_PopBookShelf.Btn_Close();
        m.Btn_OpenGift();
        StandIn.Step();
        gift = (Pop7Gift)m.m_PopGift;
        Click(gift.m_Triggers[0]);
        Click(gift.m_Triggers[1]);
        Assert.False(m.m_GetKeyTrigger.raycastTarget);
        Click(gift.m_Triggers[1]);
        Assert.True(m.m_GetKeyTrigger.raycastTarget);
        gift.Btn_Close();
        m.Btn_GetKey();

        m.Btn_Desk();
        StandIn.Run(0.5f);
        m.Btn_Next();
        Assert.False(m.m_Panel2.gameObject.activeSelf);
        m.Btn_OpenDesk();
        StandIn.Step();
        Drag(rocker, new Vector2(0, -30));
        Drag(rocker, new Vector2(30, 0));
        StandIn.Run(1.2f);
        Assert.Equal(143, m.m_DeskTrans.sizeDelta.y);
        m.Btn_Next();
        m.Btn_Bed();
        StandIn.Run(0.6f);
        m.Btn_GetPillow();
        m.Btn_GetHandle();
        m.Btn_GetNail();
        Assert.True(m.m_StepComplete[10] && Bag.ConatinsItem("M7Pillow"));
        m.Btn_BedUp();
        StandIn.Run(0.6f);
        m.Btn_OpenPaint();
        StandIn.Step();
        drag = In<Pop7PaintDrag>(m.m_PopPaint);
        Drag(drag, new Vector2(0, 30));
        Drag(drag, new Vector2(0, -30));
        Assert.True(m.isOverPaint && ((Pop7Paint)m.m_PopPaint).m_Nail.raycastTarget);
        Give("M7Nail");
        m.m_PopPaint.Btn_Close();
        m.Btn_Bed();
        StandIn.Run(0.6f);
        m.Btn_WindowSide();
        StandIn.Run(0.6f);
        Assert.True(m.m_Cats2[4].activeSelf);

        m.Btn_UnLockWindow();
        Select("M7Umbrealla");
        m.Btn_UnLockWindow();
        StandIn.Run(0.5f);
        Assert.True(!m.m_WindowClose.enabled && m.m_StepComplete[16]);
        m.Btn_OpenWindow();
        Select("M7Handle");
        m.SetM7Handle();
        Select("M7Key");
        m.SetM7Key();
        Select("M7Nail");
        m.Btn_SetNail();
        Assert.False(m.m_OutTrigger.raycastTarget);
        Select("M7Nail");
        m.Btn_SetNail();
        Assert.True(m.m_OutTrigger.raycastTarget && m.m_Nails[1].enabled);

        m.Btn_Out();
        StandIn.Run(5);
        Assert.True(m.m_Die && Result.m_ResultGos[1].activeSelf);
        Result.Btn_Restart();
        StandIn.Step();
        Assert.True(m.m_Cats2[4].activeSelf && Bag.gameObject.activeSelf);
        Select("M7Umbrealla");
        m.Btn_Out();
        StandIn.Run(6);
        Assert.False(m.m_Die);
        AssertSuccess(8);
    }

    static void Dial(Pop8ScreenLock screen, string code)
    {
        for (int i = 0; i < code.Length; i++)
            while (screen.m_MyKey[i] != code[i] - '0')
                Click(screen.m_Triggers[i]);
    }

    [Fact]
    public void Mission8WinesScreenCodesCubeDoorPosterAndFinish()
    {
        Mission8 p = Prefab<Mission8>("Mission8");
        p.m_StepMax = 13;
        p.m_PostWanted.color = Color.clear;
        p.m_Angry.enabled = false;
        Pop8DoorLock door = p.m_Pop8DoorLock;
        door.gameObject.SetActive(false);
        StandIn.Fill(door);
        door.m_MagicCubes = door.m_MagicCubes[..9];
        door.m_mainMagicCubes = door.m_mainMagicCubes[..9];
        door.m_Key = "312564078";
        door.m_GetItemNames = new[] { "M8Poster" };
        Pop8ScreenLock screen = Pop<Pop8ScreenLock>(p);
        screen.m_ContentTrans = screen.m_ContentTrans[..4];
        screen.m_Keys = new[] { "1000", "2000", "3000" };
        screen.m_GetWines[0].enabled = screen.m_GetWines[2].enabled = false;
        screen.m_SetPosterTrigger = Child<Image>(p);
        screen.m_SetPosterTrigger.raycastTarget = false;
        OperationClick poster = screen.m_SetPosterTrigger.gameObject.AddComponent<OperationClick>();
        poster.m_SelectItemName = "M8Poster";
        poster.m_OperationName = "SetM8Poster";
        GameManager.Instance.StartMission(MissionName.Mission8);
        StandIn.Run(15);
        Mission8 m = Now<Mission8>();
        Assert.True(Bag.gameObject.activeSelf && !UIRoot.Instance.m_LoadingBg.raycastTarget);

        screen = In<Pop8ScreenLock>(m);
        screen.Btn_Open();
        StandIn.Step();
        Dial(screen, "1000");
        screen.Btn_OrderWine();
        Assert.True(screen.m_GetWines[0].enabled && !screen.gameObject.activeSelf);
        screen.Btn_Open();
        Dial(screen, "1314");
        screen.Btn_OrderWine();
        Dial(screen, "3000");
        screen.Btn_OrderWine();
        Assert.True(screen.m_GetWines[2].enabled && screen.gameObject.activeSelf && !m.m_StepComplete[10]);
        screen.Btn_Close();

        Give("M8Wine1", "M8Wine3");
        Select("M8Wine1");
        m.SetM8Wines();
        Assert.True(m.m_Angry.enabled && !Bag.ConatinsItem("M8Wine1") && !Bag.ConatinsItem("M8Paper"));
        Select("M8Wine3");
        m.SetM8Wines();
        Assert.True(Bag.ConatinsItem("M8Paper") && Bag.ConatinsItem("M8BlueFlower") && m.m_StepComplete[4]);

        screen.Btn_Open();
        Dial(screen, "1314");
        screen.Btn_OrderWine();
        Assert.True(m.m_StepComplete[10] && !screen.m_CatBg.enabled);
        screen.Btn_Ok();
        Dial(screen, "3443");
        Assert.False(screen.m_SetPosterTrigger.raycastTarget);
        screen.Btn_Ok();
        StandIn.Run(0.6f);
        Assert.True(m.m_PostWanted.color.a == 1 && m.m_StepComplete[11] && screen.m_SetPosterTrigger.raycastTarget);

        m.m_Pop8DoorLock.Btn_Open();
        Click(m.m_Pop8DoorLock.m_Triggers[0]);
        Assert.False(Bag.ConatinsItem("M8Poster"));
        Click(m.m_Pop8DoorLock.m_Triggers[4]);
        Assert.True(Bag.ConatinsItem("M8Poster") && m.m_Pop8DoorLock.m_mainMagicCubes[4].sprite == m.m_Pop8DoorLock.m_ItemSprites[6]);
        m.m_Pop8DoorLock.Btn_Close();

        Select("M8Poster");
        Click(screen.m_SetPosterTrigger);
        StandIn.Run(40);
        Assert.True(GameDataManager.IsOpassMission && !Bag.gameObject.activeSelf);
        m.Btn_Finish3();
        StandIn.Run(0.5f);
        AssertSuccess(9);
    }
}
