// The host's part: builds the root object, registers what the prefabs must hold beyond blank placeholders,
// drives the frame loop and reads typed lines (click NAME | call TYPE.METHOD [int] | drag NAME DX DY | wait SECONDS | pause | resume | quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Headless host: Boot prepares the loaded prefabs and the UI root, and records which handler each
/// wired button carries. Line then turns typed commands into clicks, drags or direct calls, and
/// each one passes hit tests that copy what a real pointer could reach.
/// </summary>
public static class Program
{
    // 按钮带着的处理函数：TYPE.METHOD 和按钮所在处的名字
    static readonly List<string[]> s_Carried = new List<string[]>();

    /// <summary>
    /// 搭建根对象（Canvas, CanvasScaler, UIRoot, GameManager），注册预制体
    /// </summary>
    public static GameManager Boot()
    {
        // Boot can run more than once, so the registry is emptied first. Otherwise Call would
        // match handler names against buttons from an earlier boot.
        s_Carried.Clear();
        GameObject sdk = StandIn.Prefab("NorvarioSdk/NorvarioSdk");
        AdManager ad = Child(sdk, "AD_Prefab").AddComponent<AdManager>();
        // The Button additions below dereference selfClueObj, selfClueAd_Image and
        // selfBannerAd_Image, so those fields must already be set once Fill returns.
        StandIn.Fill(ad);
        ad.selfClueObj.gameObject.AddComponent<Button>();
        ad.selfClueAd_Image.gameObject.AddComponent<Button>();
        ad.selfBannerAd_Image.gameObject.AddComponent<Button>();
        ad.selfClueObj.gameObject.SetActive(false);
        ad.selfClueAd_Image.gameObject.SetActive(false);
        ad.m_BottmBannerSprite = new[] { new Sprite { name = "room17" }, new Sprite { name = "room14" }, new Sprite { name = "room12" } };
        // Both fields refer to one array instance, so a change to an element through one field
        // shows through the other.
        ad.m_CenterBannerSprite = ad.m_BottmBannerSprite;
        GameObject loading = Child(sdk, "IAPLoading");
        loading.AddComponent<Image>();
        StandIn.Fill(loading.AddComponent<IAPLoading>());

        GameObject begin = StandIn.Prefab("MissionBegin", typeof(MissionBase));
        // The lambda looks up GameManager.Instance only when the button is pressed, because
        // GameManager is added at the very end of Boot. This listener does not go through Btn, so
        // it is not recorded and "call GameManager.Btn_Start" takes the reflection path.
        Child(begin, "Btn_Start").AddComponent<Button>().onClick.AddListener(() => GameManager.Instance.Btn_Start());

        // The component comes from the asset that Resources.Load returns, so every field set below
        // is set on that loaded prefab.
        Window_Bag bag = Resources.Load<GameObject>("Window_Bag").GetComponent<Window_Bag>();
        bag.m_BagItemPrefab = Resources.Load<GameObject>("BagItem");
        bag.m_FloatingPrefab = StandIn.Prefab("Floating", typeof(Image));
        bag.m_SkipGo.SetActive(false);
        bag.m_SkipBg.SetActive(false);
        Btn(bag.m_SkipGo.transform, bag.Btn_Skip);
        // 特写和设置菜单开着才点得到
        bag.m_CSIcon.enabled = bag.m_CSBg.enabled = bag.m_CloseSettingTrigger.enabled = false;
        Btn(bag.m_CSIcon, bag.Btn_BigIconClick);
        Btn(bag.m_CSBg, bag.Btn_CloseBig);
        Btn(bag.m_CloseSettingTrigger, bag.Btn_CloseSetting);
        // One entry each: m_CombiInfos pairs M2WoolBall with M2FishBone into M2Guitar at step 2,
        // and m_SplitInfos turns M7Block into M7Nail at step 14.
        bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "M2WoolBall", m_Part2Name = "M2FishBone", m_CombiName = new[] { "M2Guitar" }, m_Step = 2 } };
        bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "M7Block", m_CombiName = new[] { "M7Nail" }, m_Step = 14 } };

        // 下一关和更多游戏在成功画面里
        Window_Result result = StandIn.Prefab("Window_Result", typeof(Window_Result)).GetComponent<Window_Result>();
        StandIn.Fill(result);
        // worldPositionStays is false, so local placement is kept. As children of m_ResultGos[0],
        // both buttons are inactive whenever that object is, and FindActive will not find them.
        result.m_NextGo.transform.SetParent(result.m_ResultGos[0].transform, false);
        result.m_MoreGameGo.transform.SetParent(result.m_ResultGos[0].transform, false);
        Btn(result.m_NextGo.transform, result.Btn_Next);
        Btn(result.m_MoreGameGo.transform, result.Btn_MoreGame);
        Btn(result.m_OtherButton.transform, result.Btn_Other);

        Window_Store store = StandIn.Prefab("Window_Store", typeof(Window_Store)).GetComponent<Window_Store>();
        store.m_StoreItems = new StoreItemTest[4];
        for (int i = 0; i < store.m_StoreItems.Length; i++)
        {
            // Products are named Product1 to Product4, and m_ID is 1-based to match: index 0 gets
            // ID 1.
            GameObject item = Child(store.gameObject, "Product" + (i + 1));
            item.AddComponent<Button>();
            Child(item, "TitleText").AddComponent<Text>();
            Child(item, "MoneyText").AddComponent<Text>();
            // 第二个是限时促销
            if (i == 1)
                Child(item, "TimeText").AddComponent<Text>();
            store.m_StoreItems[i] = item.AddComponent<StoreItemTest>();
            store.m_StoreItems[i].m_ID = i + 1;
        }
        StandIn.Fill(store);

        Missions();

        GameObject root = new GameObject("UIRoot");
        root.AddComponent<Canvas>();
        root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(640, 1136);
        UIRoot ui = root.AddComponent<UIRoot>();
        ui.m_Guide = Child(root, "Guide").AddComponent<Guide>();
        StandIn.Fill(ui);
        StandIn.Fill(ui.m_Guide);
        // A clear, non-raycast loading background and a disabled pop mask make Hit false for both,
        // so at start Covered and Receiver block nothing.
        ui.m_LoadingBg.color = Color.clear;
        ui.m_LoadingBg.raycastTarget = ui.m_PopCloseMask.enabled = false;
        // Clicks that Receiver redirects to the mask end up in Btn_ClosePop.
        ui.m_PopCloseMask.gameObject.AddComponent<Button>().onClick.AddListener(ui.Btn_ClosePop);
        // 由下到上：关卡，弹窗遮罩，弹窗（底板在弹窗间），引导，窗口，加载遮罩，暂停窗口
        ui.m_PopBGTrans.SetParent(ui.m_PopPanel, false);
        // Each SetAsLastSibling moves its layer to the end, so after the loop the sibling order
        // follows this list. Over compares sibling order, so this order decides which layer blocks
        // which in Covered and Receiver.
        foreach (Component layer in new Component[] { ui.m_MissionPanel, ui.m_PopCloseMask, ui.m_PopPanel, ui.m_Guide, ui.m_WindowPanels[0], ui.m_LoadingBg, ui.m_WindowPanels[1] })
            layer.transform.SetAsLastSibling();
        Resources.Load<GameObject>("Window_Pause").GetComponent<Window_Pause>().m_Depth = 1;
        // Line and Call reach this later through GameManager.Instance, and use its transform as
        // the root of every search.
        return root.AddComponent<GameManager>();
    }

    /// <summary>
    /// 各关预制体里代码用到的部件：取用的组件，关着的弹窗和机关，拿和用道具的点击处，机关的钥匙，开始状态，步骤数
    /// </summary>
    static void Missions()
    {
        // 桌子、吧台、咖啡依次打开；打架点猫所在的那处
        Mission1 m1 = Mission<Mission1>(1);
        // With raycastTarget off, Hit fails, so Clickable skips the bar and coffee spots from the
        // start.
        m1.m_Triggers[1].raycastTarget = m1.m_Triggers[2].raycastTarget = false;
        m1.m_Anim2[0].enabled = m1.m_Anim3[0].enabled = false;
        Btn(m1.m_Triggers[0], m1.Btn_OnDesk);
        Btn(m1.m_Triggers[1], m1.Btn_OnBar);
        Btn(m1.m_Triggers[2], m1.Btn_DropCoffee);
        // Three entries "Mission1.Btn_Fight" are recorded. Call presses the first of the three cat
        // images that Clickable can reach.
        foreach (Image cat in new[] { m1.m_Anim1[0], m1.m_Anim2[0], m1.m_Anim3[0] })
            Btn(cat, m1.Btn_Fight);

        Mission2 m2 = Mission<Mission2>(2);
        m2.m_FishTrans.gameObject.AddComponent<Image>();
        m2.m_MioTrans.gameObject.AddComponent<Image>();
        Op(Spot(m2, "GetM2WoolBall"), "GetM2WoolBall", get: "M2WoolBall");
        Op(Spot(m2, "GetM2FishBone"), "GetM2FishBone", get: "M2FishBone");
        // Worked through Op: select "M2Guitar" makes the guitar required and deleted on use, get
        // stays empty, and the spot hides itself after step 3.
        Op(Spot(m2, "SetM2Guitar"), "SetM2Guitar", "M2Guitar", step: 3);
        m2.m_NewsPaper.raycastTarget = m2.m_Cats[2].raycastTarget = false;
        Op(m2.m_NewsPaper, "Anim1");
        Op(m2.m_Cats[2], "Anim2");

        Mission3 m3 = Mission<Mission3>(1);
        m3.m_Cat1[0].gameObject.AddComponent<PlayFrameBySprites>();
        m3.m_ShadowTrans[0].gameObject.AddComponent<Image>();
        m3.m_ShadowTrans[1].gameObject.AddComponent<Image>();
        // Pop also writes the mission into every public field of Pop3Exchange that can hold it.
        Pop3Exchange exchange = m3.m_pop3Exchange = Pop<Pop3Exchange>(m3, "Pop3Exchange");
        exchange.m_SuitCaseTrigger = Spot(m3, "SuitCase");
        Btn(exchange.m_SuitCaseTrigger, exchange.Btn_Open);
        StandIn.Fill(exchange);
        // An array range creates a new one-element array, so only the first trigger stays in use.
        exchange.m_Triggers = exchange.m_Triggers[..1];
        // 在箱子里交出鱼之后才能点交换的锁
        exchange.m_Triggers[0].raycastTarget = false;
        // Op returns the OperationClick, so its m_Raycasts can be pointed at the same array held
        // by exchange.m_Triggers.
        Op(Spot(exchange, "SetM3Fish"), "SetM3Fish", "M3Fish").m_Raycasts = exchange.m_Triggers;
        exchange.m_Sprites = exchange.m_Sprites[..2];
        exchange.m_Key = new[] { 1 };
        Op(Spot(m3, "GetM3Fish"), "GetM3Fish", get: "M3Fish");

        Mission4 m4 = Mission<Mission4>(2);
        m4.m_Cat2[0].gameObject.AddComponent<PlayFrameBySprites>();
        Panel4Fight fight = m4.m_PanelFight = Pop<Panel4Fight>(m4, "Panel4Fight");
        CatPawItem paw = StandIn.Prefab("CatPaw", typeof(Image), typeof(CatPawItem)).GetComponent<CatPawItem>();
        // The paw's trigger is the Image on the prefab root itself, and its animation sits on a
        // child named m_Anim.
        paw.m_Trigger = paw.GetComponent<Image>();
        paw.m_Anim = Child(paw.gameObject, "m_Anim").AddComponent<PlayFrameBySprites>();
        fight.m_CatPawPrefab = paw.gameObject;
        // Both fields share one curve, rising from 0.2 at time 0 to 1 at time 1.
        fight.m_Ease = fight.m_CatPawCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
        StandIn.Fill(fight);
        Op(Spot(m4, "CompleteName"), "CompleteName");
        Op(Spot(m4, "Drop1"), "Drop1");
        Op(Spot(m4, "Drop2"), "Drop2");

        Mission5 m5 = Mission<Mission5>(6);
        m5.m_Irons[0].enabled = m5.m_Irons[1].enabled = false;
        m5.m_DoorLockTrigger[0].raycastTarget = m5.m_DoorLockTrigger[1].raycastTarget = false;
        Op(Spot(m5, "GetM5Key"), "GetM5Key", get: "M5Key", step: 2);
        Op(Spot(m5, "SetM5Key"), "SetM5Key", "M5Key", step: 3);
        Op(Spot(m5, "GetM5Iron2"), "GetM5Iron2", get: "M5Iron2", step: 4);
        Btn(m5.m_SetIronTrigger, m5.SetM5Iron);
        Pop5Robocon robocon = Pop<Pop5Robocon>(m5, "Pop5Robocon");
        // The hole is created as a child of the mission, not of the robocon popup, and its
        // m_ShowBG is false.
        robocon.m_Hole = Pop<PopBase>(m5, "Hole");
        robocon.m_Hole.m_ShowBG = false;
        robocon.m_Iron = Spot(robocon.m_Hole, "m_Iron");
        robocon.m_Iron.enabled = false;
        Op(robocon.m_Iron, "GetM5Iron1", get: "M5Iron1", step: 5);
        StandIn.Fill(robocon);
        robocon.m_Turnips = robocon.m_Turnips[..2];
        robocon.m_HoleTriggers = robocon.m_HoleTriggers[..2];
        robocon.m_HoleTriggers[0].raycastTarget = robocon.m_HoleTriggers[1].raycastTarget = false;
        // The int overload gives each turnip its own index as the argument, 0 and 1, recorded as
        // "Pop5Robocon.Btn_TurnipClick 0" and "… 1".
        Btn(robocon.m_Turnips, robocon.Btn_TurnipClick);
        Btn(robocon.m_HoleTriggers, robocon.Btn_HoleClick);
        Btn(Spot(m5, "Robocon"), robocon.Btn_Open);
        Pop5DoorLock door5 = Pop<Pop5DoorLock>(m5, "Pop5DoorLock");
        StandIn.Fill(door5);
        // Three triggers stay, matching the three entries in m_LinkValue and m_Key below.
        door5.m_Triggers = door5.m_Triggers[..3];
        door5.m_MaxKey = 4;
        door5.m_LinkValue = new[] { 1, 1, 1 };
        door5.m_Key = new[] { 1, 2, 1 };
        door5.m_OperationName = "OpenDoor";
        door5.m_Step = 7;
        Btn(m5.m_DoorLockTrigger[0], door5.Btn_Open);
        // 门锁开了才能出门
        door5.m_RayCast = new[] { Spot(m5, "Door") };
        // The door starts unreachable by Hit. Its button sends the player on through m5.Btn_Next.
        door5.m_RayCast[0].raycastTarget = false;
        Btn(door5.m_RayCast[0], m5.Btn_Next);

        Mission6 m6 = Mission<Mission6>(15);
        m6.m_Screens[0].enabled = m6.m_Screens[1].enabled = false;
        m6.m_PanelLeftRoom = Pop<PanelBase>(m6, "LeftRoom");
        // The Op default hides the clicked spot; replacing m_InVisiables with an empty array keeps
        // the door visible after use.
        Op(Spot(m6, "LeftRoomDoor"), "Btn_OpenLeftRoom", step: 7).m_InVisiables = new Image[0];
        Op(Spot(m6, "GetM6Key1"), "GetM6Key1", get: "M6Key1", step: 2);
        Op(Spot(m6, "SetM6Key1"), "SetM6Key1", "M6Key1", step: 3);
        Op(Spot(m6, "GetM6Key2"), "GetM6Key2", get: "M6Key2", step: 4);
        Op(Spot(m6, "SetM6Key2"), "SetM6Key2", "M6Key2", step: 5);
        Op(Spot(m6, "GetM6Control"), "GetM6Control", get: "M6Control", step: 6);
        BagPop6Control control = StandIn.Prefab("M6Control", typeof(BagPop6Control)).GetComponent<BagPop6Control>();
        // 遥控器弹窗上的开机器人键，遥控器留着，还要开电视
        Op(Spot(control, "OpenRobot"), "OpenRobot", "M6Control", step: 8).m_DeleteItemNames = new string[0];
        StandIn.Fill(control);
        control.m_Triggers = control.m_Triggers[..4];
        // Unlike the array keys of the other locks, this key is a single int.
        control.m_Key = 18;
        Image tv = Spot(m6, "OpenTV1");
        tv.raycastTarget = false;
        Op(tv, "OpenTV1");
        LockSpriteBase colours = Pop<LockSpriteBase>(m6, "LockColours");
        StandIn.Fill(colours);
        colours.m_Triggers = colours.m_Triggers[..2];
        colours.m_Sprites = colours.m_Sprites[..3];
        colours.m_Key = new[] { 1, 2 };
        colours.m_RayCast = new[] { tv };
        colours.m_Step = 10;
        // 颜色锁在左边的房间里
        Image board = Spot(m6.m_PanelLeftRoom, "Colours");
        Btn(board, colours.Btn_Open);
        // An empty operation name with step 9 goes alongside the Btn listener on the same board.
        // Its empty m_InVisiables keeps the board visible so it can be opened again.
        Op(board, "", step: 9).m_InVisiables = new Image[0];
        // 电视里的猫
        Op(m6.m_Screens[0], "Btn_CatClick", step: 12).m_InVisiables = new Image[0];
        Pop6Kitchen kitchen = Pop<Pop6Kitchen>(m6, "Pop6Kitchen");
        StandIn.Fill(kitchen);
        kitchen.m_Hamburger.enabled = false;
        Image kitchenDoor = Spot(m6, "Kitchen");
        Btn(kitchenDoor, kitchen.Btn_Open);
        Op(kitchenDoor, "", step: 14).m_InVisiables = new Image[0];
        foreach (string food in new[] { "M6Pork", "M6Vagetables", "M6Tomato", "M6Bread" })
            Op(Spot(m6, "Get" + food), "Get" + food, get: food, step: 13);
        Pop6Fountain fountain = Pop<Pop6Fountain>(m6, "Pop6Fountain");
        StandIn.Fill(fountain);
        fountain.m_Water.fillAmount = 0;
        fountain.m_Glass[1].color = Color.clear;
        fountain.m_GetTrigger.raycastTarget = false;
        fountain.m_Trigger = fountain.m_Trigger[..2];
        Btn(fountain.m_Trigger, fountain.Btn_SwitchClick);
        Op(fountain.m_GetTrigger, "GetM6Can", get: "M6Can", step: 15);
        Btn(Spot(m6, "Fountain"), fountain.Btn_Open);

        Mission7 m7 = Mission<Mission7>(18);
        m7.m_Panel2 = Pop<PanelBase>(m7, "m_Panel2");
        // 猫在第一个房间的地上，第二个房间在关着的 m_Panel2 里
        foreach (GameObject cat in m7.m_Cats1)
            cat.AddComponent<Image>().gameObject.SetActive(cat == m7.m_Cats1[0]);
        foreach (GameObject cat in m7.m_Cats2)
        {
            cat.AddComponent<Image>().gameObject.SetActive(cat == m7.m_Cats2[0]);
            cat.transform.SetParent(m7.m_Panel2.transform, false);
        }
        m7.m_Shoe.enabled = m7.m_SetPillow.enabled = m7.m_Nails[0].enabled = m7.m_Nails[1].enabled = false;
        foreach (Image glass in m7.m_CyliderBreak)
            glass.enabled = false;
        m7.m_GetKeyTrigger.raycastTarget = m7.m_OutTrigger.raycastTarget = false;
        m7.m_Anim2[0].gameObject.SetActive(false);
        OperationClick setRocker = Op(m7.m_SetRockerTrigger, "SetM7Rocker", "M7Rocker", step: 4);
        Btn(m7.m_SetUmbrealla, m7.Btn_SetUmbrealla);
        // 雨伞碰了台灯，台灯上的摇杆才够得着
        m7.m_LampTrigger = m7.m_GetRockerTrigger;
        m7.m_LampTrigger.raycastTarget = false;
        Btn(m7.m_GetRockerTrigger, m7.Btn_GetRocker);
        // 窗锁打开后关着的窗换成开着的窗
        m7.m_WindowOpen.enabled = false;
        Btn(m7.m_WindowClose, m7.Btn_UnLockWindow);
        Btn(m7.m_WindowOpen, m7.Btn_OpenWindow);
        Btn(m7.m_GetKeyTrigger, m7.Btn_GetKey);
        Btn(m7.m_GetHandleTrigger, m7.Btn_GetHandle);
        Btn(m7.m_GetNailTrigger, m7.Btn_GetNail);
        Btn(m7.m_OutTrigger, m7.Btn_Out);
        Pop7Desk desk = Pop<Pop7Desk>(m7, "m_PopDesk");
        desk.m_Key1 = "01";
        desk.m_Key2 = "21";
        // 摇杆装上了才摇得动
        Image rockerAt = Spot(desk, "Rocker");
        rockerAt.raycastTarget = false;
        // setRocker was kept from above so that using M7Rocker can point at the desk's rocker
        // spot, which starts unreachable.
        setRocker.m_Raycasts = new[] { rockerAt };
        // The drag command reaches this component through Drag, which fires begin, drag and end
        // handlers on it.
        Pop7RockerDrag rocker = rockerAt.gameObject.AddComponent<Pop7RockerDrag>();
        rocker.m_Pop = desk;
        rocker.m_MaxDistance = 50;
        m7.m_PopDesk = desk;
        Pop7BookShelf shelf = Pop<Pop7BookShelf>(m7, "m_PopBookShelf");
        StandIn.Fill(shelf);
        shelf.m_Triggers = shelf.m_Triggers[..11];
        shelf.m_Key = "5067";
        shelf.m_Step = 8;
        m7.m_PopBookShelf = shelf;
        LockClickBase door7 = Pop<LockClickBase>(m7, "m_PopDoorLock");
        StandIn.Fill(door7);
        door7.m_Triggers = door7.m_Triggers[..4];
        door7.m_Key = "1302";
        door7.m_OperationName = "OpenDoor";
        door7.m_Step = 9;
        door7.m_CompleteClose = true;
        // 门锁开了才能去第二个房间
        door7.m_RayCast = new[] { Spot(m7, "Door") };
        door7.m_RayCast[0].raycastTarget = false;
        Btn(door7.m_RayCast[0], m7.Btn_Next);
        m7.m_PopDoorLock = door7;
        Pop7Gift gift = Pop<Pop7Gift>(m7, "m_PopGift");
        StandIn.Fill(gift);
        gift.m_Triggers = gift.m_Triggers[..2];
        gift.m_Sprites = gift.m_Sprites[..3];
        gift.m_Key = new[] { "12" };
        // m_GetKeyTrigger was made unreachable earlier, so the key can only be clicked once this
        // gift lock lists it in m_RayCast.
        gift.m_RayCast = new[] { m7.m_GetKeyTrigger };
        gift.m_Step = 6;
        m7.m_PopGift = gift;
        Pop7Paint paint = Pop<Pop7Paint>(m7, "m_PopPaint");
        StandIn.Fill(paint);
        paint.m_Key = "02";
        paint.m_Nail.raycastTarget = false;
        Op(paint.m_Nail, "GetM7Nail", get: "M7Nail", step: 12);
        Pop7PaintDrag drag = paint.m_Paint.gameObject.AddComponent<Pop7PaintDrag>();
        drag.m_Pop = paint;
        drag.m_MaxDistance = 50;
        m7.m_PopPaint = paint;
        m7.m_PopWindow = Pop<PopBase>(m7, "m_PopWindow");
        Op(Spot(m7.m_PopWindow, "SetM7Handle"), "SetM7Handle", "M7Handle");
        Op(Spot(m7.m_PopWindow, "SetM7Key"), "SetM7Key", "M7Key");
        Btn(Spot(m7.m_PopWindow, "SetM7Nail"), m7.Btn_SetNail);

        Mission8 m8 = Mission<Mission8>(12);
        m8.m_PostWanted.color = Color.clear;
        m8.m_Angry.enabled = m8.m_TV.enabled = m8.m_Plates[1].enabled = m8.m_Plates[2].enabled = false;
        Pop8DoorLock cube = m8.m_Pop8DoorLock = Pop<Pop8DoorLock>(m8, "Pop8DoorLock");
        StandIn.Fill(cube);
        cube.m_Triggers = cube.m_Triggers[..12];
        cube.m_MagicCubes = cube.m_MagicCubes[..9];
        cube.m_mainMagicCubes = cube.m_mainMagicCubes[..9];
        // Nine characters, one per entry in the two nine-element cube arrays kept above.
        cube.m_Key = "312564078";
        cube.m_GetItemNames = new[] { "M8Poster" };
        cube.m_Step = 10;
        cube.gameObject.AddComponent<ComponentSkip>().m_SkipID = "SkipM8Door";
        Btn(Spot(m8, "CubeDoor"), cube.Btn_Open);
        Pop8ScreenLock screen = Pop<Pop8ScreenLock>(m8, "Pop8ScreenLock");
        // 点的酒送到吧台上
        screen.m_GetWines = new Image[3];
        for (int i = 0; i < screen.m_GetWines.Length; i++)
        {
            screen.m_GetWines[i] = Spot(m8, "GetM8Wine" + (i + 1));
            screen.m_GetWines[i].enabled = false;
            // Example of the step choice: GetM8Wine1 and GetM8Wine2 (i = 0, 1) get step 3, and
            // GetM8Wine3 (i = 2) gets step 4.
            Op(screen.m_GetWines[i], "GetM8Wine" + (i + 1), get: "M8Wine" + (i + 1), step: i < 2 ? 3 : 4);
        }
        screen.m_SetPosterTrigger = Spot(m8, "SetM8Poster");
        Op(screen.m_SetPosterTrigger, "SetM8Poster", "M8Poster", step: 13);
        screen.m_SetPosterTrigger.raycastTarget = false;
        StandIn.Fill(screen);
        screen.m_Triggers = screen.m_Triggers[..4];
        screen.m_ContentTrans = screen.m_ContentTrans[..4];
        screen.m_Keys = new[] { "1000", "2000", "3000" };
        Btn(Spot(m8, "Screen"), screen.Btn_Open);
        Op(Spot(m8, "GetM8Wine4"), "GetM8Wine4", get: "M8Wine4", step: 2);
        Op(Spot(m8, "GetM8Wine5"), "GetM8Wine5", get: "M8Wine5", step: 2);
        Btn(m8.m_SetWineTrigger, m8.SetM8Wines);
        Op(Spot(m8, "GetM8FishRope"), "GetM8FishRope", get: "M8FishRope", step: 6);
        Op(m8.m_FishRope, "SetM8FishRope", "M8FishRope", step: 7);
        Op(m8.m_Plates[1], "GetM8Fish", get: "M8Fish", step: 8);
        Op(m8.m_Plates[2], "GetM8YellowFlower", get: "M8YellowFlower", step: 8);
        Op(Spot(m8, "SetM8Fish"), "SetM8Fish", "M8Fish", step: 9);
        Op(Spot(m8, "SetM8YellowFlower"), "SetM8YellowFlower", "M8YellowFlower", step: 9);
    }

    static T Mission<T>(int stepMax) where T : MissionBase
    {
        // Loads the prefab named exactly like the type (Mission3 loads "Mission3") and edits that
        // loaded asset.
        T mission = Resources.Load<GameObject>(typeof(T).Name).GetComponent<T>();
        mission.m_StepMax = stepMax;
        return mission;
    }

    // 关卡里一个关着的弹窗（或面板），连上关卡
    static T Pop<T>(MissionBase mission, string name) where T : MonoBehaviour
    {
        T pop = Child(mission.gameObject, name).AddComponent<T>();
        pop.gameObject.SetActive(false);
        // Matching uses IsInstanceOfType on the mission, so a field typed as MissionBase, as the
        // concrete mission or as object receives it.
        foreach (FieldInfo f in typeof(T).GetFields())
            if (f.FieldType.IsInstanceOfType(mission))
                f.SetValue(pop, mission);
        return pop;
    }

    // 可点的一处
    static Image Spot(Component parent, string name)
    {
        // A new Image is enabled and a raycast target, so the spot passes Hit as soon as its
        // parents are active.
        return Child(parent.gameObject, name).AddComponent<Image>();
    }

    static void Btn(Component at, UnityAction call)
    {
        at.gameObject.AddComponent<Button>().onClick.AddListener(call);
        // Records handler and object name, e.g. Btn(m1.m_Triggers[0], m1.Btn_OnDesk) stores
        // "Mission1.Btn_OnDesk". Call looks buttons up by that key.
        s_Carried.Add(new[] { call.Target.GetType().Name + "." + call.Method.Name, at.name });
    }

    // 带 int 参数的按钮：第 i 个带 i
    static void Btn(Image[] at, UnityAction<int> call)
    {
        for (int i = 0; i < at.Length; i++)
        {
            // Uses a persistent listener with the fixed int i, and records "Type.Method i". The
            // command "call Pop5Robocon.Btn_HoleClick 1" rebuilds that key by joining target and
            // argument.
            UnityEventTools.AddIntPersistentListener(at[i].gameObject.AddComponent<Button>().onClick, call, i);
            s_Carried.Add(new[] { call.Target.GetType().Name + "." + call.Method.Name + " " + i, at[i].name });
        }
    }

    // 点击操作：选中 select 时做 operation 并用掉它，得到 get，做完自己隐去
    static OperationClick Op(Image at, string operation, string select = "", string get = null, int step = 1)
    {
        OperationClick op = at.gameObject.AddComponent<OperationClick>();
        op.m_OperationName = operation;
        op.m_SelectItemName = select;
        op.m_DeleteItemNames = select == "" ? new string[0] : new[] { select };
        // With no item selected there is nothing to delete and no can't-do text; otherwise the
        // text key "10065" is set.
        op.m_CantDoTopText = select == "" ? "" : "10065";
        op.m_GetItemNames = get == null ? new string[0] : new[] { get };
        op.m_InVisiables = new[] { at };
        op.m_Step = step;
        return op;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false so the child keeps its own local values. The new object is
        // active.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Main()
    {
        Boot();
        // Equivalent to typing "wait 1" before the first command.
        StandIn.Run(1);
        string line;
        // Ends on end of input or on a line that is just "quit", surrounding spaces allowed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Line(line);
    }

    /// <summary>
    /// 一行输入：click NAME | call TYPE.METHOD [int] | drag NAME DX DY | wait SECONDS | pause | resume
    /// </summary>
    public static void Line(string line)
    {
        // Runs of spaces give no empty words. A blank line returns here without the trailing Step.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        Transform root = GameManager.Instance.transform;
        float x, y;
        // Invariant culture makes "0.5" parse the same on every locale. A wait, drag or other
        // command that fails its checks falls through to the usage line.
        if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
            StandIn.Run(x);
        else if (words[0] == "click" && words.Length > 1)
            Click(Clickable(root, words[1]), words[1]);
        else if (words[0] == "call" && words.Length > 1)
            Call(root, words[1], words.Length > 2 ? words[2] : null);
        else if (words[0] == "drag" && words.Length > 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            Drag(Clickable(root, words[1]), words[1], new Vector2(x, y));
        else if (words[0] == "pause" || words[0] == "resume")
            StandIn.Pause(words[0] == "pause");
        else
            Console.WriteLine("? click NAME | call TYPE.METHOD [int] | drag NAME DX DY | wait SECONDS | pause | resume | quit");
        // Runs after every non-empty line, including unknown ones, so each command costs one
        // frame.
        StandIn.Step();
    }

    // 名字的可点物体，或背包里这个名字的道具（点它的点击区）
    static GameObject Clickable(Transform root, string name)
    {
        // Finds the first match depth-first. A BagItem is matched only by its item name with a
        // reachable m_Trigger, never by object name. Other objects need the exact name and either
        // no Graphic or one that passes Hit.
        return FindActive(root, t =>
        {
            BagItem item = t.GetComponent<BagItem>();
            if (item != null)
                return item.m_Info != null && item.m_Info.m_ItemName == name && Hit(item.m_Trigger) ? t.gameObject : null;
            Graphic graphic = t.GetComponent<Graphic>();
            return t.name == name && (graphic == null || Hit(graphic)) ? t.gameObject : null;
        });
    }

    static bool Hit(Graphic graphic)
    {
        // Enabled, marked as a raycast target and active in the hierarchy — all three are needed.
        return graphic.enabled && graphic.raycastTarget && graphic.gameObject.activeInHierarchy;
    }

    // 点下去落在谁身上：加载遮罩和开着的窗口（背包除外）挡住下面的一切；开着弹窗时，关卡里的点落在弹窗遮罩上
    static GameObject Receiver(GameObject go, string name)
    {
        // Checks run in order: missing target, then covered by a layer above, then redirect. So
        // while a popup is open, a mission spot that is not covered still lands on the pop mask,
        // which is what closes the pop.
        UIRoot ui = UIRoot.Instance;
        if (go == null)
            Console.WriteLine("nothing to click: " + name);
        else if (Covered(go.transform))
            Console.WriteLine("busy: " + name);
        else if (Hit(ui.m_PopCloseMask) && go != ui.m_PopCloseMask.gameObject && !Over(go.transform, ui.m_PopCloseMask.transform))
            return ui.m_PopCloseMask.gameObject;
        else
            return go;
        return null;
    }

    // 挡在它上面的：是射线目标时的加载遮罩，开着的窗口（背包除外）
    static bool Covered(Transform t)
    {
        UIRoot ui = UIRoot.Instance;
        // Children of the loading background or of a window compare as drawn above their parent,
        // so they are never blocked by it.
        if (Hit(ui.m_LoadingBg) && !Over(t, ui.m_LoadingBg.transform))
            return true;
        foreach (Transform panel in ui.m_WindowPanels)
            for (int i = 0; i < panel.childCount; i++)
            {
                Transform window = panel.GetChild(i);
                // The bag window never blocks. The window itself is excluded so that clicking a
                // window object is not blocked by itself.
                if (window.gameObject.activeSelf && window.GetComponent<Window_Bag>() == null && t != window && !Over(t, window))
                    return true;
            }
        return false;
    }

    // a 画在 b 上面：UIRoot 里按层级先后，子物体在父物体之上
    static bool Over(Transform a, Transform b)
    {
        // Worked example: "0012.0003." compares above "0012." because a longer string with the
        // same prefix sorts later. "0005." sorts below "0012.", so later siblings are drawn above
        // earlier ones.
        return string.CompareOrdinal(Order(a), Order(b)) > 0;
    }

    static string Order(Transform t)
    {
        string order = "";
        // The loop stops at the root, so the root adds nothing. Four digits keep lexical order
        // equal to numeric order while sibling indices stay under 10000.
        for (; t.parent != null; t = t.parent)
            order = t.GetSiblingIndex().ToString("D4") + "." + order;
        return order;
    }

    static void Click(GameObject go, string name)
    {
        go = Receiver(go, name);
        if (go != null)
            Press(go);
    }

    static void Press(GameObject go)
    {
        // 鼠标在物体处按下、松开，松开那一帧送出点击
        StandIn.SetMouse(go.transform.position, true);
        StandIn.Step();
        StandIn.SetMouse(go.transform.position, false);
        // ExecuteEvents.Execute calls only click handlers on go itself, so the Button or other
        // handler must sit on that object.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = go.transform.position }, ExecuteEvents.pointerClickHandler);
    }

    static void Drag(GameObject go, string name, Vector2 delta)
    {
        go = Receiver(go, name);
        if (go == null)
            return;
        // The full delta goes through a single drag event between one begin and one end. Unlike
        // Press, no frame is stepped.
        PointerEventData data = new PointerEventData(EventSystem.current) { position = go.transform.position, delta = delta };
        ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
    }

    static void Call(Transform root, string target, string argument)
    {
        // 按钮带着的处理函数只能按那个按钮（有几个时按点得到的那个）
        List<string[]> buttons = s_Carried.FindAll(c => c[0] == (argument == null ? target : target + " " + argument));
        if (buttons.Count > 0)
        {
            GameObject button = null;
            foreach (string[] b in buttons)
                button = button ?? Clickable(root, b[1]);
            Click(button, buttons[0][1]);
            return;
        }
        string[] parts = target.Split('.');
        // The target must be exactly TYPE.METHOD. The first enabled behaviour with that type name
        // under an active parent is used.
        MonoBehaviour mb = parts.Length == 2 ? FindActive(root, t => Array.Find(t.GetComponents<MonoBehaviour>(), c => c.enabled && c.GetType().Name == parts[0])) : null;
        // Only public instance methods with no parameters, or with a single int when an argument
        // is given, are found.
        MethodInfo method = mb == null ? null : mb.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, null,
            argument == null ? Type.EmptyTypes : new[] { typeof(int) }, null);
        // Direct calls still go through Receiver. A redirect to the pop mask presses the mask
        // instead, and a covered target does nothing.
        GameObject go = method == null ? null : Receiver(mb.gameObject, target);
        if (method == null)
            Console.WriteLine("no such handler: " + target);
        else if (go != null && go != mb.gameObject)
            Press(go);
        else if (go != null)
        {
            // int.Parse runs while the arguments are built, before Invoke, so a bad number raises
            // FormatException directly. Exceptions from the handler arrive wrapped and are logged
            // by their inner exception.
            try { method.Invoke(mb, argument == null ? null : new object[] { int.Parse(argument) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (FormatException) { Console.WriteLine("not a number: " + argument); }
        }
    }

    static T FindActive<T>(Transform t, Func<Transform, T> match) where T : class
    {
        // An inactive object cuts off its whole subtree, because activeInHierarchy is false for
        // all of its children too.
        if (!t.gameObject.activeInHierarchy)
            return null;
        T found = match(t);
        for (int i = 0; found == null && i < t.childCount; i++)
            found = FindActive(t.GetChild(i), match);
        return found;
    }
}
