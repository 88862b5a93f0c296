/*
 * Runs the gun board's program against the game over a socat pty pair. It checks that shots from
 * the board land as aimed and score in play for both display types, and that the board's keys move
 * the title highlight until a quit releases the port. SensorTests checks the sensor math round
 * trip and when the loading page goes away. Each SerialTests instance gets fresh pty links and a
 * config file under its own temp name.
 */
extern alias board;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The gun board's stand-in writes into a socat pty pair, whose other end the game opens.
public class SerialTests : IDisposable
{
    /// <summary>
    /// The GUID keeps the links and config of separate runs apart.
    /// </summary>
    static string s_strName = Path.Combine(Path.GetTempPath(), "serialtest" + Guid.NewGuid().ToString("N"));
    string m_strGame = s_strName + "game";
    string m_strBoard = s_strName + "board";
    string m_strConfig = s_strName + ".json";
    Process m_socat;

    public SerialTests()
    {
        m_socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", m_strGame, m_strBoard));
        // Polls every 50 ms, at most 100 times (about 5 seconds), until socat has made both links.
        for (int i = 0; i < 100 && (File.Exists(m_strGame) == false || File.Exists(m_strBoard) == false); i++)
            Thread.Sleep(50);
    }

    public void Dispose()
    {
        // World.Start does not reset the serial singleton, so its port is released here before the
        // links it opened are deleted.
        Singleton<MHSerialInterface>.Instance.Release();
        m_socat.Kill();
        m_socat.WaitForExit();
        File.Delete(m_strGame);
        File.Delete(m_strBoard);
        File.Delete(m_strConfig);
    }

    void Start(bool bType1)
    {
        World.Start(false, () =>
        {
            Config config = SingletonA<Config>.Instance;
            // The game opens its own end of the pair; type 1 also gets its own screen values and
            // offset_2 corrections.
            config.SetObjectValue("serialport", m_strGame);
            if (bType1)
            {
                config.SetObjectValue("type", 1);
                config.SetArrayValue("screen", 5, 640);
                config.SetArrayValue("screen", 6, 1110);
                config.SetArrayValue("offset_2", 0, 20);
                config.SetArrayValue("offset_2", 1, 20);
            }
            // The board program is given this same file, so both sides run on one setup.
            File.WriteAllText(m_strConfig, config.m_json.ToString());
        });
    }

    void Board(params string[] lines)
    {
        TextReader input = Console.In;
        // Each line goes to the board as one line of standard input, with a final newline.
        Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        board::Program.Main(new[] { m_strBoard, m_strConfig });
        Console.SetIn(input);
        // The pause lets the bytes cross the pty before 0.1 seconds of game frames read them.
        Thread.Sleep(300);
        World.Run(0.1f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AShotFromTheBoardLandsWhereItWasAimedAndCounts(bool bType1)
    {
        Start(bType1);
        Game_Mgr mgr = Game_Mgr.Instance;
        // No sensor switch was set, so the loading page can only have gone because the port
        // opened.
        Assert.False(mgr.Page_Load.activeSelf);

        Board("700 1500", "100 300");
        Transform page = mgr.Page1.transform;
        Vector3 first = page.GetChild(page.childCount - 2).position;
        Vector3 second = page.GetChild(page.childCount - 1).position;
        // The two shots leave marks as the last two children, and either display type must put
        // them within 4 units of the same points.
        Assert.True(Math.Abs(first.x - 160f) < 4f && Math.Abs(first.y - 540f) < 4f, first.ToString());
        Assert.True(Math.Abs(second.x + 440f) < 4f && Math.Abs(second.y + 660f) < 4f, second.ToString());

        World.Do("click 540 760", "wait 4");
        Vector3 target = World.ScreenOf(World.Ring(World.CurrentStage(), "ObjTarget_3", "Target2"));
        Board(Math.Round(target.x) + " " + Math.Round(target.y));
        Assert.Equal(1, mgr.Page2.nHitCount);
        Assert.Equal(400, mgr.Page2.nScore);
    }

    [Fact]
    public void TheBoardsKeysReachThePagesUntilQuitReleasesThePort()
    {
        Start(false);
        Page_1 page = Game_Mgr.Instance.Page1;
        Board("R");
        Assert.True(World.SameSpot(page.Btn_CP, page.Img_Select));
        Board("S");
        // S acts on the highlighted CP button and quits.
        Assert.True(Player.bQuit);
        // After the quit the port is released, so L no longer moves the highlight off CP.
        Board("L");
        Assert.True(World.SameSpot(page.Btn_CP, page.Img_Select));
    }
}

public class SensorTests
{
    // Display type 1 has its own pitch on each axis; its fixed x correction grows to the right.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ClickDebugComesBackToThePoint(bool bType1)
    {
        World.Start(true, () =>
        {
            if (bType1)
            {
                SingletonA<Config>.Instance.SetObjectValue("type", 1);
                SingletonA<Config>.Instance.SetArrayValue("mn", 0, 620);
            }
        });
        foreach (double[] point in new[] { new double[] { 540, 960 }, new double[] { 5, 5 }, new double[] { 1075, 1915 }, new double[] { 200, 1700 }, new double[] { 900, 300 } })
        {
            // Under type 1, only points on the left half, x up to 540, are checked.
            if (bType1 && point[0] > 540)
                continue;
            // ClickDebug gives y less Screen.height, the same form World.Shoot sends, so the
            // height is added back before the 2-unit comparison.
            double[] result = SingletonA<FMath>.Instance.ClickDebug(point);
            Assert.InRange(result[0], point[0] - 2, point[0] + 2);
            Assert.InRange(result[1] + Screen.height, point[1] - 2, point[1] + 2);
        }
    }

    [Fact]
    public void TheLoadingPageGoesOnlyWithThePortOrTheLaunchersSerialFile()
    {
        // With an unusable port, the loading page is still up after a full second.
        Action setup = () => SingletonA<Config>.Instance.SetObjectValue("serialport", "/nonexistent/tty");
        World.Start(false, setup);
        World.Run(1f);
        Assert.True(Game_Mgr.Instance.Page_Load.activeSelf);

        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(MHFileManager.strATSFile)));
        // The launcher's file supplies the machine ID and lets the loading page go even with the
        // bad port.
        File.WriteAllText(MHFileManager.strATSFile, "{\"checkPcbSerial\":\"PCB-0042\"}");
        try
        {
            World.Start(false, setup);
            Assert.False(Game_Mgr.Instance.Page_Load.activeSelf);
            Assert.Equal("PCB-0042", CDefine.strMachineID);
        }
        finally
        {
            // The whole folder is deleted so that later starts do not find the file.
            Directory.Delete(Path.GetDirectoryName(Path.GetFullPath(MHFileManager.strATSFile)), true);
        }
    }
}
