using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheStartScreenAndBtnStartOpensMission1()
    {
        Assert.Equal(MissionName.MissionBegin, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.True(Bag.gameObject.activeSelf);
        GameManager.Instance.Btn_Start();
        StandIn.Run(0.1f);
        Assert.Equal(MissionName.Mission1, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Empty(StandIn.Exceptions);
    }
}
