using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests : GameTest
{
    public BagTests()
    {
        // Runs after the GameTest constructor has already booted the game to the start screen; the
        // window texts asserted below are English strings.
        GameDataManager.Language = 2;
    }

    static BagItem Get(string Name)
    {
        // Passes false as the second argument, while the one-argument call in the first case shows
        // a floating icon that reaches the slot only after a delay; callers click the returned
        // slot straight away.
        return Bag.GetItem(GameDataManager.GetItemInfo(Name), false);
    }

    [Fact]
    public void GetFliesToTheSlotThenSelectUseAndDelete()
    {
        // Fixes the list offset and the pointer before the item arrives, then steps one frame so
        // the floating copy exists when it is looked up.
        Bag.m_VerticalTrans.localPosition = new Vector3(40, -900, 0);
        StandIn.SetMouse(new Vector2(300, 500), false);
        StandIn.Step();
        BagItem key = Bag.GetItem(GameDataManager.GetItemInfo("M5Key"));
        StandIn.Step();
        // During the flight the slot's icon and trigger are disabled, so the slot shows nothing
        // and takes no clicks until the floating copy lands.
        Image fly = Bag.transform.Find("Floating(Clone)").GetComponent<Image>();
        Assert.True(fly.enabled && !key.m_Icon.enabled && !key.m_Trigger.enabled);
        Assert.Equal(key.m_Info.m_Sprite, fly.sprite);
        // 0.6 s covers the flight: the copy then sits exactly on the slot icon, is disabled, and
        // hands the display back to the slot.
        StandIn.Run(0.6f);
        Assert.Equal(key.m_IconTrans.position, fly.transform.position);
        Assert.True(!fly.enabled && key.m_Icon.enabled && key.m_Trigger.enabled);

        // A first click selects the item and scales its icon to 1.2; a second click on the same
        // item deselects it and restores scale 1.
        Click(key);
        Assert.Equal(key, Bag.m_SelectedItem);
        Assert.Equal(Vector3.one * 1.2f, key.m_IconTrans.localScale);
        Click(key);
        Assert.Null(Bag.m_SelectedItem);
        Assert.Equal(Vector3.one, key.m_IconTrans.localScale);
        Click(key);
        // UseItem with no argument removes the selected item, hides its slot and clears the
        // selection; UseItem(false) below keeps both the item and its selection.
        Bag.UseItem();
        Assert.False(Bag.ContainsItem("M5Key") || key.gameObject.activeSelf);
        Assert.Null(Bag.m_SelectedItem);

        BagItem iron = Get("M5Iron1");
        // The slot freed by M5Key is reused for the next item, so the same BagItem object comes
        // back.
        Assert.Same(key, iron);
        Click(iron);
        Bag.UseItem(false);
        Assert.True(Bag.ContainsItem("M5Iron1") && Bag.IsSelect("M5Iron1"));
        Bag.DeleteItem("M5Iron1");
        Assert.False(Bag.ContainsItem("M5Iron1") || iron.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SelectingOnePartThenTheOtherCombinesAndRecordsTheStep()
    {
        // Mission 2 is started so the combination has a mission whose step counter it can advance.
        GameManager.Instance.StartMission(MissionName.Mission2);
        BagItem ball = Get("M2WoolBall"), bone = Get("M2FishBone"), pen = Get("M7Pen");
        // Clicking bone then pen moves the selection to the pen and leaves the bone in the bag, so
        // these two don't combine.
        Click(bone);
        Click(pen);
        Assert.Equal(pen, Bag.m_SelectedItem);
        Assert.True(Bag.ContainsItem("M2FishBone"));
        // Bone then ball combine: both parts leave the bag, M2Guitar takes their place, the
        // selection clears and the mission's m_StepNow becomes 2.
        Click(bone);
        Click(ball);
        Assert.False(Bag.ContainsItem("M2WoolBall") || Bag.ContainsItem("M2FishBone"));
        Assert.True(Bag.ContainsItem("M2Guitar"));
        Assert.Null(Bag.m_SelectedItem);
        Assert.Equal(2, MissionManager.Instance.m_MissionNow.m_StepNow);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void CloseUpOpensByTipOrSplitItemsAndSplitsOnItsIcon()
    {
        BagItem paper = Get("M8Paper"), block = Get("M7Block"), pen = Get("M7Pen");
        // Clicking the paper opens the close-up with the paper's sprite. Its big icon button
        // changes nothing for the paper, and a second click on the paper closes the close-up and
        // deselects.
        Click(paper);
        Assert.True(Bag.m_CSIcon.enabled && Bag.m_CSBg.enabled);
        Assert.Equal(paper.m_Info.m_Sprite, Bag.m_CSIcon.sprite);
        Bag.Btn_BigIconClick();
        Assert.True(Bag.ContainsItem("M8Paper") && Bag.m_CSIcon.enabled);
        Click(paper);
        Assert.False(Bag.m_CSIcon.enabled || Bag.m_CSBg.enabled);
        Assert.Null(Bag.m_SelectedItem);
        // Selecting another item while the close-up is open hides the close-up and moves the
        // selection to the pen.
        Click(paper);
        Click(pen);
        Assert.False(Bag.m_CSIcon.enabled);
        Assert.Equal(pen, Bag.m_SelectedItem);

        Click(block);
        Assert.Equal(block.m_Info.m_Sprite, Bag.m_CSIcon.sprite);
        // Btn_CloseBig hides the close-up and also clears the selection.
        Bag.Btn_CloseBig();
        Assert.False(Bag.m_CSIcon.enabled);
        Assert.Null(Bag.m_SelectedItem);
        Click(block);
        // For the block the big icon splits it: the block and the close-up go away and M7Nail
        // appears, with the pen untouched.
        Bag.Btn_BigIconClick();
        // 拆出的钉子占着积木的格子，下一个物品另用一格
        Get("M5Key");
        Assert.False(Bag.ContainsItem("M7Block") || Bag.m_CSIcon.enabled);
        Assert.True(Bag.ContainsItem("M7Nail") && Bag.ContainsItem("M7Pen"));
        Assert.Null(Bag.m_SelectedItem);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ABagPopItemOpensItsPopAndClosesIt()
    {
        // A bag item with its own popup creates it under the pop panel as M6Control(Clone) and
        // tells it which item opened it.
        BagItem control = Get("M6Control");
        Click(control);
        BagPopBase pop = UIRoot.Instance.m_PopPanel.Find("M6Control(Clone)").GetComponent<BagPopBase>();
        Assert.True(pop.gameObject.activeSelf);
        Assert.Equal("M6Control", pop.m_BagItemName);
        Assert.Equal(control, Bag.m_SelectedItem);
        // Clicking the selected item again hides the popup and deselects. The third click shows
        // the same instance again, and its close button also clears the selection.
        Click(control);
        Assert.False(pop.gameObject.activeSelf);
        Assert.Null(Bag.m_SelectedItem);
        Click(control);
        Assert.True(pop.gameObject.activeSelf);
        pop.Btn_Close();
        Assert.False(pop.gameObject.activeSelf);
        Assert.Null(Bag.m_SelectedItem);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TheCubeLockSkipPaysItsTipsRefusesWhenShortAndIsFreeOncePaid()
    {
        // Saves mission 8 and 2 tips first. The skip button stays hidden until the cube door is
        // clicked, which shows it with the price X3.
        GameDataManager.Mission = 8;
        GameDataManager.TipCount = 2;
        Play("click Btn_Start", "wait 15");
        Assert.False(Bag.m_SkipGo.activeSelf || Bag.m_SkipBg.activeSelf);
        Play("click CubeDoor");
        Assert.True(Bag.m_SkipGo.activeSelf && Bag.m_SkipBg.activeSelf && Bag.m_SkipText.enabled);
        Assert.Equal("X3", Bag.m_SkipText.text);
        // With 2 tips the price of 3 can't be paid: a confirm window says so, no poster is given,
        // and accepting it opens the store.
        Play("call Window_Bag.Btn_Skip");
        Assert.Equal("Not enough tips", Window<Window_CW>(WindowName.Window_CW).m_CWTitleText.text);
        Assert.False(Bag.ContainsItem("M8Poster"));
        Play("call Window_CW.Btn_CWYes");
        Assert.True(Window<Window_Store>(WindowName.Window_Store).gameObject.activeSelf);

        // With 4 tips the skip pays 3, leaving 1, gives M8Poster and hides the skip button.
        GameDataManager.TipCount = 4;
        Play("call Window_Store.Btn_Close", "call Window_Bag.Btn_Skip");
        Assert.True(Bag.ContainsItem("M8Poster"));
        Assert.Equal("1", Bag.m_TipCount.text);
        Assert.False(Bag.m_SkipGo.activeSelf);

        // Back to the title and into mission 8 again: the lock now shows no price or background,
        // and skipping gives the poster while the count stays at 1.
        Play("call Window_Bag.Btn_Home", "call Window_CW.Btn_CWYes", "click Btn_Start", "wait 15", "click CubeDoor");
        Assert.False(Bag.m_SkipText.enabled || Bag.m_SkipBg.activeSelf);
        Play("call Window_Bag.Btn_Skip");
        Assert.True(Bag.ContainsItem("M8Poster"));
        Assert.Equal(1, GameDataManager.TipCount);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SettingsMenuTogglesSoundOpensLinksAndGoesHome()
    {
        GameManager.Instance.StartMission(MissionName.Mission2);
        Image sound = Bag.m_Settings[1];
        // The sound button's colour is cleared first so the open animation's fade to alpha 1 shows
        // in the assertion; each menu animation is given 0.2 s.
        sound.color = Color.clear;
        Bag.Btn_Setting();
        StandIn.Run(0.2f);
        // When open, the first entry sits at y -300, the sound button is opaque and clickable, and
        // the close trigger is on; closing reverses all three.
        Assert.Equal(-300, Bag.m_Settings[0].rectTransform.anchoredPosition.y, 3);
        Assert.Equal(1, sound.color.a, 3);
        Assert.True(Bag.m_CloseSettingTrigger.enabled && sound.raycastTarget);
        Bag.Btn_CloseSetting();
        StandIn.Run(0.2f);
        Assert.Equal(0, Bag.m_Settings[0].rectTransform.anchoredPosition.y, 3);
        Assert.Equal(0, sound.color.a, 3);
        Assert.False(Bag.m_CloseSettingTrigger.enabled || sound.raycastTarget);

        // sources[0] plays effects and sources[1] the music, as the clip names checked below show.
        AudioSource[] sources = GameManager.Instance.GetComponents<AudioSource>();
        Bag.Btn_Sound();
        Assert.False(GameDataManager.IsOpenSound);
        Assert.Equal(Bag.m_SoundSprites[1], sound.sprite);
        Bag.Btn_Setting();
        // With sound off, pressing the settings button plays nothing; turning sound back on plays
        // the button effect and bgm_normal.
        Assert.False(sources[0].isPlaying || sources[1].isPlaying);
        Bag.Btn_Sound();
        Assert.True(GameDataManager.IsOpenSound);
        Assert.Equal(Bag.m_SoundSprites[0], sound.sprite);
        Assert.True(sources[0].isPlaying && sources[1].isPlaying);
        Assert.Equal(SoundName.effect_button, sources[0].clip.name);
        Assert.Equal(SoundName.bgm_normal, sources[1].clip.name);

        // The link buttons are checked through the OpenURL lines that StandIn records; after them
        // the menu opened above is found closed again.
        Bag.Btn_Like();
        Bag.Btn_MoreGame();
        Assert.Contains("OpenURL " + AppConst.LikeUrl, StandIn.Logs);
        Assert.Contains("OpenURL " + AppConst.MoreGameUrl, StandIn.Logs);
        Assert.False(Bag.m_CloseSettingTrigger.enabled || sound.raycastTarget);

        // Home asks first: the mission stays Mission2 until the confirm window's yes is pressed,
        // which returns to MissionBegin.
        Bag.Btn_Home();
        Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
        Assert.StartsWith("Back to the title screen?", cw.m_CWContent.text);
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
        cw.Btn_CWYes();
        Assert.Equal(MissionName.MissionBegin, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TipsAndTheSoundSettingShowInTheBagOfANewRun()
    {
        // Stores 7 tips and sound off, then starts a fresh engine on the same data folder, setting
        // persistentDataPath again after StandIn.Reset. The bag of the new run is expected to show
        // both values.
        GameDataManager.TipCount = 7;
        GameDataManager.IsOpenSound = false;
        StandIn.Reset();
        Application.persistentDataPath = m_DataPath;
        Program.Boot();
        StandIn.Run(0.5f);
        Assert.Equal("7", Bag.m_TipCount.text);
        Assert.Equal(Bag.m_SoundSprites[1], Bag.m_Settings[1].sprite);
        Assert.Empty(StandIn.Exceptions);
    }
}
