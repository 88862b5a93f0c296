// The host: what the Unity player does. It builds the scene, runs the player loop about 60 times
// a second and takes commands from stdin, one a line:
//   click X Y   mouse press and release at screen pixel X,Y (origin bottom-left)
//   key NAME    a KeyCode pressed and released (UpArrow, Return, LeftControl, ...)
//   wait S      hold the next command S seconds
//   show        print each active object with a collider or a text: its screen rect and text
// End of input or Application.Quit ends it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float FRAME = 1f / 60f;

    static Queue<Action> s_queueFrame = new Queue<Action>();

    public static void Main(string[] args)
    {
        Scene.Build();

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string strLine;
            while ((strLine = Console.ReadLine()) != null)
                lines.Add(strLine);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch watch = Stopwatch.StartNew();
        for (long nFrame = 1; Player.bQuit == false; nFrame++)
        {
            string strLine;
            if (s_queueFrame.Count == 0)
            {
                if (lines.TryTake(out strLine))
                    Command(strLine);
                else if (lines.IsCompleted)
                    break;
            }
            Step();
            Thread.Sleep(Math.Max(0, (int)(nFrame * 1000 * FRAME - watch.ElapsedMilliseconds)));
        }
    }

    // Queues the frames of one command; show prints at once.
    public static void Command(string strLine)
    {
        string[] words = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "click":
                Vector3 position = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                s_queueFrame.Enqueue(() => { Input.mousePosition = position; Input.SetKeyDown(KeyCode.Mouse0); });
                s_queueFrame.Enqueue(() => Input.SetKeyUp(KeyCode.Mouse0));
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                s_queueFrame.Enqueue(() => Input.SetKeyDown(key));
                s_queueFrame.Enqueue(() => Input.SetKeyUp(key));
                break;
            case "wait":
                for (int i = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME); i > 0; i--)
                    s_queueFrame.Enqueue(null);
                break;
            case "show":
                Show(Scene.Canvas.transform);
                break;
            default:
                Console.WriteLine("unknown command: " + strLine);
                break;
        }
    }

    // One frame: the next queued input, then the player loop. True while frames are queued.
    public static bool Step()
    {
        if (s_queueFrame.Count > 0)
            s_queueFrame.Dequeue()?.Invoke();
        Player.Frame(FRAME);
        return s_queueFrame.Count > 0;
    }

    static void Show(Transform transform)
    {
        if (transform.gameObject.activeSelf == false)
            return;
        Text text = transform.GetComponent<Text>();
        if (text != null || transform.GetComponent<Collider2D>() != null)
        {
            RectTransform rect = transform.GetComponent<RectTransform>();
            Vector3 center = rect.position;
            Vector3 scale = rect.lossyScale;
            float fHalfW = Math.Abs(rect.sizeDelta.x * scale.x) * 0.5f;
            float fHalfH = Math.Abs(rect.sizeDelta.y * scale.y) * 0.5f;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1:F0},{2:F0} - {3:F0},{4:F0}]{5}", transform.name,
                center.x - fHalfW + Screen.width * 0.5f, center.y - fHalfH + Screen.height * 0.5f,
                center.x + fHalfW + Screen.width * 0.5f, center.y + fHalfH + Screen.height * 0.5f,
                text == null ? "" : " \"" + text.text + "\""));
        }
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i));
    }
}
