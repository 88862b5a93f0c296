using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world with the example's scene, and drives it as the host does.
static class World
{
    // setup runs on the fresh settings before the scene's first frame.
    public static void Start(bool bSensor = true, Action setup = null)
    {
        Player.Reset();
        foreach (Type type in new[] { typeof(Config), typeof(FMath), typeof(Setting), typeof(Warning) })
            typeof(SingletonA<>).MakeGenericType(type).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;
        CDefine.bSensorLoadSwitch = bSensor;
        setup?.Invoke();
        Scene.Build();
        Run(0.1f);
    }

    // The title page's start button, the slide and the box time: the game page is playing.
    public static void StartGame()
    {
        Start();
        Do("click 540 760", "wait 4");
    }

    public static readonly string[] Targets = { "ObjTarget_0", "ObjTarget_1", "ObjTarget_2", "ObjTarget_3", "ObjTarget_M" };

    public static Stage CurrentStage()
    {
        Transform page = Game_Mgr.Instance.Page2.transform;
        for (int i = 0; i < page.childCount; i++)
        {
            if (page.GetChild(i).GetComponent<Stage>() != null)
                return page.GetChild(i).GetComponent<Stage>();
        }
        return null;
    }

    public static Transform Ring(Stage stage, string strTarget, string strRing)
    {
        return stage.transform.Find(strTarget).Find(strRing);
    }

    public static bool SameSpot(Component a, Component b)
    {
        return a.transform.position.x == b.transform.position.x && a.transform.position.y == b.transform.position.y;
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
            while (Program.Step()) { }
        }
    }

    public static void Run(float seconds)
    {
        Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    // A shot from the sensor as MHSerialInterface hands it on: y counted down from the top.
    public static void Shoot(Vector3 screen)
    {
        Game_Mgr.Instance.onClickevent(screen.x, screen.y - Screen.height);
        Program.Step();
    }

    public static Vector3 ScreenOf(Component component)
    {
        Vector3 position = component.transform.position;
        return new Vector3(position.x + Screen.width * 0.5f, position.y + Screen.height * 0.5f, 0f);
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }
}
