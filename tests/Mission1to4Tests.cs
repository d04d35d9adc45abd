using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Mission1to4Tests : GameTest
{
    static T Prefab<T>() where T : MissionBase
    {
        return Resources.Load<GameObject>(typeof(T).Name).GetComponent<T>();
    }

    static T Open<T>(float Seconds) where T : MissionBase
    {
        GameManager.Instance.StartMission((MissionName)System.Enum.Parse(typeof(MissionName), typeof(T).Name));
        StandIn.Run(Seconds);
        return (T)MissionManager.Instance.m_MissionNow;
    }

    // 关卡里一个点击操作，像预制体上的OperationClick
    static void Play(string Operation, float Seconds)
    {
        GameObject go = new GameObject(Operation);
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        go.AddComponent<OperationClick>().m_OperationName = Operation;
        Click(go.transform);
        StandIn.Run(Seconds);
    }

    static bool Result(bool Success)
    {
        Window_Result result = Window<Window_Result>(WindowName.Window_Result);
        return result != null && result.gameObject.activeSelf && result.m_ResultGos[Success ? 0 : 1].activeSelf;
    }

    [Fact]
    public void Mission1DeskBarCoffeeFinishesBackToStartWithMission2()
    {
        Mission1 m = Open<Mission1>(0.5f);
        Assert.False(Bag.gameObject.activeSelf);
        m.Btn_OnDesk();
        StandIn.Run(1.1f);
        Assert.False(m.m_Anim1[1].enabled || m.m_Triggers[0].raycastTarget);
        m.Btn_OnBar();
        StandIn.Run(0.6f);
        Assert.False(m.m_Anim2[1].enabled || m.m_Triggers[1].raycastTarget);
        m.Btn_DropCoffee();
        StandIn.Run(5);
        Assert.False(m.m_Anim4[0].enabled || m.m_Anim6[1].enabled);
        Assert.Equal(MissionName.Mission1, MissionManager.Instance.m_MissionNow.m_MissionName);
        StandIn.Run(66);
        Assert.Equal(MissionName.MissionBegin, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Equal(2, GameDataManager.Mission);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission1FightFailsThenTheRetryWalksTheGuide()
    {
        Mission1 m = Open<Mission1>(0.5f);
        Guide guide = UIRoot.Instance.m_Guide;
        Assert.False(guide.gameObject.activeSelf);
        m.Btn_Fight();
        StandIn.Run(4);
        Assert.False(Result(false));
        StandIn.Run(2.5f);
        Assert.True(Result(false));
        Assert.True(m.m_CatLose.enabled);
        Assert.True(GameDataManager.IsGuide);

        Window<Window_Result>(WindowName.Window_Result).Btn_Restart();
        StandIn.Run(0.5f);
        Assert.True(guide.gameObject.activeSelf);
        Assert.Equal(LanguageManager.Instance.GetText("guid01"), guide.m_Text.text);
        Vector2[] steps = { new Vector2(-38, 19), new Vector2(60, 170), new Vector2(240, 170) };
        foreach (Vector2 step in steps)
        {
            Assert.Equal(step, guide.m_Highlight.GetComponent<RectTransform>().anchoredPosition);
            Click(guide.m_Highlight);
        }
        Assert.False(guide.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission2WoolBallFishBoneGuitarAndAnimsSucceed()
    {
        Mission2 p = Prefab<Mission2>();
        p.m_StepMax = 3;
        p.m_FishTrans.gameObject.AddComponent<Image>();
        p.m_MioTrans.gameObject.AddComponent<Image>();
        p.m_NewsPaper.gameObject.AddComponent<OperationClick>().m_OperationName = "Anim1";
        p.m_Cats[2].gameObject.AddComponent<OperationClick>().m_OperationName = "Anim2";
        Mission2 m = Open<Mission2>(1.5f);
        Play("GetM2WoolBall", 0);
        Assert.Equal(1, m.m_StepNow);
        Play("GetM2FishBone", 0);
        Assert.Equal(2, m.m_StepNow);

        Play("SetM2Guitar", 1);
        Assert.True(m.m_PlayGo.activeSelf);
        StandIn.Run(12);
        Assert.True(m.m_StandGo.activeSelf);
        Assert.False(m.m_MioTrans.GetComponent<Image>().enabled);

        Click(m.m_NewsPaper);
        StandIn.Run(0.6f);
        Assert.False(m.m_Cats[0].enabled || m.m_StandGo.activeSelf);
        Click(m.m_Cats[2]);
        StandIn.Run(1);
        Assert.False(Result(true));
        StandIn.Run(1);
        Assert.True(Result(true));
        Assert.Equal(3, GameDataManager.Mission);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission3ExchangeRefusesAWrongPairThenTradesToSuccess()
    {
        Mission3 p = Prefab<Mission3>();
        p.m_Cat1[0].gameObject.AddComponent<PlayFrameBySprites>();
        p.m_ShadowTrans[0].gameObject.AddComponent<Image>();
        p.m_ShadowTrans[1].gameObject.AddComponent<Image>();
        Pop3Exchange pp = p.m_pop3Exchange;
        StandIn.Fill(pp);
        Object.Destroy(pp.m_mission.gameObject);
        pp.m_Triggers = new[] { pp.m_Triggers[0] };
        pp.m_Sprites = new[] { pp.m_Sprites[0], pp.m_Sprites[1] };
        pp.m_Key = new[] { 1 };
        foreach (Image f in pp.m_FishsBig)
            f.sprite = new Sprite();
        Mission3 m = Open<Mission3>(12);
        Assert.False(m.m_Cat1[1].enabled);
        Assert.Equal(LanguageManager.Instance.GetText("10069"), m.m_ChatTexts[1].text);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

        Pop3Exchange pop = m.m_pop3Exchange;
        pop.Btn_Open();
        Assert.Equal(LanguageManager.Instance.GetText("10070"), UIRoot.Instance.m_TopText.text);
        pop.Btn_Close();
        Play("SetM3Fish", 0);
        pop.Btn_Open();
        Click(pop.m_Triggers[0]);
        Assert.Equal(pp.m_Sprites[1].name, pop.m_Triggers[0].sprite.name);

        Sprite fish = pop.m_FishsBig[1].sprite;
        Click(pop.m_DrugsBig[0]);
        Click(pop.m_FishsBig[0]);
        Assert.Equal(LanguageManager.Instance.GetText("10089"), UIRoot.Instance.m_TopText.text);
        Assert.Null(pop.m_DrugsBig[0].sprite);
        int[] fishForDrug = { 1, 3, 2, 0 };
        for (int i = 0; i < 4; i++)
        {
            if (i > 0)
                Click(pop.m_DrugsBig[i]);
            Click(pop.m_FishsBig[fishForDrug[i]]);
        }
        Assert.Same(fish, pop.m_DrugsBig[0].sprite);
        Assert.False(pop.gameObject.activeSelf);
        Assert.False(pop.m_SuitCaseTrigger.raycastTarget);
        StandIn.Run(7);
        Assert.False(Result(true));
        StandIn.Run(1);
        Assert.True(Result(true));
        Assert.Empty(StandIn.Exceptions);
    }

    static void FightPrefab()
    {
        Mission4 p = Prefab<Mission4>();
        p.m_Cat2[0].gameObject.AddComponent<PlayFrameBySprites>().m_Sprites = new[] { new Sprite(), new Sprite() };
        p.m_StepMax = 3;
        Panel4Fight panel = p.m_PanelFight;
        panel.gameObject.SetActive(false);
        panel.m_Mission = p;
        StandIn.Fill(panel);
        panel.m_CatPawPrefab = StandIn.Prefab("CatPaw", typeof(CatPawItem));
        StandIn.Fill(panel.m_CatPawPrefab.GetComponent<CatPawItem>());
        panel.m_Ease = panel.m_CatPawCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
    }

    // 打猫爪：Hit为true时点掉每个出现的爪子
    static void Fight(Panel4Fight Panel, float Seconds, bool Hit)
    {
        for (float t = 0; t < Seconds; t += 0.25f)
        {
            StandIn.Run(0.25f);
            for (int i = 0; Hit && i < Panel.m_FighttingTrans.childCount; i++)
            {
                CatPawItem paw = Panel.m_FighttingTrans.GetChild(i).GetComponent<CatPawItem>();
                if (paw.m_Trigger.raycastTarget)
                    Click(paw);
            }
        }
    }

    static Mission4 ToFight(bool Drop1)
    {
        Mission4 m = Open<Mission4>(0.15f);
        Sprite walk = m.m_Cat2[0].sprite;
        StandIn.Run(0.1f);
        Assert.NotSame(walk, m.m_Cat2[0].sprite);
        StandIn.Run(6);
        walk = m.m_Cat2[0].sprite;
        StandIn.Run(0.1f);
        Assert.Same(walk, m.m_Cat2[0].sprite);
        Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
        Play("CompleteName", 12);
        Assert.Equal(2, m.m_StepNow);
        if (Drop1)
            Play("Drop1", 0.6f);
        Play("Drop2", 3.5f);
        return m;
    }

    [Fact]
    public void Mission4Drop2AloneFailsThenRestartWinsTheFight()
    {
        FightPrefab();
        Assert.False(ToFight(false).m_PanelFight.gameObject.activeSelf);
        Assert.True(Result(false));
        Window<Window_Result>(WindowName.Window_Result).Btn_Restart();
        Mission4 m = ToFight(true);
        Assert.True(m.m_PanelFight.gameObject.activeSelf);
        Fight(m.m_PanelFight, 19, true);
        Assert.True(m.m_PanelFight.gameObject.activeSelf);
        Fight(m.m_PanelFight, 1.5f, true);
        Assert.False(m.m_PanelFight.gameObject.activeSelf);
        Assert.Equal(Color.white, m.m_PanelFight.m_Hearts[4].color);
        StandIn.Run(25);
        Assert.True(Result(true));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Mission4LostFightSkipNoFailsRestartThenYesPaysTipsAndWins()
    {
        FightPrefab();
        GameDataManager.TipCount = 3;
        Mission4 m = ToFight(true);
        Fight(m.m_PanelFight, 12, false);
        Assert.False(m.m_PanelFight.gameObject.activeSelf);
        Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
        Assert.True(cw.gameObject.activeSelf && cw.m_CWYNGo.activeSelf);
        cw.Btn_CWCancel();
        StandIn.Run(1.1f);
        Assert.True(Result(false));

        Window<Window_Result>(WindowName.Window_Result).Btn_Restart();
        Assert.Same(m, MissionManager.Instance.m_MissionNow);
        Assert.True(m.m_Cat1[8].enabled && !m.m_Cat1[9].enabled);
        Assert.True(m.m_PanelFight.gameObject.activeSelf);
        Fight(m.m_PanelFight, 12, false);
        cw.Btn_CWYes();
        Assert.Equal(0, GameDataManager.TipCount);
        StandIn.Run(25);
        Assert.True(Result(true));
        Assert.Empty(StandIn.Exceptions);
    }
}
