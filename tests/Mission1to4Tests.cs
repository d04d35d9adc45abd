/*
 * Drives missions one to four end to end through Play scripts made of click, call and timed wait
 * steps, and checks scene state between the steps. Each test presses Btn_Start, sometimes after
 * setting GameDataManager.Mission so that Start opens a later mission. It then reads the running
 * mission with Now<T>() and checks its fields. Paired waits bracket timed transitions: one
 * assertion just before a result window is due and one just after it pin when that window appears.
 * Every test ends by requiring StandIn.Exceptions to be empty, so any exception recorded during
 * the scripted play fails the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Mission1to4Tests : GameTest
{
    /// <summary>
    /// Resolves a language key through LanguageManager, so the assertions compare against whatever
    /// text the current language returns rather than against fixed strings.
    /// </summary>
    static string Text(string ID)
    {
        return LanguageManager.Instance.GetText(ID);
    }

    [Fact]
    public void Mission1DeskBarCoffeeFinishesBackToStartWithMission2()
    {
        // Half a second after Start, the first mission is running and the bag is still hidden.
        Play("click Btn_Start", "wait 0.5");
        Mission1 m = Now<Mission1>();
        Assert.False(Bag.gameObject.activeSelf);
        Play("call Mission1.Btn_OnDesk", "wait 1.1");
        // Each wait lets the interaction's animation finish. The assertion requires the animation
        // to be disabled again and the trigger to stop taking raycasts, so the same spot cannot be
        // used a second time.
        Assert.False(m.m_Anim1[1].enabled || m.m_Triggers[0].raycastTarget);
        Play("call Mission1.Btn_OnBar", "wait 0.6");
        Assert.False(m.m_Anim2[1].enabled || m.m_Triggers[1].raycastTarget);
        Play("call Mission1.Btn_DropCoffee", "wait 5");
        Assert.False(m.m_Anim4[0].enabled || m.m_Anim6[1].enabled);
        // Five seconds after the coffee drop, the mission is still Mission1. Only after another 66
        // seconds does the flow return to MissionBegin, with the stored progress at 2 and the
        // loading background no longer blocking input.
        Assert.Equal(MissionName.Mission1, Now<MissionBase>().m_MissionName);
        Play("wait 66");
        Assert.Equal(MissionName.MissionBegin, Now<MissionBase>().m_MissionName);
        Assert.Equal(2, GameDataManager.Mission);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission1FightFailsThenTheRetryWalksTheGuide()
    {
        Play("click Btn_Start", "wait 0.5");
        Mission1 m = Now<Mission1>();
        Guide guide = UIRoot.Instance.m_Guide;
        Assert.False(guide.gameObject.activeSelf);
        Play("call Mission1.Btn_Fight", "wait 4");
        // The failure result must not be showing 4 seconds after the fight starts, but it must be
        // showing by 6.5 seconds.
        Assert.False(Result(false));
        Play("wait 2.5");
        Assert.True(Result(false));
        Assert.True(m.m_CatLose.enabled);
        // Losing the first fight leaves IsGuide set. The restart below depends on this flag to
        // open the guide.
        Assert.True(GameDataManager.IsGuide);

        Play("call Window_Result.Btn_Restart", "wait 0.5");
        Assert.True(guide.gameObject.activeSelf);
        Assert.Equal(Text("guid01"), guide.m_Text.text);
        // These are the highlight positions of the three guide steps, in order. Each click on
        // m_Highlight must move it to the next position, and the third click closes the guide.
        Vector2[] steps = { new Vector2(-38, 19), new Vector2(60, 170), new Vector2(240, 170) };
        foreach (Vector2 step in steps)
        {
            Assert.Equal(step, guide.m_Highlight.GetComponent<RectTransform>().anchoredPosition);
            Play("click m_Highlight");
        }
        Assert.False(guide.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission2WoolBallAndFishBoneMakeTheGuitarThatEndsTheMission()
    {
        // Clicking the guitar slot before holding a guitar shows hint 10065 in the top text.
        GameDataManager.Mission = 2;
        Play("click Btn_Start", "wait 1.5", "click SetM2Guitar");
        Mission2 m = Now<Mission2>();
        Assert.Equal(Text("10065"), UIRoot.Instance.m_TopText.text);
        Play("click GetM2WoolBall", "wait 0.6");
        Assert.Equal(1, m.m_StepNow);
        // The fish bone needs a second click after the short wait before m_StepNow reaches 2.
        Play("click GetM2FishBone", "wait 0.6", "click GetM2FishBone");
        Assert.Equal(2, m.m_StepNow);
        // The wool ball, the fish bone and the guitar are selected in the bag, and the guitar is
        // placed on its slot. The guitar then leaves the bag, the playing pose starts, and the
        // newspaper stops taking clicks.
        Play("click M2WoolBall", "click M2FishBone", "click M2Guitar", "click SetM2Guitar", "wait 1");
        Assert.False(Bag.ContainsItem("M2Guitar"));
        Assert.True(m.m_PlayGo.activeSelf);
        Assert.False(m.m_NewsPaper.raycastTarget);
        Play("wait 12");
        Assert.True(m.m_StandGo.activeSelf && m.m_NewsPaper.raycastTarget);
        Assert.False(m.m_MioTrans.GetComponent<Image>().enabled);

        Play("click m_NewsPaper", "wait 0.6");
        Assert.False(m.m_Cats[0].enabled || m.m_StandGo.activeSelf);
        Play("click m_Cats[2]", "wait 1");
        // The success result appears between 1 and 2 seconds after the click on the third cat, and
        // mission 3 is stored as next.
        Assert.False(Result(true));
        Play("wait 1");
        Assert.True(Result(true));
        Assert.Equal(3, GameDataManager.Mission);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission3FishOpensTheExchangeThatRefusesAWrongPairAndTradesToSuccess()
    {
        GameDataManager.Mission = 3;
        // 开场时遮罩挡着，点不到鱼
        Play("click Btn_Start", "wait 1", "click GetM3Fish", "wait 11");
        Mission3 m = Now<Mission3>();
        // The 11-second wait runs past the intro, and the fish click made during it left the bag
        // without a fish.
        Assert.False(m.m_Cat1[1].enabled || Bag.ContainsItem("M3Fish"));
        Assert.Equal(Text("10069"), m.m_ChatTexts[1].text);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        // 没交出鱼，箱子里没有可以交换的东西，锁点不动
        Pop3Exchange pop = m.m_pop3Exchange;
        Play("click SuitCase", "click m_Triggers[0]");
        // m_MyKey[0] staying at 0 shows that the lock trigger ignored the click while no fish had
        // been given.
        Assert.True(pop.gameObject.activeSelf && pop.m_MyKey[0] == 0);
        Assert.Equal(Text("10070"), UIRoot.Instance.m_TopText.text);
        // The popup is closed, the fish is collected, the suitcase is opened again and the fish is
        // placed in SetM3Fish. Only then does the lock trigger open the exchange.
        Play("click m_PopCloseMask", "click GetM3Fish", "wait 0.6", "click SuitCase", "click M3Fish", "click SetM3Fish", "click m_Triggers[0]");
        Assert.True(pop.isFish && !pop.m_Triggers[0].raycastTarget && !Bag.ContainsItem("M3Fish"));
        Play("click m_DrugsBig[0]", "click m_FishsBig[0]");
        // Drug 0 paired with fish 0 breaks the mapping, so the trade is refused with text 10089.
        Assert.Equal(Text("10089"), UIRoot.Instance.m_TopText.text);
        // 药 i 换鱼 {1, 3, 2, 0}[i]
        Play("click m_FishsBig[1]", "click m_DrugsBig[1]", "click m_FishsBig[3]", "click m_DrugsBig[2]", "click m_FishsBig[2]", "click m_DrugsBig[3]");
        Assert.True(pop.gameObject.activeSelf);
        Play("click m_FishsBig[0]");
        // The last trade closes the popup and retires the suitcase trigger. The success result
        // then appears between 7 and 8 seconds later.
        Assert.False(pop.gameObject.activeSelf || pop.m_SuitCaseTrigger.raycastTarget);
        Play("wait 7");
        Assert.False(Result(true));
        Play("wait 1");
        Assert.True(Result(true));
        Assert.Empty(StandIn.Exceptions);
    }

    // 打猫爪：每 0.2 秒点一个冒出来的爪子，或者不点
    static void Fight(float Seconds, bool Hit)
    {
        // The loop runs roughly Seconds / 0.2 slices. When Hit is false, the click step is an
        // empty string and only the wait remains.
        for (float t = 0; t < Seconds; t += 0.2f)
            Play(Hit ? "click CatPaw(Clone)" : "", "wait 0.2");
    }

    /// <summary>
    /// Takes mission 4 from its opening to the fight. It waits out the loading, completes the name,
    /// and requires m_StepNow to reach 2 before the drops. When Drop1 is false, the first drop is
    /// skipped.
    /// </summary>
    static Mission4 ToFight(bool Drop1)
    {
        Play("wait 6");
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Play("click CompleteName", "wait 12");
        Assert.Equal(2, Now<Mission4>().m_StepNow);
        Play(Drop1 ? "click Drop1" : "", "wait 0.6", "click Drop2", "wait 3.5");
        return Now<Mission4>();
    }

    [Fact]
    public void Mission4Drop2AloneFailsThenRestartWinsTheFight()
    {
        GameDataManager.Mission = 4;
        Play("click Btn_Start");
        // Without the first drop, no fight panel opens and the failure result shows.
        Assert.False(ToFight(false).m_PanelFight.gameObject.activeSelf);
        Assert.True(Result(false));
        Play("call Window_Result.Btn_Restart");
        Mission4 m = ToFight(true);
        Assert.True(m.m_PanelFight.gameObject.activeSelf);
        Fight(10, true);
        // Ten seconds of hits do not end the fight, but 24 seconds in total do. After winning, the
        // fifth heart is still white.
        Assert.True(m.m_PanelFight.gameObject.activeSelf);
        Fight(14, true);
        Assert.False(m.m_PanelFight.gameObject.activeSelf);
        Assert.Equal(Color.white, m.m_PanelFight.m_Hearts[4].color);
        Play("wait 25");
        Assert.True(Result(true));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission4LostFightSkipNoFailsRestartThenYesPaysTipsAndWins()
    {
        GameDataManager.Mission = 4;
        // Three tips are set so the test can check below that the paid skip spends all of them.
        GameDataManager.TipCount = 3;
        Play("click Btn_Start");
        Mission4 m = ToFight(true);
        Fight(12, false);
        Assert.False(m.m_PanelFight.gameObject.activeSelf);
        Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
        // A lost fight closes the panel and opens Window_CW with its yes/no group. Cancel leads to
        // the failure result.
        Assert.True(cw.gameObject.activeSelf && cw.m_CWYNGo.activeSelf);
        Play("call Window_CW.Btn_CWCancel", "wait 1.1");
        Assert.True(Result(false));

        Play("call Window_Result.Btn_Restart");
        // Restart reuses the same Mission4 instance and resets the cat frames and the fight panel,
        // so the fight can be lost a second time.
        Assert.Same(m, Now<Mission4>());
        Assert.True(m.m_Cat1[8].enabled && !m.m_Cat1[9].enabled);
        Assert.True(m.m_PanelFight.gameObject.activeSelf);
        Fight(12, false);
        Play("call Window_CW.Btn_CWYes");
        // Choosing yes after the second loss brings TipCount from 3 to 0, and 25 seconds later the
        // mission succeeds.
        Assert.Equal(0, GameDataManager.TipCount);
        Play("wait 25");
        Assert.True(Result(true));
        Assert.Empty(StandIn.Exceptions);
    }
}
