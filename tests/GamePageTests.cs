/*
 * Drives the title and game pages through the World helpers: the title's start and quit choices,
 * the dim pause before play, scoring by ring, the stage change after five hits, both ways a game
 * ends, and the in-game menu by mouse and by arcade keys. Each test starts from a fresh scene, and
 * the later ones enter play through World.StartGame, so score, counts and clock begin at zero.
 */
using UnityEngine;
using Xunit;

public class GamePageTests
{
    [Fact]
    public void TitleStartSlidesInTheGamePageAndMissesLeaveAFadingMark()
    {
        World.Start();
        Game_Mgr mgr = Game_Mgr.Instance;
        string strOutput = World.Output(() => World.Shoot(new Vector3(540, 1500, 0)));
        Assert.Contains("sound: miss_1", strOutput);
        // A missed shot adds its mark as the page's last child, so the newest child is the mark.
        Transform mark = mgr.Page1.transform.GetChild(mgr.Page1.transform.childCount - 1);
        World.Run(0.5f);
        Assert.InRange(mark.GetComponent<UnityEngine.UI.Image>().color.a, 0.3f, 0.7f);
        World.Run(0.6f);
        // By 1.1 seconds the mark has faded and been destroyed; Unity's overloaded == reports a
        // destroyed object as null.
        Assert.True(mark == null);

        strOutput = World.Output(() => World.Do("click 540 760"));
        Assert.Contains("sound: btn", strOutput);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_WAITING, CDefine.CurState);
        Assert.True(mgr.Page2.gameObject.activeSelf);
        // The game page starts above the screen and is down at y 0 within 0.8 seconds.
        Assert.True(mgr.Page2.transform.position.y > 1000f);
        World.Run(0.8f);
        Assert.Equal(0f, mgr.Page2.transform.position.y);
        Assert.False(mgr.Page1.gameObject.activeSelf);
    }

    [Fact]
    public void TitleQuitsOnCPByClickOrKeys()
    {
        World.Start();
        World.Do("click 540 460");
        Assert.True(Player.bQuit);

        World.Start();
        World.Do("key RightArrow", "key Return");
        Assert.True(Player.bQuit);
    }

    [Fact]
    public void TheDimPageHoldsInputThenPlayStartsAndTheClockRuns()
    {
        World.Start();
        Game_Mgr mgr = Game_Mgr.Instance;
        World.Do("click 540 760");
        Assert.True(mgr.Page_dimn.gameObject.activeSelf);
        // At 0.85 seconds the slide is over and the dim page holds the state; a shot now must not
        // count, as the zero total below shows.
        World.Run(0.85f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN, CDefine.CurState);
        World.Shoot(new Vector3(540, 1500, 0));
        World.Run(2f);
        // The clock still reads "000" 2.85 seconds after the click because it runs only in play.
        Assert.Equal("000", mgr.Page2.Txt_Time0.text);
        Assert.Equal(0, mgr.Page2.nTotalCount);

        // By 4.05 seconds after the click the dim page has gone and play has begun; 1.5 seconds
        // more puts the clock at "001".
        World.Run(1.2f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_2, CDefine.CurState);
        Assert.False(mgr.Page_dimn.gameObject.activeSelf);
        World.Run(1.5f);
        Assert.Equal("001", mgr.Page2.Txt_Time0.text);
    }

    [Fact]
    public void ShotsAreScoredByRingAndTargetAndMouseClicksScoreNothing()
    {
        World.StartGame();
        Page_2 page = Game_Mgr.Instance.Page2;
        Stage stage = World.CurrentStage();
        string strOutput = World.Output(() =>
        {
            World.Shoot(World.ScreenOf(World.Ring(stage, "ObjTarget_0", "Target2")));
            World.Shoot(World.ScreenOf(World.Ring(stage, "ObjTarget_1", "Target1")) + new Vector3(50f, 0f, 0f));
            World.Shoot(World.ScreenOf(World.Ring(stage, "ObjTarget_M", "Target1")) + new Vector3(0f, 50f, 0f));
            World.Shoot(World.ScreenOf(World.Ring(stage, "ObjTarget_M", "Target0")) + new Vector3(0f, -85f, 0f));
        });
        // The four shots are expected to score 400, 200, 400 and 200 in that order, 1200 in all,
        // with the offsets moving some of them off a ring's centre.
        Assert.Equal(400 + 200 + 400 + 200, page.nScore);
        Assert.Contains("sound: hit_1", strOutput);

        strOutput = World.Output(() =>
        {
            // The bonus takes the score from 1200 to 2200 and plays hit_2, and the miss adds
            // nothing. The total of 5 is the four ring hits plus the miss, so the bonus adds score
            // but no count.
            World.Shoot(World.ScreenOf(stage.transform.Find("Obj_Bonus")));
            World.Shoot(new Vector3(540, 1300, 0));
        });
        Assert.Contains("sound: hit_2", strOutput);
        Assert.Contains("sound: miss_1", strOutput);
        Assert.Equal("2200", page.Txt_Score.text);
        Assert.Equal("5", page.txt_Total.text);
        Assert.Equal("4", page.txt_Hit.text);
        Assert.Equal("1", page.txt_Miss.text);

        Vector3 target = World.ScreenOf(World.Ring(stage, "ObjTarget_3", "Target2"));
        // Mouse clicks go through Program.Command, not onClickevent, and leave the score, the
        // total and the target untouched.
        World.Do("click " + target.x + " " + target.y, "click 540 1300");
        Assert.Equal("2200", page.Txt_Score.text);
        Assert.Equal("5", page.txt_Total.text);
        Assert.True(stage.transform.Find("ObjTarget_3").gameObject.activeSelf);

        // A Target0 ring shot 85 units off centre scores 100, giving 2300. It is the fifth scored
        // hit, since ObjTarget_M took two, so the stage turns to 1.
        World.Shoot(World.ScreenOf(World.Ring(stage, "ObjTarget_2", "Target0")) + new Vector3(85f, 0f, 0f));
        Assert.Equal("2300", page.Txt_Score.text);
        Assert.Equal(1, page.nCurrentStage);
    }

    [Fact]
    public void FiveHitsChangeTheStageAndTheLastStageEndsTheGame()
    {
        World.StartGame();
        Page_2 page = Game_Mgr.Instance.Page2;
        for (int n = 0; n < 5; n++)
        {
            Stage stage = World.CurrentStage();
            // Each stage's component type carries its number, Stage_0 to Stage_4.
            Assert.Equal("Stage_" + n, stage.GetType().Name);
            foreach (string strTarget in World.Targets)
                World.Shoot(World.ScreenOf(World.Ring(stage, strTarget, "Target2")));
            Assert.Equal(n + 1, page.nCurrentStage);
            // After stages 0 to 3 the dim page returns for about 3 seconds before play resumes;
            // the last stage ends the game instead.
            if (n < 4)
            {
                Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN, CDefine.CurState);
                World.Run(3.1f);
                Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_2, CDefine.CurState);
            }
        }
        // 25 * 400 + 5 * 300 = 11500, the figure the result text must hold between > and <.
        Assert.Equal(25 * 400 + 5 * 300, page.nScore);
        Assert.True(page.Txt_Result.gameObject.activeSelf);
        Assert.Contains(">11500<", page.Txt_Result.text);
        Assert.Contains("SECOND", page.Txt_Result.text);
        World.Run(2.1f);
        Assert.True(page.Btn_Tryagain.gameObject.activeSelf);
    }

    [Fact]
    public void TheGameEndsAtTwoMinutesOrAtFiftyShots()
    {
        World.StartGame();
        Page_2 page = Game_Mgr.Instance.Page2;
        // At 119.5 seconds the clock shows 119; another 0.6 seconds passes 120 and the result
        // appears.
        World.Run(119.5f);
        Assert.Equal("119", page.Txt_Time0.text);
        Assert.False(page.Txt_Result.gameObject.activeSelf);
        World.Run(0.6f);
        Assert.Contains(">120", page.Txt_Result.text);
        Assert.Contains("SECOND", page.Txt_Result.text);

        World.StartGame();
        page = Game_Mgr.Instance.Page2;
        // 49 misses keep the game going; the 50th shot ends it, and the miss count reads 50.
        for (int i = 0; i < 49; i++)
            World.Shoot(new Vector3(540, 1300, 0));
        Assert.False(page.Txt_Result.gameObject.activeSelf);
        World.Shoot(new Vector3(540, 1300, 0));
        Assert.True(page.Txt_Result.gameObject.activeSelf);
        Assert.Equal("50", page.txt_Miss.text);
    }

    [Fact]
    public void MenuByClicksStopsTriesAgainAndQuits()
    {
        World.StartGame();
        Page_2 page = Game_Mgr.Instance.Page2;
        World.Shoot(World.ScreenOf(World.Ring(World.CurrentStage(), "ObjTarget_0", "Target2")));
        // The menu opens on a click and needs 0.7 seconds to finish its move to y -615.
        World.Do("click 980 115", "wait 0.7");
        Assert.True(page.obj_BottomMenu.activeSelf);
        Assert.Equal(-615f, page.Btn_Menuopen.transform.localPosition.y, 1);

        // The stop click ends the round as FAIL, and 2.1 seconds later try again is offered with
        // the menu closed.
        World.Do("click 290 100", "wait 2.1");
        Assert.Contains("FAIL", page.Txt_Result.text);
        Assert.False(page.obj_BottomMenu.activeSelf);
        Assert.True(page.Btn_Tryagain.gameObject.activeSelf);

        // Try again resets the score to 0 and goes back through the dim page.
        World.Do("click 540 710");
        Assert.Equal("0", page.Txt_Score.text);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN, CDefine.CurState);
        World.Run(3.1f);
        Assert.False(page.Txt_Result.gameObject.activeSelf);

        World.Do("click 980 115", "wait 0.7", "click 790 100");
        Assert.True(Player.bQuit);
    }

    [Fact]
    public void MenuByArcadeKeys()
    {
        World.StartGame();
        Page_2 page = Game_Mgr.Instance.Page2;
        // The menu-open button's highlight is its first child.
        GameObject menuSelect = page.Btn_Menuopen.transform.GetChild(0).gameObject;
        World.Do("key Return", "wait 0.7");
        Assert.True(page.obj_BottomMenu.activeSelf);
        Assert.True(menuSelect.activeSelf);

        World.Do("key DownArrow");
        Assert.True(World.SameSpot(page.Btn_Stop, page.Img_Select));
        World.Do("key RightArrow");
        Assert.True(World.SameSpot(page.Btn_CP, page.Img_Select));
        World.Do("key LeftArrow");
        Assert.True(World.SameSpot(page.Btn_Stop, page.Img_Select));
        // UpArrow from the bottom row hides Img_Select and hands the highlight back to the
        // menu-open button.
        World.Do("key UpArrow");
        Assert.False(page.Img_Select.gameObject.activeSelf);
        Assert.True(menuSelect.activeSelf);

        World.Do("key DownArrow", "key Return", "wait 2.1");
        Assert.Contains("FAIL", page.Txt_Result.text);
        // On the FAIL result, UpArrow highlights try again through Img_Select2.
        World.Do("key UpArrow");
        Assert.True(page.Img_Select2.gameObject.activeSelf);
        World.Do("key Return", "wait 3.1");
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_2, CDefine.CurState);
        Assert.False(page.Txt_Result.gameObject.activeSelf);

        // DownArrow in play clears Img_Select2 and leaves the menu-open highlight showing.
        World.Do("key DownArrow");
        Assert.True(page.Img_Select2.gameObject.activeSelf == false && menuSelect.activeSelf);
        World.Do("key Return", "wait 0.7", "key DownArrow", "key RightArrow", "key Return");
        Assert.True(Player.bQuit);
    }
}
