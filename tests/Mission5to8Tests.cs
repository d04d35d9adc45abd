/*
 * Plays missions five to eight through to success, with a second test for mission 7 that covers
 * running out of time. Each test sets GameDataManager.Mission before Start so that Start goes
 * straight to its mission. The tests then drive the scene with Play steps and check step counters
 * (m_StepNow, m_StepComplete), bag contents, and the trigger raycast flags that decide what can be
 * clicked next. Popups opened during a mission are fetched with Top<T>() so their own fields can
 * be inspected. The successful runs end in AssertSuccess, which also checks the stored mission
 * number that the success advanced to.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Mission5to8Tests : GameTest
{
    static void AssertSuccess(int next)
    {
        // Requires the success result to be showing and the failure result not to be showing, the
        // stored mission to equal next, and no exception to have been recorded.
        Assert.True(Result(true) && !Result(false));
        Assert.Equal(next, GameDataManager.Mission);
        Assert.Empty(StandIn.Exceptions);
    }

    // 每个键点几下
    static string[] Press(params int[] Times)
    {
        // Builds the clicks key by key in index order. For example, Press(1, 3, 1, 4) gives one
        // click on m_Triggers[0], three on [1], one on [2] and four on [3]. A count of 0 adds
        // nothing for that key.
        return Times.SelectMany((n, i) => Enumerable.Repeat("click m_Triggers[" + i + "]", n)).ToArray();
    }

    [Fact]
    public void Mission5KeyIronsDoorLockAndOut()
    {
        GameDataManager.Mission = 5;
        Play("click Btn_Start", "wait 10");
        Mission5 m = Now<Mission5>();
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        // The first SetM5Key click comes before the key is held. The placement that counts is the
        // one after the key is selected from the bag, and 12 seconds later the door key is
        // transparent and m_StepNow is 3.
        Play("click SetM5Key", "click GetM5Key", "wait 0.6", "click M5Key", "click SetM5Key", "wait 12");
        Assert.Equal(0, m.m_DoorKey.color.a);
        Assert.Equal(3, m.m_StepNow);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        // The robot, turnip, hole and iron are clicked, the two mask clicks close the popups that
        // opened, and the second iron is collected. Together these take m_StepNow to 5.
        Play("click Robocon", "click m_Turnips[0]", "click m_HoleTriggers[0]", "click m_Iron", "wait 0.6", "click m_PopCloseMask", "click m_PopCloseMask", "click GetM5Iron2", "wait 0.6");
        Assert.Equal(5, m.m_StepNow);
        // The first trigger click happens empty-handed. With M5Iron1 placed, the first iron shows,
        // but the door lock stays closed and step 5 is not complete yet.
        Play("click m_SetIronTrigger", "click M5Iron1", "click m_SetIronTrigger");
        Assert.True(m.m_Irons[0].enabled);
        Assert.False(m.m_DoorLockTrigger[0].raycastTarget || m.m_StepComplete[5]);
        Play("click M5Iron2", "click m_SetIronTrigger");
        // Only with both irons placed is step 5 complete. The door lock trigger then opens, and
        // the iron trigger stops taking clicks.
        Assert.True(m.m_DoorLockTrigger[0].raycastTarget && m.m_StepComplete[5] && !m.m_SetIronTrigger.raycastTarget);

        // 一个键连着转下一个：0 转四下回到原样，0 和 1 各一下是 121
        Play("click m_DoorLockTrigger[0]", "wait 0.5");
        Pop5DoorLock door = Top<Pop5DoorLock>();
        // Four presses on key 0 bring it back to where it started, so neither step 6 nor success
        // follows from the door click.
        Play(Press(4));
        Play("wait 0.5", "click Door");
        Assert.False(m.m_StepComplete[6] || Result(true));
        Play("click m_Triggers[0]", "click m_Triggers[1]", "wait 0.5");
        // One press each on keys 0 and 1 completes step 6. The lock retires its third key and
        // closes.
        Assert.True(m.m_StepComplete[6] && !door.m_Triggers[2].raycastTarget && !door.gameObject.activeSelf);
        Assert.Equal(new[] { 1, 2, 1 }, door.m_MyKey);
        Play("wait 10", "click Door", "wait 4.9");
        // Success must not show 4.9 seconds after the door click, but it must show 0.2 seconds
        // later.
        Assert.False(Result(true));
        Play("wait 0.2");
        AssertSuccess(6);
    }

    [Fact]
    public void Mission6KeysRemoteColoursKitchenFountainCan()
    {
        GameDataManager.Mission = 6;
        Play("click Btn_Start", "wait 10");
        Mission6 m = Now<Mission6>();
        Play("click GetM6Key1", "click GetM6Key2", "click GetM6Control", "wait 0.6", "click M6Key1", "click SetM6Key1", "click M6Key2", "click SetM6Key2");
        // Both keys are used up when placed.
        Assert.False(Bag.ContainsItem("M6Key1") || Bag.ContainsItem("M6Key2"));
        Play("click LeftRoomDoor", "wait 10", "call Mission6.Btn_PanelClose");
        Assert.Equal(7, m.m_StepNow);
        // 遥控器弹窗上的键开机器人，遥控器留着
        Play("click M6Control", "click OpenRobot", "wait 2");
        // Pressing the robot button uses the remote without consuming it, and the bag selection is
        // cleared afterwards.
        Assert.True(Bag.ContainsItem("M6Control") && Bag.m_SelectedItem == null);
        // The precision argument 1 compares the robot's height to 55 rounded to one decimal place.
        Assert.Equal(55, m.m_RobotTrans.anchoredPosition.y, 1);
        Assert.Equal(8, m.m_StepNow);

        Play("click OpenTV1", "click LeftRoomDoor", "click Colours", "click m_Triggers[0]", "click m_Triggers[1]", "click m_Triggers[1]");
        // After trigger 0 once and trigger 1 twice, the screen is still off. It only lights when
        // the TV is opened again after the panels are closed, and that also completes step 10.
        Assert.False(m.m_Screens[0].enabled);
        Play("click m_PopCloseMask", "call Mission6.Btn_PanelClose", "click OpenTV1");
        Assert.True(m.m_isColorFinish && m.m_Screens[0].enabled && m.m_StepComplete[10]);
        Play("click m_Screens[0]", "click GetM6Pork", "click GetM6Vagetables", "click GetM6Tomato", "click GetM6Bread", "wait 0.6", "click Kitchen");
        // Collecting the four foods and entering the kitchen takes m_StepNow to 14.
        Assert.Equal(14, m.m_StepNow);
        // 遥控器：四下的键号相乘是 18
        Play("click M6Control", "click m_Triggers[1]", "click m_Triggers[1]", "click m_Triggers[2]", "click m_Triggers[3]");
        BagPop6Control control = Top<BagPop6Control>();
        // The first entry is 1 × 1 × 2 × 3 = 6, which is wrong. Key 0 stops taking clicks and
        // screen 1 stays off. After 0.6 seconds, 1 × 2 × 3 × 3 = 18 lights screen 1, turns off
        // screen 0, closes the popup and moves m_StepNow to 15.
        Assert.False(control.m_Triggers[0].raycastTarget || m.m_Screens[1].enabled);
        Play("wait 0.6", "click m_Triggers[1]", "click m_Triggers[2]", "click m_Triggers[3]", "click m_Triggers[3]");
        Assert.True(m.m_Screens[1].enabled && !m.m_Screens[0].enabled && !control.gameObject.activeSelf);
        Assert.Equal(15, m.m_StepNow);

        Play("click Kitchen", "call Pop6Kitchen.Btn_SetSeasoning 1", "call Pop6Kitchen.Btn_Finish", "call Pop6Kitchen.Btn_SetFood", "wait 0.6");
        Pop6Kitchen kitchen = Top<Pop6Kitchen>();
        // Seasoning, finishing and then serving with no food added makes no hamburger and leaves
        // the cooked flag unset.
        Assert.False(kitchen.m_Hamburger.enabled || m.m_isCookedFoodFinish);
        // 627819：猪肉 调料2 蔬菜 番茄 调料1 面包
        Play("click M6Pork", "call Pop6Kitchen.Btn_SetFood", "call Pop6Kitchen.Btn_SetSeasoning 2", "click M6Vagetables", "call Pop6Kitchen.Btn_SetFood",
            "click M6Tomato", "call Pop6Kitchen.Btn_SetFood", "call Pop6Kitchen.Btn_SetSeasoning 1", "click M6Bread", "call Pop6Kitchen.Btn_SetFood",
            "call Pop6Kitchen.Btn_Finish", "call Pop6Kitchen.Btn_SetFood");
        Assert.True(kitchen.m_Hamburger.enabled && m.m_isCookedFoodFinish);
        // Cooking uses up the remote and the bread.
        Assert.False(Bag.ContainsItem("M6Control") || Bag.ContainsItem("M6Bread"));

        Play("click Fountain", "click Fountain", "call Pop6Fountain.Btn_SwitchClick 1", "call Pop6Fountain.Btn_SwitchClick 1", "wait 0.5", "click m_GetTrigger");
        Pop6Fountain fountain = Top<Pop6Fountain>();
        // Two fountain clicks and two presses on switch 1 fill no water, so the get trigger yields
        // no can.
        Assert.False(fountain.m_Water.fillAmount > 0 || Bag.ContainsItem("M6Can"));
        foreach (char c in "00100110")
            Play("call Pop6Fountain.Btn_SwitchClick " + c);
        Play("wait 0.5");
        Assert.True(fountain.m_Water.fillAmount == 1 && !fountain.m_Trigger[0].raycastTarget);
        Play("click m_PopCloseMask", "call Mission6.UPMask", "wait 1");
        // UPMask leaves jump frame 3 fully shown and frame 0 hidden. DownMask swaps them back.
        Assert.True(m.m_CatJump[3].color.a == 1 && m.m_CatJump[0].color.a == 0);
        Play("call Mission6.DownMask", "wait 1");
        Assert.True(m.m_CatJump[0].color.a == 1 && m.m_CatJump[3].color.a == 0);
        Play("click Fountain", "click m_GetTrigger");
        Assert.True(Bag.ContainsItem("M6Can"));
        Play("wait 40");
        // Forty seconds after the can is taken, the dog and the first standing cat are hidden, and
        // the mission has succeeded with 7 stored.
        Assert.False(m.m_DogStand.enabled || m.m_CatStand[0].enabled);
        AssertSuccess(7);
    }

    [Fact]
    public void Mission7WaitingTooLongBringsTheShoeAndRestartBringsTheCatBack()
    {
        GameDataManager.Mission = 7;
        Play("click Btn_Start", "wait 15");
        Mission7 m = Now<Mission7>();
        // By 15 seconds, the target and the bag are showing and input is no longer blocked.
        Assert.True(m.m_Target.gameObject.activeSelf && Bag.gameObject.activeSelf && !UIRoot.Instance.m_LoadingBg.raycastTarget);
        Play("wait 40");
        // At 55 seconds the cat is not dead and no shoe is showing. By 70 seconds it has died and
        // only the failure result is showing.
        Assert.False(m.m_Die || m.m_Shoe.enabled);
        Play("wait 15");
        Assert.True(m.m_Die && Result(false) && !Result(true));
        Assert.True(!m.m_Cats1[0].activeSelf && m.m_Cats2[6].activeSelf);

        Play("call Window_Result.Btn_Restart", "wait 1");
        // Within a second of restarting, the same Mission7 instance is back in its starting state.
        // The cats are reset, the death flag is cleared, and the time slider is above 0.9 again.
        Assert.True(m.m_Cats1[0].activeSelf && !m.m_Cats2[6].activeSelf && !m.m_Die && !Result(false));
        Assert.True(m.m_TimeSlider.value > 0.9f && Now<Mission7>() == m);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission7DeskShelfGiftDoorPaintWindowThenOutWithoutAndWithTheUmbrella()
    {
        GameDataManager.Mission = 7;
        // 雨伞碰了台灯才够得着摇杆
        Play("click Btn_Start", "wait 15", "click m_GetRockerTrigger", "call Mission7.Btn_GetUmbrealla", "wait 0.6", "click M7Umbrealla", "click m_SetUmbrealla",
            "wait 0.5", "click m_GetRockerTrigger", "wait 0.6", "click M7Rocker", "click m_SetRockerTrigger");
        Mission7 m = Now<Mission7>();
        // Placing the rocker takes m_StepNow to 4.
        Assert.Equal(4, m.m_StepNow);
        // The rocker drag directions decide the outcome. An up drag followed by a left drag leaves
        // the desk popup open, while up then right, followed by Btn_Up, closes it with the desk at
        // height 220 and step 4 complete.
        Play("call Mission7.Btn_Desk", "wait 1", "call Mission7.Btn_OpenDesk", "drag Rocker 0 60", "drag Rocker -60 0");
        Assert.True(m.m_PopDesk.gameObject.activeSelf);
        Play("drag Rocker 0 60", "drag Rocker 60 0", "wait 1.2", "call Mission7.Btn_Up", "wait 0.6");
        Assert.True(m.m_DeskTrans.sizeDelta.y == 220 && !m.m_PopDesk.gameObject.activeSelf);
        Assert.True(m.m_Cats1[2].activeSelf && m.m_StepComplete[4]);

        Play("click Door", "call Mission7.Btn_OpenGift", "click m_Triggers[0]", "click m_Triggers[1]", "click m_Triggers[1]", "click m_PopCloseMask", "call Mission7.Btn_GetPen");
        // The gift lock is opened and the pen taken, but panel 2 stays hidden and no key is in the
        // bag yet.
        Assert.False(m.m_Panel2.gameObject.activeSelf || Bag.ContainsItem("M7Key"));
        // 书的号码首尾相接：52 43 断了，52 24 43 39 通
        Play("call Mission7.Btn_OpenBookShelf", "click m_Triggers[5]", "click m_Triggers[6]");
        // The book shelf popup is cast to LockBase to reach its keys. After the broken pairing,
        // key 5 stops taking clicks until the 0.6-second wait ends.
        Assert.False(((LockBase)m.m_PopBookShelf).m_Triggers[5].raycastTarget);
        Play("wait 0.6", "click m_Triggers[5]", "click m_Triggers[0]", "click m_Triggers[6]", "click m_Triggers[7]", "click m_PopCloseMask", "call Mission7.Btn_OpenDoorLock", "wait 0.2");
        Play(Press(4));
        Play("wait 0.5", "click m_Triggers[1]", "click m_Triggers[3]", "click m_Triggers[0]", "click m_Triggers[2]");
        // After four presses on key 0 and then keys 1, 3, 0 and 2, the door lock closes and
        // m_StepNow is 9.
        Assert.True(!m.m_PopDoorLock.gameObject.activeSelf && m.m_StepNow == 9);

        Play("wait 0.5", "call Mission7.Btn_Desk", "wait 1", "click Door");
        // After the desk is raised again, Door does not open panel 2 until the rocker is driven
        // the other way.
        Assert.False(m.m_Panel2.gameObject.activeSelf);
        Play("call Mission7.Btn_OpenDesk", "drag Rocker 0 -60", "drag Rocker 60 0", "wait 1.2", "click Door", "call Mission7.Btn_Bed", "wait 0.7",
            "call Mission7.Btn_GetPillow", "click m_GetHandleTrigger", "click m_GetNailTrigger", "wait 0.6", "call Mission7.Btn_BedUp", "wait 0.7", "call Mission7.Btn_OpenPaint",
            "drag m_Paint 0 60", "drag m_Paint 0 -60", "click m_Nail", "wait 0.6", "click m_PopCloseMask", "call Mission7.Btn_InCylider", "wait 23");
        // The chain from the bed to the cylinder ends, after the 23-second wait, at step 13 with
        // the pillow and the block in the bag.
        Assert.True(m.m_StepNow == 13 && Bag.ContainsItem("M7Pillow") && Bag.ContainsItem("M7Block"));
        // 积木拆出钉子；回第一个房间拿钥匙
        Play("click M7Block", "call Window_Bag.Btn_BigIconClick", "wait 0.6", "call Mission7.Btn_Bed", "wait 0.7", "call Mission7.Btn_Back", "call Mission7.Btn_OpenDesk",
            "drag Rocker 0 60", "drag Rocker 60 0", "wait 1.2", "call Mission7.Btn_Up", "wait 0.6", "click m_GetKeyTrigger", "wait 0.6", "call Mission7.Btn_Desk", "wait 1",
            "call Mission7.Btn_OpenDesk", "drag Rocker 0 -60", "drag Rocker 60 0", "wait 1.2", "click Door");
        // Taking the block apart and fetching the key from the first room takes m_StepNow to 15
        // with the key in the bag.
        Assert.True(m.m_StepNow == 15 && Bag.ContainsItem("M7Key"));
        Play("click M7Pillow", "call Mission7.Btn_WindowSide", "call Mission7.Btn_WindowSide", "wait 0.7", "click m_WindowOpen", "click m_WindowClose");
        Assert.Equal(LanguageManager.Instance.GetText("10081"), UIRoot.Instance.m_TopText.text);
        // The pillow at the window side and the window opened and closed show text 10081, move
        // m_StepNow to 16 and close the window popup.
        Assert.True(m.m_Cats2[4].activeSelf && m.m_StepNow == 16 && !m.m_PopWindow.gameObject.activeSelf);
        Play("click M7Umbrealla", "click m_WindowClose", "wait 1");
        // Using the umbrella on the closed window disables it and completes step 16.
        Assert.True(!m.m_WindowClose.enabled && m.m_StepComplete[16]);
        Play("click m_WindowOpen", "click M7Handle", "click SetM7Handle", "click M7Nail", "click SetM7Nail", "click m_OutTrigger");
        // With only the handle and one nail placed, the way out is not open yet and the exit
        // animation is not running.
        Assert.False(m.m_OutTrigger.raycastTarget || m.m_Anim2[0].gameObject.activeSelf);
        Play("click M7Nail", "click SetM7Nail", "click M7Key", "click SetM7Key", "click m_PopCloseMask");
        // The second nail and the key open the way out and take m_StepNow to 18.
        Assert.True(m.m_OutTrigger.raycastTarget && m.m_Nails[1].enabled && m.m_StepNow == 18);

        Play("click m_OutTrigger", "wait 5");
        // Going out without the umbrella kills the cat within 5 seconds. Restart keeps the cat at
        // the window and the bag showing, and going out with the umbrella ends in success with 8
        // stored.
        Assert.True(m.m_Die && Result(false));
        Play("call Window_Result.Btn_Restart");
        Assert.True(m.m_Cats2[4].activeSelf && Bag.gameObject.activeSelf);
        Play("click M7Umbrealla", "click m_OutTrigger", "wait 6");
        Assert.False(m.m_Die);
        AssertSuccess(8);
    }

    [Fact]
    public void Mission8WinesScreenCodesCubeDoorPosterAndFinish()
    {
        GameDataManager.Mission = 8;
        Play("click Btn_Start", "wait 15");
        Mission8 m = Now<Mission8>();
        // By 15 seconds the bag is showing and input is unblocked.
        Assert.True(Bag.gameObject.activeSelf && !UIRoot.Instance.m_LoadingBg.raycastTarget);

        Play("click GetM8Wine4", "click GetM8Wine1", "click Screen");
        Pop8ScreenLock screen = Top<Pop8ScreenLock>();
        Play(Press(1));
        Play("call Pop8ScreenLock.Btn_OrderWine");
        // A single press on key 0 before ordering brings out the first wine and closes the screen
        // popup.
        Assert.True(screen.m_GetWines[0].enabled && !screen.gameObject.activeSelf);
        Play("click GetM8Wine1", "click Screen");
        Play(Press(1, 3, 1, 4));
        Play("call Pop8ScreenLock.Btn_OrderWine");
        Play(Press(2, 7, 9, 6));
        Play("call Pop8ScreenLock.Btn_OrderWine");
        // Ordering 1314 and then 2796 brings out the third wine. The popup stays open, and step 10
        // is still not complete at this point.
        Assert.True(screen.m_GetWines[2].enabled && screen.gameObject.activeSelf && !m.m_StepComplete[10]);
        Play("click m_PopCloseMask", "click GetM8Wine3", "wait 0.6", "click M8Wine1", "click m_SetWineTrigger");
        Assert.Equal(4, m.m_StepNow);
        // Serving wine 1 makes the owner angry and moves m_StepNow to 4. The wine is used up but
        // no paper is given.
        Assert.True(m.m_Angry.enabled && !Bag.ContainsItem("M8Wine1") && !Bag.ContainsItem("M8Paper"));
        Play("click M8Wine3", "click m_SetWineTrigger");
        // Serving wine 3 gives the paper and the blue flower and completes step 4.
        Assert.True(Bag.ContainsItem("M8Paper") && Bag.ContainsItem("M8BlueFlower") && m.m_StepComplete[4]);

        Play("click GetM8FishRope", "wait 0.6", "click M8FishRope", "click m_FishRope", "wait 2", "click m_Plates[1]", "wait 0.6", "click M8Fish", "click SetM8Fish");
        // The rope, the plate and the fish turn the TV on, use up the fish and take m_StepNow to
        // 9.
        Assert.True(m.m_TV.enabled && !Bag.ContainsItem("M8Fish") && m.m_StepNow == 9);

        Play("click CubeDoor", "click m_Triggers[0]");
        Assert.False(Bag.ContainsItem("M8Poster"));
        Play("click m_Triggers[4]");
        // Trigger 0 alone gives nothing. Trigger 4 gives the poster, shows item sprite 6 on the
        // fifth cube and moves m_StepNow to 10.
        Assert.True(Bag.ContainsItem("M8Poster") && m.m_Pop8DoorLock.m_mainMagicCubes[4].sprite == m.m_Pop8DoorLock.m_ItemSprites[6]);
        Assert.Equal(10, m.m_StepNow);
        Play("click m_PopCloseMask", "click M8Poster", "click SetM8Poster");
        // The poster slot does not accept the poster at this point, so it stays in the bag.
        Assert.True(Bag.ContainsItem("M8Poster"));

        Play("click Screen");
        Play(Press(1, 3, 1, 4));
        Play("call Pop8ScreenLock.Btn_OrderWine");
        // With step 9 behind it, the same 1314 order now completes step 10 and hides the cat
        // background.
        Assert.True(m.m_StepComplete[10] && !screen.m_CatBg.enabled);
        Play("call Pop8ScreenLock.Btn_Ok");
        Play(Press(3, 4, 4, 3));
        // The entry 3, 4, 4, 3 alone does not open the poster slot.
        Assert.False(screen.m_SetPosterTrigger.raycastTarget);
        Play("call Pop8ScreenLock.Btn_Ok", "wait 0.6");
        // Confirming the entry with Btn_Ok and waiting 0.6 seconds shows the wanted poster,
        // completes step 11 and opens the poster slot.
        Assert.True(m.m_PostWanted.color.a == 1 && m.m_StepComplete[11] && screen.m_SetPosterTrigger.raycastTarget);
        Play("click M8Poster", "click SetM8Poster", "wait 40");
        // Forty seconds after the poster is placed, the mission is marked passed and the bag is
        // hidden. Btn_Finish3 then leads to success with 9 stored.
        Assert.True(GameDataManager.IsOpassMission && !Bag.gameObject.activeSelf);
        Play("call Mission8.Btn_Finish3", "wait 0.5");
        AssertSuccess(9);
    }
}
