/*
 * Drives the game scene's mission chain through gMissions. Most tests call Play.Reach to play the
 * earlier missions first. They then check what the current mission accepts, the money and xp it
 * pays, where the guiding arrow points, and the next title. Trigger contacts are typed as "enter
 * <trigger> <object>", and the asserted totals accumulate over the earlier missions. The last
 * tests check the xp panel, the message queue and the mission menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class MissionTests
{
    static Transform Arrow => gMissions.Instance.arrow.transform;

    /// <summary>
    /// Both vectors are unit length, so a difference under 0.01 means the arrow's forward is within
    /// about 0.57 degrees of the direction to the target.
    /// </summary>
    static void PointsAt(string target)
    {
        Assert.True(Arrow.gameObject.activeSelf);
        var toTarget = (Find(target).transform.position - Arrow.position).normalized;
        Assert.True((Arrow.forward - toTarget).magnitude < 0.01f);
    }

    [Fact]
    public void ChangeCarPassesDrivingAndPaysOnceAllThreeAreDone()
    {
        Open(2);
        Run("tap Missions SelectCombine", "wait 0.1");
        // The selected vehicle's button rests at scale 1 and an unselected one differs, and the
        // camera follows the selected vehicle.
        Assert.Equal(1, Find("BtnCombine").transform.localScale.x);
        Assert.NotEqual(1, Find("BtnTractor").transform.localScale.x);
        Assert.Same(Find("Combine").transform, Get<gCameraFollow>("Main Camera").follow);
        Run("hold Gas", "wait 1");
        // Gas moves only the selected vehicle; the tractor stays at z 0.
        Assert.True(Find("Combine").transform.position.z > 0);
        Assert.Equal(0, Find("Tractor").transform.position.z);
        // Mission 1 pays only once the third different vehicle is chosen: money is still 0 after
        // the tractor, then 7 money and 3 xp after the transporter.
        Run("tap Missions SelectTracktor", "wait 0.1");
        Assert.Equal(0, Money);
        Run("tap Missions SelectTransporter", "wait 0.1");
        Assert.Equal(7, Money);
        Assert.Equal(3, Xp);
        Assert.Equal("MISSION 2", gMissions.Instance.mm_text1.text);
    }

    [Fact]
    public void BuyTheFarmOpensThePanelForVehiclesOnly()
    {
        Reach(2);
        PointsAt("M2_trigger");
        Run("enter M2_trigger Plow", "wait 0.1");
        // The plow is not a vehicle, so it must not open the buy panel.
        Assert.Null(Find("PanelBuy"));
        Run("enter M2_trigger Tractor", "wait 0.3");
        // The panel grows to scale 1 within 0.3 s, checked to two decimals, and is gone 0.3 s
        // after the tractor leaves.
        Assert.Equal(1, Find("PanelBuy").transform.localScale.x, 2);
        Run("exit M2_trigger Tractor", "wait 0.3");
        Assert.Null(Find("PanelBuy"));
        Run("enter M2_trigger CAR", "tap Missions M2_T1", "wait 0.1");
        // Buying with M2_T1 while the car is inside adds 100 money and 4 xp to mission 1's 7 and
        // 3, and removes the trigger.
        Assert.Equal(107, Money);
        Assert.Equal(7, Xp);
        Assert.Null(Find("M2_trigger"));
        Assert.Equal("MISSION 3", gMissions.Instance.mm_text1.text);
    }

    [Fact]
    public void PlowTheFieldCountsFieldPatchesOnly()
    {
        Reach(3);
        PointsAt("Plow");
        Run("enter Plow Hitch", "wait 0.1");
        // Hitching the plow hides the arrow.
        Assert.False(Arrow.gameObject.activeSelf);
        Run("enter Plow Corn0", "wait 0.1");
        Assert.NotNull(Find("Corn0"));
        // A corn patch touching the plow is kept and pays no xp.
        Assert.Equal(7, Xp);
        Run("enter Plow Field0", "enter Plow Field1", "wait 0.1");
        Assert.Null(Find("Field0"));
        // Two field patches raise xp from 7 to 8 and the patches are removed.
        Assert.Equal(8, Xp);
        // Fields 2 to 104 complete the 105 patches that Play.Reach also uses.
        Run(Enumerable.Range(2, 103).Select(i => "enter Plow Field" + i).ToArray());
        Run("wait 0.6");
        Assert.Equal(1107, Money);
        // The xp is 7 from before, 53 over the 105 patches and 7 for completing; money rises by
        // 1000 from 107.
        Assert.Equal(7 + 53 + 7, Xp);
        Assert.Equal("MISSION 4", gMissions.Instance.mm_text1.text);
    }

    [Fact]
    public void GrownCornEndsMissionFourOnceEachPlantReportedOnce()
    {
        Reach(4);
        // Corn grows over game time, so the loop waits one second at a time, up to 90 s, until the
        // title leaves MISSION 4.
        for (int i = 0; i < 90 && gMissions.Instance.mm_text1.text == "MISSION 4"; i++) Run("wait 1");
        // At least 115 plants must have finished. Money 1107 to 1112 and xp 67 to 72 show that
        // mission 4 paid 5 and 5 exactly once despite the many plants.
        Assert.True(SceneManager.objects.Select(g => g.GetComponent<gCorn>()).Count(c => c != null && c.isFinished) >= 115);
        Assert.Equal(1112, Money);
        Assert.Equal(72, Xp);
        Assert.Equal("MISSION 5", gMissions.Instance.mm_text1.text);
        PointsAt("m5_startFrom");
    }

    [Fact]
    public void TransportACargoNeedsTheTransporterAtBothEnds()
    {
        Reach(5);
        // The tractor at the start point must not begin the cargo: the arrow stays on the start
        // and the finish does not appear.
        Run("enter m5_startFrom Tractor", "wait 0.1");
        PointsAt("m5_startFrom");
        Assert.Null(Find("m5_finish"));
        Run("enter m5_startFrom CAR", "wait 0.1");
        PointsAt("m5_finish");
        // The car at the finish pays 4 money (1112 to 1116) and 4 xp (72 to 76), and hides the
        // arrow.
        Run("enter m5_finish CAR", "wait 0.2");
        Assert.False(Arrow.gameObject.activeSelf);
        Assert.Equal(1116, Money);
        Assert.Equal(76, Xp);
        Assert.Equal("MISSION 6", gMissions.Instance.mm_text1.text);
    }

    [Fact]
    public void ReapCornRemovesCornOnlyAndEndsTheChain()
    {
        Reach(6);
        // The cutter must ignore the plow, and the first corn it reaps pays no xp.
        Run("enter Cutter Plow", "enter Cutter Corn0", "wait 0.1");
        Assert.NotNull(Find("Plow"));
        Assert.Null(Find("Corn0"));
        Assert.Equal(76, Xp);
        Run("enter Cutter Corn1", "wait 0.1");
        // The second corn raises xp by 1.
        Assert.Equal(77, Xp);
        // Corn 2 to 124 completes 125 plants in all. The totals are 42 xp over the corn plus 5 for
        // the mission, and 5 more money, ending the chain.
        Run(Enumerable.Range(2, 123).Select(i => "enter Cutter Corn" + i).ToArray());
        Assert.Contains("mission 6 completed", Run("wait 0.6"));
        Assert.Equal(1121, Money);
        Assert.Equal(76 + 42 + 5, Xp);
        Assert.True(gMissions.Instance.mission6.completed);
    }

    [Fact]
    public void XpPanelBouncesAndFillsToTheXpWithinTen()
    {
        Reach(2);
        Run("wait 0.05");
        // 0.05 s after mission 1 the xp panel bounces above 1.1 and has settled back to 1 by 1.25
        // s.
        Assert.True(Find("XpPanel").transform.localScale.x > 1.1f);
        Run("wait 1.2");
        Assert.Equal(1, Find("XpPanel").transform.localScale.x, 2);
        Assert.Equal("0", Label("XpText"));
        // The 3 xp from mission 1 fill the bar to 0.3, as a fraction of ten.
        Assert.Equal(0.3f, Get<UnityEngine.UI.Image>("XpBar").fillAmount, 2);
    }

    [Fact]
    public void MessagesShowOneAtATimeForFourSeconds()
    {
        Reach(2);
        // Messages queue: the completion message is still shown after 4.2 s, the +3XP! message
        // replaces it by 4.6 s, and after 5 more seconds the text is empty and disabled.
        Assert.Equal("MISSION 1 COMPLETED!", Label("MsgText"));
        Run("wait 4.2");
        Assert.Equal("MISSION 1 COMPLETED!", Label("MsgText"));
        Run("wait 0.4");
        Assert.Equal("+3XP!", Label("MsgText"));
        Run("wait 5");
        Assert.Equal("", Label("MsgText"));
        Assert.False(Get<UnityEngine.UI.Text>("MsgText").enabled);
    }

    [Fact]
    public void MissionMenuShowsTheMissionAndTogglesItsPanel()
    {
        Open(2);
        Assert.Equal("MISSION 1", gMissions.Instance.mm_text1.text);
        Assert.Equal("CHANGE CAR", gMissions.Instance.mm_text2.text);
        Run("wait 1");
        // Mission 1 has no place to point at, so the arrow is hidden.
        Assert.False(Arrow.gameObject.activeSelf);
        Run("tap Missions MM_Show", "wait 0.5");
        Assert.NotNull(Find("MissionPanel"));
        // The menu's scale must not change between 0.5 s and 0.7 s after opening, so its animation
        // has ended; a second tap closes the panel.
        float scale = Find("MissionMenu").transform.localScale.x;
        Run("wait 0.2");
        Assert.Equal(scale, Find("MissionMenu").transform.localScale.x);
        Run("tap Missions MM_Show");
        Assert.Null(Find("MissionPanel"));
    }
}
