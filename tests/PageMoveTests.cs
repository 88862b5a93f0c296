/*
 * Exercises Game_Mgr's page moves. Each is a slide down from the top that takes about 0.85 seconds
 * and sets the new page's state only when it lands. Also covers the button on pages 4 and 5 that
 * leads into play, and checks that a page's miss marks last until that page is left or restarted.
 */
using UnityEngine;
using Xunit;

public class PageMoveTests
{
    [Fact]
    public void PagesSlideDownFromTheTopAndTakeTheState()
    {
        World.StartGame();
        Game_Mgr mgr = Game_Mgr.Instance;
        // Page1's first child is a Stage background; the slide back must destroy this one.
        Transform oldBG = mgr.Page1.transform.GetChild(0);
        Assert.NotNull(oldBG.GetComponent<Stage>());
        mgr.Movepage_2to1();
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_WAITING, CDefine.CurState);
        // The page starts 1980 up, and the state stays WAITING until it lands.
        Assert.Equal(1980f, mgr.Page1.GetComponent<RectTransform>().anchoredPosition.y);
        World.Run(0.4f);
        // Page2 stays on mid-slide and turns off only once Page1 has landed.
        Assert.True(mgr.Page2.gameObject.activeSelf);
        World.Run(0.45f);
        Assert.Equal(0f, mgr.Page1.transform.position.y);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_1, CDefine.CurState);
        Assert.False(mgr.Page2.gameObject.activeSelf);
        Assert.True(oldBG == null);

        mgr.Movepage_3to4();
        World.Run(0.85f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_4, CDefine.CurState);
        // Arriving on page 4 puts the highlight on its move button.
        Assert.True(World.SameSpot(mgr.Page4.Btn_PageMove, mgr.Page4.Img_Select));

        mgr.Movepage_4to5();
        World.Run(0.85f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_5, CDefine.CurState);
        Assert.False(mgr.Page4.gameObject.activeSelf);
        Assert.True(mgr.Page5.gameObject.activeSelf);

        mgr.Movepage_3to1();
        World.Run(0.85f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_1, CDefine.CurState);

        mgr.Movepage_3to2();
        World.Run(0.85f);
        // Going to page 2 lands on the dim page first, then in play 3 seconds later.
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN, CDefine.CurState);
        World.Run(3f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_2, CDefine.CurState);
        Assert.Equal(0f, mgr.Page2.transform.position.y);
    }

    // S, a miss and a shot on Btn_PageMove, which moves on to the game page; the miss's mark stays.
    static Transform UseButton(Transform page)
    {
        string strOutput = World.Output(() => World.Do("key Return"));
        Assert.Contains("sound: btn", strOutput);

        strOutput = World.Output(() => World.Shoot(new Vector3(540, 1500, 0)));
        Assert.Contains("sound: miss_1", strOutput);
        // The page's newest child is the miss's mark.
        Transform mark = page.GetChild(page.childCount - 1);
        Assert.NotNull(mark.GetComponent<BulletMark>());

        strOutput = World.Output(() => World.Shoot(new Vector3(540, 560, 0)));
        Assert.Contains("sound: hit_1", strOutput);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_WAITING, CDefine.CurState);
        // Four seconds covers both the slide and the dim page.
        World.Run(4f);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_2, CDefine.CurState);
        Assert.True(mark != null);
        return mark;
    }

    [Fact]
    public void PagesFourAndFiveMoveOnFromTheirButtonAndClearTheirMarks()
    {
        World.Start();
        Game_Mgr mgr = Game_Mgr.Instance;
        mgr.Movepage_3to4();
        World.Run(0.85f);
        Transform mark = UseButton(mgr.Page4.transform);

        mgr.Movepage_4to5();
        World.Run(0.85f);
        // Leaving page 4 has destroyed the mark left there.
        Assert.True(mark == null);
        mark = UseButton(mgr.Page5.transform);
        // StartPage on page 5 destroys the mark left on that page.
        mgr.Page5.StartPage();
        Assert.True(mark == null);
    }
}
