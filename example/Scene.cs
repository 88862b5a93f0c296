// The host's part: the scene and the prefabs that the Unity editor would hold, built in code.
// Art is blank: images have no sprites and clips no sound.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build must run once before the player loop starts. It registers the prefabs first, then builds
/// the canvas, every page, the cursor and SoundMgr, and last Game_Mgr, whose fields it fills with
/// the objects just made.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Root of all the pages. Program's show command walks the hierarchy from here, so objects made
    /// without it as parent, such as SoundMgr and Game_Mgr, are never printed.
    /// </summary>
    public static GameObject Canvas;

    /// <summary>
    /// Sets x,y as the anchored position and w,h as the size delta. Every object made here gets an
    /// Image, including pages, labels and the markers.
    /// </summary>
    static GameObject Create(string strName, Transform parent, float x, float y, float w, float h)
    {
        GameObject obj = new GameObject(strName);
        // A null parent, as the prefabs pass, leaves the object at the root of the hierarchy.
        obj.transform.SetParent(parent);
        RectTransform rect = obj.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(w, h);
        obj.AddComponent<Image>();
        return obj;
    }

    /// <summary>
    /// A clickable area is an Image with a PolygonCollider2D on the same object; the collider is
    /// also what makes show list it.
    /// </summary>
    static Image Button(string strName, Transform parent, float x, float y, float w, float h)
    {
        GameObject obj = Create(strName, parent, x, y, w, h);
        obj.AddComponent<PolygonCollider2D>();
        return obj.GetComponent<Image>();
    }

    /// <summary>
    /// Every label gets the same 400 by 100 box and also carries the Image that Create adds.
    /// </summary>
    static Text Label(string strName, Transform parent, float x, float y, string strText)
    {
        Text text = Create(strName, parent, x, y, 400, 100).AddComponent<Text>();
        text.text = strText;
        return text;
    }

    /// <summary>
    /// Pages cover the whole 1080 by 1920 canvas and start inactive, so nothing on them shows until
    /// page code activates them. Canvas must already exist when this runs.
    /// </summary>
    static T Page<T>(string strName) where T : MonoBehaviour, new()
    {
        GameObject obj = Create(strName, Canvas.transform, 0, 0, 1080, 1920);
        obj.SetActive(false);
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// The clips carry names only, in the order given, so each clip's index is the position of its
    /// name in the call.
    /// </summary>
    static AudioClip[] Clips(params string[] strNames)
    {
        AudioClip[] clips = new AudioClip[strNames.Length];
        for (int i = 0; i < strNames.Length; i++)
            clips[i] = new AudioClip { name = strNames[i] };
        return clips;
    }

    public static void Build()
    {
        // Runs before any page or Game_Mgr exists, so every prefab is registered before those
        // components first run.
        BuildPrefabs();

        Canvas = new GameObject("Canvas");
        // Same size as each page, so a page at 0,0 fills the canvas exactly.
        Canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);

        Page_1 page1 = Page<Page_1>("Page_1");
        page1.Btn_ShooterReady = Button("Btn_ShooterReady", page1.transform, 0, -200, 500, 160);
        page1.Btn_CP = Button("Btn_CP", page1.transform, 0, -500, 300, 120);
        // Starts at zero size, so it covers nothing until something resizes it.
        page1.Img_Select = Create("Img_Select", page1.transform, 0, 0, 0, 0).GetComponent<Image>();

        Page_2 page2 = Page<Page_2>("Page_2");
        page2.Txt_Time0 = Label("Txt_Time0", page2.transform, -150, 880, "000");
        page2.Txt_Time1 = Label("Txt_Time1", page2.transform, 150, 880, "00");
        page2.Txt_Score = Label("Txt_Score", page2.transform, 0, 760, "0");
        page2.txt_Total = Label("txt_Total", page2.transform, -350, 640, "0");
        page2.txt_Hit = Label("txt_Hit", page2.transform, 0, 640, "0");
        page2.txt_Miss = Label("txt_Miss", page2.transform, 350, 640, "0");
        page2.Txt_Result = Label("Txt_Result", page2.transform, 0, 100, "");
        page2.Btn_Tryagain = Button("Btn_Tryagain", page2.transform, 0, -250, 400, 140);
        // Sits over Btn_Tryagain and is 10 pixels larger on each side: 420 by 160 against 400 by
        // 140.
        page2.Img_Select2 = Create("Img_Select2", page2.transform, 0, -250, 420, 160).GetComponent<Image>();
        // Lies wholly off the page to the left. Its centre is at x -1080 and its width 1080, so it
        // spans -1620 to -540, ending at the page's left edge. In y it spans -960 to -760, resting
        // on the bottom edge.
        page2.obj_BottomMenu = Create("BottomMenu", page2.transform, -1080, -860, 1080, 200);
        page2.obj_BottomMenu.AddComponent<PolygonCollider2D>();
        // The stop button and Btn_CP are children of BottomMenu, so they move with it.
        page2.Btn_Stop = Button("Btn_Stop", page2.obj_BottomMenu.transform, -250, 0, 300, 120);
        page2.Btn_CP = Button("Btn_CP", page2.obj_BottomMenu.transform, 250, 0, 300, 120);
        // Spans x 360 to 520 and y -925 to -765, inside the page's bottom-right corner.
        page2.Btn_Menuopen = Button("Btn_Menuopen", page2.transform, 440, -845, 160, 160);
        // This selection frame is 10 pixels larger than the button on each side and is kept in no
        // field; it is reached only as the button's child.
        Create("Img_MenuSelect", page2.Btn_Menuopen.transform, 0, 0, 180, 180);
        page2.Img_Select = Create("Img_Select", page2.transform, 0, 0, 0, 0).GetComponent<Image>();

        // Page_3 gets no child objects here.
        Page_3 page3 = Page<Page_3>("Page_3");

        Page_4 page4 = Page<Page_4>("Page_4");
        page4.Btn_PageMove = Button("Btn_PageMove", page4.transform, 0, -400, 500, 160);
        page4.Img_Select = Create("Img_Select", page4.transform, 0, 0, 0, 0).GetComponent<Image>();

        Page_5 page5 = Page<Page_5>("Page_5");
        page5.Btn_PageMove = Button("Btn_PageMove", page5.transform, 0, -400, 500, 160);
        page5.Img_Select = Create("Img_Select", page5.transform, 0, 0, 0, 0).GetComponent<Image>();

        BG_Dimn dimn = Page<BG_Dimn>("Page_Dimn");
        Label("Txt_Dimn", dimn.transform, 0, 0, "READY");
        Dialog_Page dialog = Page<Dialog_Page>("Page_Dialog");

        // Made with Create rather than Page, so unlike the pages it stays active and LOADING shows
        // from the first frame.
        GameObject load = Create("Page_Load", Canvas.transform, 0, 0, 1080, 1920);
        Label("Txt_Load", load.transform, 0, 0, "LOADING");

        // A 48 by 48 image at the canvas centre, active from the start and without a collider.
        Image cursor = Create("Img_Cursor", Canvas.transform, 0, 0, 48, 48).GetComponent<Image>();

        GameObject sound = new GameObject("SoundMgr");
        SoundMgr soundMgr = sound.AddComponent<SoundMgr>();
        soundMgr.UI_audioclip = Clips("btn", "move");
        soundMgr.EFT_audioclip = Clips("beep", "hit_1", "hit_2", "miss_1", "miss_2", "zeroing_hit", "move", "ready", "standby", "flydied");
        // Two sources on one object: UI_Sound for interface clips and Eft_Sound for effect clips.
        soundMgr.UI_Sound = sound.AddComponent<AudioSource>();
        soundMgr.Eft_Sound = sound.AddComponent<AudioSource>();

        // Made last, so every reference assigned below points to an object that is already built.
        Game_Mgr gameMgr = new GameObject("Game_Mgr").AddComponent<Game_Mgr>();
        gameMgr.Page_Dialog = dialog;
        gameMgr.Page_Load = load;
        gameMgr.Page_dimn = dimn;
        gameMgr.Page1 = page1;
        gameMgr.Page2 = page2;
        gameMgr.Page3 = page3;
        gameMgr.Page4 = page4;
        gameMgr.Page5 = page5;
        gameMgr.img_Cursor = cursor;
    }

    // Stage_0..4: four fixed targets and the moving one (anchored at the stage's bottom centre),
    // each with three rings from the largest to the bull, and a bonus; and the bullet mark.
    static void BuildPrefabs()
    {
        for (int n = 0; n < 5; n++)
        {
            // Stage prefabs are full-screen roots with no parent, kept out of the canvas until
            // they are used.
            GameObject stage = Create("Stage_" + n, null, 0, 0, 1080, 1920);
            switch (n)
            {
                case 0: stage.AddComponent<Stage_0>(); break;
                case 1: stage.AddComponent<Stage_1>(); break;
                case 2: stage.AddComponent<Stage_2>(); break;
                case 3: stage.AddComponent<Stage_3>(); break;
                case 4: stage.AddComponent<Stage_4>(); break;
            }
            // Holds x,y pairs, so target i takes entries 2i and 2i+1. For example, i = 2 gives
            // (-420, -450) and i = 4, the moving target, gives (0, 0).
            float[] positions = { -420, 250, 420, 250, -420, -450, 420, -450, 0, 0 };
            for (int i = 0; i < 5; i++)
            {
                GameObject target = Create(i < 4 ? "ObjTarget_" + i : "ObjTarget_M", stage.transform, positions[i * 2], positions[i * 2 + 1], 200, 200);
                // With both anchors at (0.5, 0), the anchored position (0, 0) puts the moving
                // target's centre at the stage's bottom centre, not its middle.
                if (i == 4)
                    target.GetComponent<RectTransform>().anchorMin = target.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
                // The rings are nested and centred on the same point, so a point inside the
                // 60-pixel bull also lies inside the 130 and 200 rings.
                Button("Target0", target.transform, 0, 0, 200, 200);
                Button("Target1", target.transform, 0, 0, 130, 130);
                Button("Target2", target.transform, 0, 0, 60, 60);
            }
            Button("Obj_Bonus", stage.transform, 0, -800, 100, 100);
            // The stage is registered under "Prefabs/Stage_" plus its index, 0 to 4.
            Resources.Register("Prefabs/Stage_" + n, stage);
        }

        // The bullet mark is a 32 by 32 image with no collider, registered like the stages.
        GameObject bulletMark = Create("BulletMark", null, 0, 0, 32, 32);
        bulletMark.AddComponent<BulletMark>();
        Resources.Register("Prefabs/BulletMark", bulletMark);
    }
}
