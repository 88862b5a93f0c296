/*
 * Covers startup: the loading page holding until the sensor switch, the title's volume, background
 * and miss marks, arcade keys and the mouse cursor, and the quit after five idle minutes, which is
 * the last line written to the day's log.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingPageStaysUntilTheSensorIsReadyThenTheTitleShows()
    {
        World.Start(false);
        Game_Mgr mgr = Game_Mgr.Instance;
        World.Do("key RightArrow", "wait 1");
        Assert.True(mgr.Page_Load.activeSelf);
        // RightArrow during loading did not move the highlight off ShooterReady.
        Assert.True(World.SameSpot(mgr.Page1.Btn_ShooterReady, mgr.Page1.Img_Select));

        CDefine.bSensorLoadSwitch = true;
        // Setting the switch is enough; the next 0.1 seconds of frames dismiss the loading page.
        World.Run(0.1f);
        Assert.False(mgr.Page_Load.activeSelf);
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_PAGE_1, CDefine.CurState);
        Assert.Equal(0.8f, AudioListener.volume, 3);
        Assert.NotNull(mgr.Page1.transform.GetChild(0).GetComponent<Stage>());

        World.Shoot(new Vector3(540, 1500, 0));
        Transform mark = mgr.Page1.transform.GetChild(mgr.Page1.transform.childCount - 1);
        Assert.NotNull(mark.GetComponent<BulletMark>());
        Assert.Equal(1f, mark.localScale.x, 3);
    }

    [Fact]
    public void ArcadeKeysMoveTheHighlightAndTheCursorFollowsTheMouse()
    {
        World.Start();
        Game_Mgr mgr = Game_Mgr.Instance;
        Assert.False(mgr.img_Cursor.gameObject.activeSelf);
        // The system cursor stays hidden; the game draws its own.
        Assert.False(Cursor.visible);

        World.Do("key RightArrow");
        Assert.True(World.SameSpot(mgr.Page1.Btn_CP, mgr.Page1.Img_Select));
        World.Do("key LeftArrow");
        Assert.True(World.SameSpot(mgr.Page1.Btn_ShooterReady, mgr.Page1.Img_Select));

        // A click shows the game's cursor, which is still there 1.5 seconds later and gone by 2.1.
        World.Do("click 100 100", "wait 1.5");
        Assert.True(mgr.img_Cursor.gameObject.activeSelf);
        Assert.Equal(-440f, mgr.img_Cursor.transform.position.x);
        Assert.Equal(-860f, mgr.img_Cursor.transform.position.y);
        World.Run(0.6f);
        Assert.False(mgr.img_Cursor.gameObject.activeSelf);

        World.Do("key Return");
        Assert.Equal(CDefine.eGAMESTATE.eGAMESTATE_WAITING, CDefine.CurState);
    }

    [Fact]
    public void FiveMinutesWithoutAShotQuitAndCloseTheLog()
    {
        World.Start();
        string strLog = Path.Combine(Application.persistentDataPath, "Log", System.DateTime.Now.ToString("yyyyMMdd") + ".txt");
        // Only log text written after this length is checked.
        int nLength = File.ReadAllText(strLog).Length;
        World.Run(290f);
        // The shot at 290 seconds restarts the idle clock: at 580 seconds there is no quit, and at
        // 591, which is 301 seconds after the shot, the game has quit.
        World.Shoot(new Vector3(540, 1500, 0));
        World.Run(290f);
        Assert.False(Player.bQuit);

        World.Run(11f);
        Assert.True(Player.bQuit);
        Assert.Contains("OVER 5 MINUTES QUIT", File.ReadAllText(strLog).Substring(nLength));
        Debug.Log("AFTER QUIT");
        // Logging after the quit no longer reaches the file.
        Assert.DoesNotContain("AFTER QUIT", File.ReadAllText(strLog).Substring(nLength));
    }
}
