/*
 * Runs a portrait kiosk screen that routes touch, mouse and keypad input to whichever page matches
 * the current game state, and animates moves between five pages. Start registers the serial-port
 * callbacks, loads config-driven bullet-mark size and volume, and shows a loading page until
 * CDefine.bSensorLoadSwitch turns true. Update drives a self-hiding cursor, turns mouse releases
 * and keyboard keys into the same handlers the serial port calls, and quits after 300 seconds
 * without a click or touch. The Movepage methods set CurState to WAITING while a page slides in,
 * which makes both input handlers ignore everything until the tween callback sets a page state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DG.Tweening;

public class Game_Mgr : MonoBehaviour
{
    /// <summary>
    /// Set by the first Start to run, so pages can reach the shared handlers and helpers.
    /// </summary>
    public static Game_Mgr Instance;

    public Dialog_Page Page_Dialog;
    /// <summary>
    /// While active, both input handlers drop all input, and Update hides it once sensor loading is
    /// flagged as done.
    /// </summary>
    public GameObject Page_Load;

    [NonSerialized]
    public Vector3 Bulletsize = Vector3.one;
    public BG_Dimn Page_dimn;

    public Page_1 Page1;
    public Page_2 Page2;
    public Page_3 Page3;
    public Page_4 Page4;
    public Page_5 Page5;

    [NonSerialized]
    public static bool isInitgame = false;

    public Image img_Cursor;

    [NonSerialized]
    public bool isAning = false;

    private bool isSendRequest = false;

    [NonSerialized]
    public Vector3 preMousePos = Vector3.zero;

    [NonSerialized]
    public Vector3 vecOriginScale = new Vector3(1f, 1f, 1f);
    private bool bIsInstallBootCheck = false;

    /// <summary>
    /// Seconds since the last accepted click or touch; reaching 300 quits the application.
    /// </summary>
    private float f5Timer = 0f;
    /// <summary>
    /// Seconds since the mouse last moved; capped at 2 once the cursor image is hidden.
    /// </summary>
    private float fCursorTime = 0f;

    [NonSerialized]
    public int nGameScore = 0;

    [NonSerialized]
    public float fGametime = 0f;

    [NonSerialized]
    public ResponseInfo RanklistInfo = new ResponseInfo();

    private void Awake()
    {
        // Keeps the display awake and forces a 1080x1920 full-screen resolution.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.SetResolution(1080, 1920, true);
    }

    private void Start()
    {
        if (Instance == null)
        {
            // A later duplicate destroys its own GameObject instead of replacing the existing
            // instance.
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        Page_Load.SetActive(true);

        //여려 프로그램이 최상단에 잇을경우 GUN POWER가 최상단에 유지되도록 코드.
        SingletonA<MHAlwaysOnTop>.Instance.BringWindowToTop();

        // 시리얼 포트 시작
        Singleton<MHSerialInterface>.Instance.StartA();
        // Serial touch-end and keypad events go to the same methods that Update uses for the mouse
        // and keyboard.
        Singleton<MHSerialInterface>.Instance.SetCallbackTouchEnded(onClickevent);
        Singleton<MHSerialInterface>.Instance.SetCallbackKeypadBegan(onArcadePush);

        // 로그 생성
        MHLogManager.LoadLog();

        // 총알자국 사이즈
        SetBulletMarkSize();

        // 볼륨사이즈
        AudioListener.volume = SingletonA<Config>.Instance.GetValueInt("effectvolume") * 0.01f;

        // 시작 페이지
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_1;
        // Page 1 is the starting page; the loading page stays on top of it until loading finishes.
        Page1.StartPage();

        img_Cursor.gameObject.SetActive(false);
        Cursor.visible = false;

        string FOLDERPATH = "C:\\GunPower\\Gunpower\\Launcher\\Output";
        string FILENAME = "serial.txt";
        // If the serial file exists, the machine ID is read and the load switch is set, so the
        // next Update hides the loading page right away.
        bool isFile = MHFileManager.IsFile(FOLDERPATH, FILENAME);
        if (isFile == true)
        {
            string ReadString = MHFileManager.LoadATS();
            CDefine.strMachineID = SingletonA<MHJsonParser>.Instance.GetStringValue(ReadString, "checkPcbSerial");
            CDefine.bSensorLoadSwitch = true;
        }
    }

    private void Update()
    {
        //mouse 커서 숨김 처리.
        if (Input.mousePosition != preMousePos)
        {
            preMousePos = Input.mousePosition;

            // The z of the screen position is dropped; z is cleared again after conversion so the
            // cursor sits on the UI plane.
            Vector2 intialMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(intialMousePosition);
            mousePosition.z = 0f;

            img_Cursor.transform.position = mousePosition;
            if (img_Cursor.gameObject.activeSelf == false)
            {
                img_Cursor.gameObject.SetActive(true);
            }
            fCursorTime = 0f;
        }

        fCursorTime += Time.deltaTime;
        // Once 2 seconds pass without mouse movement the cursor hides; clamping the timer keeps it
        // from growing without bound.
        if (fCursorTime >= 2f)
        {
            fCursorTime = 2f;
            if (img_Cursor.gameObject.activeSelf == true)
            {
                img_Cursor.gameObject.SetActive(false);
            }
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // A mouse release is treated as a click in screen coordinates, with isMouse true so no
            // y offset is applied.
            onClickevent(Input.mousePosition.x, Input.mousePosition.y, true);
        }

        //리시버 로드가 끝났을경우 로딩 이미지 끔.
        if (CDefine.bSensorLoadSwitch == true && Page_Load.activeSelf == true)
        {
            // The early return skips the idle timer and key checks on the frame the loading page
            // closes.
            Page_Load.SetActive(false);
            CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_1;
            return;
        }

        // 5분 동안 터치 안되면 강제종료
        f5Timer += Time.deltaTime;
        // Only onClickevent resets this timer, so keypad presses alone do not keep the application
        // running.
        if (f5Timer >= 300)
        {
            // 게임 종료
            Debug.Log("OVER 5 MINUTES QUIT");

            QuitGame();
        }

        // 아케이드 버튼 점검
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // The else-if chain sends at most one key per frame, and the first match in this order
            // wins.
            onArcadePush("U");
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            onArcadePush("D");
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            onArcadePush("L");
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            onArcadePush("R");
        }
        else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            onArcadePush("S");
        }
        else if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            onArcadePush("M");
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            onArcadePush("SPACE");
        }
        else if (Input.GetKeyDown(KeyCode.Backspace))
        {
            onArcadePush("BACKSPACE");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            onArcadePush("NUM_1");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            onArcadePush("NUM_2");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            onArcadePush("NUM_3");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            onArcadePush("NUM_4");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
        {
            onArcadePush("NUM_5");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
        {
            onArcadePush("NUM_6");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
        {
            onArcadePush("NUM_7");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
        {
            onArcadePush("NUM_8");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
        {
            onArcadePush("NUM_9");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            onArcadePush("NUM_0");
        }
        else if (Input.GetKeyDown(KeyCode.Delete))
        {
            onArcadePush("DELETE");
        }
    }


    public void onClickevent(float pointx, float pointy, bool isMouse = false)
    {
        // Input is dropped during transitions (WAITING), during the advertisement state, and while
        // the loading page is showing.
        if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_WAITING
            || CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_ADVERTISEMENT
            || Page_Load.gameObject.activeSelf == true)
        {
            return;
        }

        Vector2 intialMousePosition = new Vector3(pointx, pointy);

        if (isMouse == false)
        {
            // Serial touch coordinates are shifted up by the screen height before conversion; for
            // example, y = -300 on a 1920-pixel screen becomes 1620, while mouse input is used
            // unchanged.
            intialMousePosition.y = intialMousePosition.y + Screen.height;
        }
        
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(intialMousePosition);
        mousePosition.z = 0f;

        // Any click that passes the guard counts as activity and restarts the 5-minute quit timer.
        f5Timer = 0f;

        if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_1)
        {
            Page1.onClickevent(mousePosition);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_2)
        {
            // Page 2 is the only page told whether the click came from the mouse.
            Page2.onClickevent(mousePosition, isMouse);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_3)
        {
            Page3.onClickevent(mousePosition);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_4)
        {
            Page4.onClickevent(mousePosition);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_5)
        {
            Page5.onClickevent(mousePosition);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN)
        {
            Page_dimn.onClickevent(mousePosition);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIALOG)
        {
            Page_Dialog.onClickevent(mousePosition);
        }
    }

    public void onArcadePush(string keys)
    {
        // Same guard as onClickevent, but a key press does not reset the idle timer.
        if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_WAITING
           || CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_ADVERTISEMENT
           || Page_Load.gameObject.activeSelf == true)
        {
            return;
        }

        if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_1)
        {
            Page1.onArcadePush(keys);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_2)
        {
            Page2.onArcadePush(keys);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_3)
        {
            Page3.onArcadePush(keys);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_4)
        {
            Page4.onArcadePush(keys);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_5)
        {
            Page5.onArcadePush(keys);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN)
        {
            Page_dimn.onArcadePush(keys);
        }
        else if (CDefine.CurState == CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIALOG)
        {
            Page_Dialog.onArcadePush(keys);
        }
    }

    public void SetBulletMarkSize()
    {
        // Mark scale is 32 / nMoSize times shotpointsize * 0.02; for example, nMoSize 32 and
        // shotpointsize 50 give 1.0, and nMoSize 16 doubles that to 2.0.
        int tMosize = SingletonA<Config>.Instance.GetValueInt("nMoSize");

        // 원하는 Object의 size
        float taimsize = 32.0f / tMosize;
        float tbuul = SingletonA<Config>.Instance.GetValueInt("shotpointsize") * 0.02f * taimsize;

        Bulletsize = new Vector3(tbuul, tbuul, tbuul);
    }

    public void QuitGame()
    {
        // Releases the serial interface and closes the log before the application exits.
        Singleton<MHSerialInterface>.Instance.Release();

        MHLogManager.Destroy();

        Application.Quit();
    }

    /// <summary>
    /// Waits 3 seconds, runs the native full-screen check, then waits another half second before
    /// setting bIsInstallBootCheck.
    /// </summary>
    private IEnumerator FullScreenCheck()
    {
        yield return new WaitForSeconds(3f);

        Singleton<NativeInternaluart>.Instance.FullScreenCheck();

        yield return new WaitForSeconds(0.5f);

        bIsInstallBootCheck = true;
    }

    public void SetImageselect(GameObject obj, GameObject imgSelect)
    {
        // Shows the highlight and sizes it 15 units wider and taller than the target, centred on
        // the target's x and y at z = 1.
        imgSelect.gameObject.SetActive(true);
        imgSelect.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().sizeDelta.x + 15, obj.GetComponent<RectTransform>().sizeDelta.y + 15);
        imgSelect.GetComponent<RectTransform>().position = new Vector3(obj.GetComponent<RectTransform>().position.x, obj.GetComponent<RectTransform>().position.y, 1f);
    }


    public string getObjName(Vector3 worldpos)
    {
        // A zero direction and zero distance make this a point test at worldpos, so it hits only a
        // 2D collider under that point.
        RaycastHit2D hit = Physics2D.Raycast(worldpos, Vector2.zero, 0f);

        if (hit.collider == null)
        {
            Debug.Log("CLICK NULL");
            // Callers get an empty string when no collider is under the point.
            return "";
        }
        else
        {
            Debug.Log("MOUSE CLICK OBJECT NAME : " + hit.collider.gameObject.name);
            return hit.collider.gameObject.name;
        }
    }

    public string getParentname(Vector3 worldpos)
    {
        RaycastHit2D hit = Physics2D.Raycast(worldpos, Vector2.zero, 0f);

        if (hit.collider == null)
        {
            Debug.Log("CLICK NULL");
            return "";
        }
        else
        {
            Debug.Log("MOUSE CLICK OBJECT NAME : " + hit.collider.gameObject.name);
            // Returns the name of the hit object's parent rather than its own name.
            return hit.collider.gameObject.transform.parent.name;
        }
    }

    /// <summary>
    /// Blocks input, puts page 2 at anchored y 1980, starts it and shows the dim layer, then tweens
    /// its world Y to 0 over 0.8 s with an OutExpo ease.
    /// </summary>
    public void Movepage_1to2()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;

        Page2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1980f, 0f);
        Page2.gameObject.SetActive(true);
        Page2.StartPage();

        Page_dimn.ShowPage();

        // The higher sibling index draws page 2 above page 1 while it slides in.
        Page2.transform.SetSiblingIndex(1);
        Page1.transform.SetSiblingIndex(0);

        // This callback closes page 1 and starts page 2's standby and the dim timer, but does not
        // set CurState, so it stays WAITING here.
        Page2.GetComponent<RectTransform>().DOMoveY(0, 0.8f).SetEase(Ease.OutExpo).OnComplete(
        () =>
        {
            Page1.ClosePage();
            Page_dimn.StartBoxtime();
            Page2.StandbyPage();
        });
    }

    /// <summary>
    /// Slides page 1 in over page 2; input stays blocked until the tween ends and the state returns
    /// to PAGE_1.
    /// </summary>
    public void Movepage_2to1()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;

        Page1.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1980f, 0f);
        Page1.gameObject.SetActive(true);
        Page1.StartPage();

        Page1.transform.SetSiblingIndex(1);
        Page2.transform.SetSiblingIndex(0);

        Page1.GetComponent<RectTransform>().DOMoveY(0, 0.8f).SetEase(Ease.OutExpo).OnComplete(
        () =>
        {
            // State is set before page 2 closes, so input reopens on the same frame the old page
            // is torn down.
            CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_1;

            Page2.ClosePage();
        });
    }

    /// <summary>
    /// Same slide-in as Movepage_2to1, but page 3 is the page closed afterwards.
    /// </summary>
    public void Movepage_3to1()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;

        Page1.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1980f, 0f);
        Page1.gameObject.SetActive(true);
        Page1.StartPage();

        Page1.transform.SetSiblingIndex(1);
        Page3.transform.SetSiblingIndex(0);

        Page1.GetComponent<RectTransform>().DOMoveY(0, 0.8f).SetEase(Ease.OutExpo).OnComplete(
        () =>
        {
            CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_1;

            Page3.ClosePage();
        });
    }

    /// <summary>
    /// Mirrors Movepage_1to2 with page 3 as the outgoing page, including the dim layer and a
    /// callback that leaves CurState at WAITING.
    /// </summary>
    public void Movepage_3to2()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;

        Page2.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1980f, 0f);
        Page2.gameObject.SetActive(true);
        Page2.StartPage();

        Page_dimn.ShowPage();

        Page2.transform.SetSiblingIndex(1);
        Page3.transform.SetSiblingIndex(0);

        Page2.GetComponent<RectTransform>().DOMoveY(0, 0.8f).SetEase(Ease.OutExpo).OnComplete(
        () =>
        {
            Page3.ClosePage();
            Page_dimn.StartBoxtime();
            Page2.StandbyPage();
        });
    }

    public void Movepage_2to3(bool isSuccess, bool isAftergame = true)
    {
    }

    /// <summary>
    /// Slides page 4 in over page 3 and sets PAGE_4 once the 0.8 s tween completes.
    /// </summary>
    public void Movepage_3to4()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;

        Page4.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1980f, 0f);
        Page4.gameObject.SetActive(true);
        Page4.StartPage();

        Page4.transform.SetSiblingIndex(1);
        Page3.transform.SetSiblingIndex(0);

        Page4.GetComponent<RectTransform>().DOMoveY(0, 0.8f).SetEase(Ease.OutExpo).OnComplete(
        () =>
        {
            CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_4;

            Page3.ClosePage();
        });
    }

    /// <summary>
    /// Slides page 5 in over page 4; state becomes PAGE_5 before page 4 closes.
    /// </summary>
    public void Movepage_4to5()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_WAITING;

        Page5.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1980f, 0f);
        Page5.gameObject.SetActive(true);
        Page5.StartPage();

        Page5.transform.SetSiblingIndex(1);
        Page4.transform.SetSiblingIndex(0);

        Page5.GetComponent<RectTransform>().DOMoveY(0, 0.8f).SetEase(Ease.OutExpo).OnComplete(
        () =>
        {
            CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_5;
            Page4.ClosePage();
        });
    }
}
