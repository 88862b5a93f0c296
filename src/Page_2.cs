/*
 * Runs one play session of a target-shooting page. StartPage resets counters and loads Stage_0
 * from Resources, and StandbyPage hands control to that stage's Stage component. StartPlay or
 * StartStage then set isPlaying and restart the tweens with id "SANDTIMER". While playing, Update
 * advances a 120-second clock, and onClickevent classifies each shot by the name of the object
 * under worldpos: it counts hits and misses, scores targets and bonuses, and spawns fading bullet
 * marks. Five target hits call FinishStage, which slides the next stage prefab in from above.
 * Endgame shows the result, and arcade keys move a selection index over the bottom menu and the
 * retry button.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Page_2 : MonoBehaviour
{
    /// <summary>
    /// Highlight image that setImageseletbytabnum places over Btn_Stop or Btn_CP when nTabNum is 1
    /// or 2.
    /// </summary>
    public Image Img_Select;
    public GameObject obj_Bulletmark;
    public Text Txt_Time0;
    public Text Txt_Time1;
    public Text Txt_Score;
    public Text   txt_Total;
    public Text   txt_Hit;
    public Text   txt_Miss;
    public Text   Txt_Result;
    /// <summary>
    /// Shots fired while playing, reset by StartPage and StartPlay; reaching 50 ends the game in
    /// onClickevent.
    /// </summary>
    [NonSerialized]
    public int nTotalCount=0;
    [NonSerialized]
    public int nHitCount=0;
    [NonSerialized]
    public int nMissCount=0;
    [NonSerialized]
    public int  nScore=0;

    /// <summary>
    /// Target hits in the current stage, reset by StartPage and by ChangeStage when a new stage
    /// loads; reaching 5 calls FinishStage.
    /// </summary>
    [NonSerialized]
    public int  nTargetCount=0;
    /// <summary>
    /// Seconds elapsed while isPlaying, advanced in TimerUpdate; Endgame truncates it to
    /// hundredths.
    /// </summary>
    float fGametime=0f;
    bool isPlaying = false;
    /// <summary>
    /// Selection for arcade keys: 0 is Btn_Menuopen, 1 Btn_Stop, 2 Btn_CP and 3 Btn_Tryagain
    /// (highlighted by Img_Select2); setImageseletbytabnum redraws it.
    /// </summary>
    int nTabNum = 0;
    public GameObject obj_BottomMenu;
    public Image Btn_Menuopen;
    public Image Btn_Stop;
    public Image Btn_CP;
    public Image Btn_Tryagain;
    public Image Img_Select2;


    //game
    //-- 스테이지파일
    GameObject obj_BG;
    /// <summary>
    /// Outgoing stage during a ChangeStage slide, destroyed when the slide completes.
    /// </summary>
    GameObject obj_preBG;
    /// <summary>
    /// Index of the loaded Stage_N prefab; a value above 4 means every stage has been played.
    /// </summary>
    [NonSerialized]
    public int nCurrentStage=0;
    //총알
    List<GameObject> list_BulletMark = new List<GameObject>();
    /// <summary>
    /// Resets the page for a new game: it destroys any stage objects, clears counters, texts and
    /// bullet marks, and loads Stage_0 at the origin as child 0 so that it draws behind the page's
    /// other children. It leaves isPlaying false, so play begins only when StartPlay or StartStage
    /// runs.
    /// </summary>
    public void StartPage()
    {
        Destroy(obj_BG);
        Destroy(obj_preBG);

        this.gameObject.SetActive(true);

        obj_BottomMenu.SetActive(false);
        ClearBulletMark();

        nTabNum = 0;
        Game_Mgr.Instance.nGameScore = 0;
        Game_Mgr.Instance.fGametime = 0f;

        fGametime = 0f;
        isPlaying = false;

        nCurrentStage = 0;

        obj_BG = (GameObject)Instantiate(Resources.Load("Prefabs/Stage_0"));
        obj_BG.transform.SetParent(this.gameObject.transform);
        obj_BG.GetComponent<RectTransform>().localScale = Vector3.one;
        obj_BG.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        obj_BG.transform.SetSiblingIndex(0);

        // Hides every stage child whose name is longer than nine characters; children with shorter
        // names keep the state the prefab gave them.
        for(int i=0; i < obj_BG.transform.childCount; i++)
        {
            if (obj_BG.transform.GetChild(i).name.Length > 9)
                obj_BG.transform.GetChild(i).gameObject.SetActive(false);
        }


        Txt_Time0.text = "000";
        Txt_Time1.text = "00";

        Txt_Score.text = "0";
        txt_Total.text = "0";
        txt_Hit.text = "0";
        txt_Miss.text = "0";
        Txt_Result.text = "";
        Txt_Result.gameObject.SetActive(false);

        nTotalCount = 0;
        nHitCount = 0;
        nMissCount = 0;
        nScore = 0;

        nTargetCount = 0;

        // HideMenu sets nTabNum back to 0 when its slide finishes, but it returns at once if a
        // menu tween is already running.
        HideMenu();

        Btn_Tryagain.gameObject.SetActive(false);
        Img_Select2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Increments nCurrentStage before checking it. Unless the index passed 4 or 50 shots were
    /// already fired, it loads Stage_N 1920 units above the page, slides it down to 0 over 0.8 s,
    /// then destroys the old stage and calls StandbyPage. After Stage_4 the index becomes 5 with
    /// nothing loaded, and onClickevent reads that as the end of the game.
    /// </summary>
    public void ChangeStage()
    {
        nCurrentStage++;
        if (nCurrentStage > 4 || nTotalCount >= 50)
           return;

      

        obj_preBG = obj_BG;

        obj_BG = (GameObject)Instantiate(Resources.Load("Prefabs/Stage_"+nCurrentStage.ToString()));
        obj_BG.transform.SetParent(this.gameObject.transform);
        obj_BG.GetComponent<RectTransform>().localScale = Vector3.one;
        obj_BG.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 1920f, 0f);
        // The new stage takes sibling index 1 and the old one index 0, so the incoming stage draws
        // over the outgoing one while both stay behind the page's other children.
        obj_BG.transform.SetSiblingIndex(1);
        obj_preBG.transform.SetSiblingIndex(0);

        for (int i = 0; i < obj_BG.transform.childCount; i++)
        {
            if (obj_BG.transform.GetChild(i).name.Length > 9)
                obj_BG.transform.GetChild(i).gameObject.SetActive(false);
        }
        obj_BG.SetActive(true);

        Game_Mgr.Instance.Page_dimn.ShowPage();
        Game_Mgr.Instance.Page_dimn.StartBoxtime();
        // The callback reads obj_preBG when it fires, so another ChangeStage must not start within
        // the 0.8 s slide.
        obj_BG.GetComponent<RectTransform>().DOMoveY(0f, 0.8f).SetEase(Ease.InOutQuart).OnComplete(() => {
            obj_preBG.SetActive(false);
            Destroy(obj_preBG);

            StandbyPage();
        });

        // Reached only when a new stage loads; after the early return above, the count stays at 5
        // or more.
        nTargetCount = 0;
    }

    /// <summary>
    /// Stops the clock and pauses the "SANDTIMER" tweens before loading the next stage; isPlaying
    /// stays false until StartStage or StartPlay sets it again.
    /// </summary>
    public void FinishStage()
    {
        isPlaying = false;
        DOTween.Pause("SANDTIMER");

        ChangeStage();
    }

    void UpdateBonus()
    {
        
    }

  

    /// <summary>
    /// Resumes play for a new stage without touching the counters or fGametime, so time and shots
    /// carry over from stage to stage.
    /// </summary>
    public void StartStage()
    {
        isPlaying = true;
        DOTween.Restart("SANDTIMER", true, -1f);
        DOTween.Play("SANDTIMER");
    }

    /// <summary>
    /// Calls StandbyGame on the Stage component of the current stage prefab, so obj_BG must already
    /// be loaded.
    /// </summary>
    public void StandbyPage()
    {
        obj_BG.GetComponent<Stage>().StandbyGame();
    }

    /// <summary>
    /// Starts play for the first stage. Unlike StartStage, it first zeroes the shot counts and the
    /// clock; nScore and nTargetCount are reset only by StartPage.
    /// </summary>
    public void StartPlay()
    {
        nTotalCount = 0;
        nHitCount = 0;
        nMissCount = 0;
        isPlaying = true;
        fGametime = 0f;
        Game_Mgr.Instance.fGametime = 0f;
        
        DOTween.Restart("SANDTIMER", true,-1f);
        DOTween.Play("SANDTIMER");
        
    }

    


    public void ClosePage()
    {

        ClearBulletMark();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every mark still tracked and empties the list. The fade callbacks destroy marks
    /// without removing them, so the list holds each mark until this runs.
    /// </summary>
    void ClearBulletMark()
    {
        if (list_BulletMark != null && list_BulletMark.Count > 0)
        {
            for (int i = 0; i < list_BulletMark.Count; i++)
                Destroy(list_BulletMark[i]);

            list_BulletMark.Clear();
        }
    }

    /// <summary>
    /// Advances the clock by frame time while playing and shows it as a three-digit whole-second
    /// field and a two-digit hundredths field; the game ends at 120 seconds.
    /// </summary>
    void TimerUpdate()
    {
        if (isPlaying == false)
            return;

        fGametime += Time.deltaTime;

        string strtemps = "";
        string strtempb = "";

        int t_temp =(int)Math.Truncate(fGametime);
        // For example 12.5 seconds gives 12 and is shown as "012". Zero falls to the last branch
        // and shows "000", and 100 or more prints unpadded.
        if (t_temp < 10 && t_temp > 0)
            strtemps = "00" + t_temp.ToString();
        else if (t_temp >= 10 && t_temp < 100)
            strtemps = "0" + t_temp.ToString();
        else if (t_temp >= 100)
            strtemps = t_temp.ToString();
        else
            strtemps = "000";

        Txt_Time0.text = strtemps;

        // Hundredths: for 12.5, truncating 1250 and dividing by 100 gives 12.5; subtracting 12
        // leaves 0.5, and multiplying by 100 gives 50, shown as "50".
        t_temp =(int)(((float)Math.Truncate(100f * fGametime) / 100f - t_temp)*100f);
        if (t_temp < 10 && t_temp > 0)
            strtempb = "0" + t_temp.ToString();
        else if (t_temp >= 10)
            strtempb = t_temp.ToString();
        else
            strtempb = "00";

        Txt_Time1.text = strtempb;

        // Endgame clears isPlaying, so this success result is triggered once.
        if (this.fGametime >= 120f)
        {
            Endgame(true);
        }
    }

 

    // Update is called once per frame
    void Update()
    {

         TimerUpdate();
    }

    /// <summary>
    /// Handles one shot or tap at worldpos by dispatching on the name of the object that Game_Mgr
    /// finds there. With ismouse true, shots on empty space, targets and the bonus are ignored,
    /// while menu buttons still respond. After dispatch it redraws the counters and ends the game
    /// at 50 shots or once the stage index passes 4.
    /// </summary>
    public void onClickevent(Vector3 worldpos,bool ismouse=false)
    {
        string strname = Game_Mgr.Instance.getObjName(worldpos);
        string strparentname = Game_Mgr.Instance.getParentname(worldpos);

        // Any click starts closing an open menu. A click on Btn_Menuopen then reaches HideMenu a
        // second time, which returns because the tween flag is already set.
        if(obj_BottomMenu.activeSelf)
        {
             HideMenu();
        }

        // An empty name is a miss: it adds to the total and miss counts and leaves a mark that
        // fades over 0.5 s.
        if (strname == "" || strname == null)
        {
            if (isPlaying == false)
                return;

            if (ismouse == false)
            {

                nTotalCount++;
                nMissCount++;

                //총알이펙트
                GameObject bulletmarkobj = (GameObject)Instantiate(Resources.Load("Prefabs/BulletMark"));
                bulletmarkobj.transform.SetParent(this.gameObject.transform);
                bulletmarkobj.GetComponent<BulletMark>().ShowBulletMark(worldpos);
                list_BulletMark.Add(bulletmarkobj);
                bulletmarkobj.GetComponent<Image>().DOFade(0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {

                    Destroy(bulletmarkobj);

                });

                SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_MISS_1);
            }

        }
        else if (strname.Substring(0,6) == "Target")
        {
            if (isPlaying == false)
                return;

            if (ismouse == false)
            {

                // A target hit counts as a shot, as a hit and as a stage hit; its mark fades in
                // 0.02 s instead of 0.5 s.
                nTotalCount++;
                nHitCount++;
                nTargetCount++;

        //총알이펙트
                GameObject bulletmarkobj = (GameObject)Instantiate(Resources.Load("Prefabs/BulletMark"));
                bulletmarkobj.transform.SetParent(this.gameObject.transform);
                bulletmarkobj.GetComponent<BulletMark>().ShowBulletMark(worldpos);
                list_BulletMark.Add(bulletmarkobj);
                bulletmarkobj.GetComponent<Image>().DOFade(0f, 0.02f).SetEase(Ease.Linear).OnComplete(() =>
                {

                    Destroy(bulletmarkobj);

                });


                SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_HIT_1);
            
                // The stage is told the name of the hit object's parent before scoring.
                obj_BG.GetComponent<Stage>().HitTarget(strparentname);

                // A parent name starting with "ObjTarget_M" adds a bonus. Target0 scores 100
                // (+100), Target1 200 (+200) and Target2 400 (+300), so Target2 on an ObjTarget_M
                // parent adds 700. Other names starting with "Target" count as hits but add no
                // points.
                bool isbigtarget=false;
                if (strparentname.Substring(0, 11) == "ObjTarget_M")
                    isbigtarget=true;

                if (strname == "Target0")
                {
                    nScore += 100;
                    if (isbigtarget == true)
                        nScore += 100;

                }
                else if (strname == "Target1")
                {
                    nScore += 200;
                    if (isbigtarget == true)
                        nScore += 200;
                }
                else if (strname == "Target2")
                {
                    nScore += 400;
                    if (isbigtarget == true)
                        nScore += 300;
                }

                Txt_Score.text = nScore.ToString();

                // The fifth target hit in a stage ends it, and FinishStage stops the clock before
                // ChangeStage loads the next stage.
                if (this.nTargetCount >= 5)
                {
                    FinishStage();
                }
            }

      


        }
        else if (strname == "Obj_Bonus")
        {



            if (isPlaying == false)
                return;

            // A bonus hit adds 1000 points but is not counted as a shot, hit or stage target, so
            // it cannot end the stage or the game.
            if (ismouse == false)
            {

                //총알이펙트
                GameObject bulletmarkobj = (GameObject)Instantiate(Resources.Load("Prefabs/BulletMark"));
                bulletmarkobj.transform.SetParent(this.gameObject.transform);
                bulletmarkobj.GetComponent<BulletMark>().ShowBulletMark(worldpos);
                list_BulletMark.Add(bulletmarkobj);
                bulletmarkobj.GetComponent<Image>().DOFade(0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {

                    Destroy(bulletmarkobj);

                });


                SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_HIT_2);
                nScore += 1000;
                Txt_Score.text = nScore.ToString();
            }


        }
       else  if (strname == "BottomMenu")
        {
            // Clicks on the menu panel itself play the miss sound and count nothing.
            SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_MISS_1);
        }
        else if (strname == "Btn_Menuopen")
        {



            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);
            onBtnMenuopen();
        }
        else if (strname == "Btn_Stop")
        {

            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);

            // The button sound always plays, but Stop ends the game as a failure only while play
            // is running.
            if (isPlaying == false)
                return;

            Endgame(false);
        }
        else if (strname == "Btn_Tryagain")
        {

            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);

            HideMenu();
            onTryagain();
        }
        else if (strname == "Btn_CP")
        {
            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);
            Game_Mgr.Instance.QuitGame();
        }

        // The early returns above skip this redraw, and they happen only when nothing was counted.
        txt_Total.text = this.nTotalCount.ToString();
        txt_Hit.text = this.nHitCount.ToString();
        txt_Miss.text = this.nMissCount.ToString();

        // The game ends at 50 shots or after the last stage, once; a result already shown stays.
        if ((nTotalCount >= 50 || nCurrentStage > 4) && Txt_Result.gameObject.activeSelf == false)
        {
            // For example, the fifth target on Stage_4 runs FinishStage; ChangeStage raises
            // nCurrentStage to 5 and returns, and this check then shows the success result.
            Endgame(true);
        }

    }


    /// <summary>
    /// Moves the menu selection with arcade keys: L and R move between Stop (1) and CP (2), U and D
    /// move between the menu button (0) and the open menu (1) or retry (3), and S activates the
    /// selected item.
    /// </summary>
    public void onArcadePush(string keys)
    {
        if (keys == "L")
        {
           
            // L moves only from 2 to 1, and R only from 1 to 2; at any other position the
            // highlight is just redrawn.
            if (nTabNum == 2)
                nTabNum--;

            setImageseletbytabnum();
        }
        else if (keys == "R")
        {
          
            if (nTabNum == 1)
                nTabNum++;

            setImageseletbytabnum();
        }
        else if (keys == "U")
        {
          
          
            // Up from 0 selects retry only once it is visible; the menu check below then sees 3
            // and only redraws.
            if(nTabNum ==0 && Btn_Tryagain.gameObject.activeSelf == true)
            {
                nTabNum = 3;

                setImageseletbytabnum();
            }

            if(obj_BottomMenu.activeSelf==true)
            {
                if (nTabNum == 1 || nTabNum == 2) nTabNum = 0;

                setImageseletbytabnum();
            }
        }
        else if (keys == "D")
        {
            
            if (obj_BottomMenu.activeSelf == true)
            {
                if (nTabNum == 0) nTabNum = 1;

                setImageseletbytabnum();
            }

            // This runs after the menu check, so D from 3 always returns to 0.
            if (nTabNum == 3)
            {
                nTabNum = 0;

                setImageseletbytabnum();
            }
        }
        else if (keys == "S")
        {

            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);

            if (nTabNum == 0)
                onBtnMenuopen();
            else if (nTabNum == 1)
            {
                if(obj_BottomMenu.activeSelf)
                    HideMenu();

                // Selecting Stop closes the menu and ends the game as a failure, but only while
                // playing.
                if (isPlaying == false)
                    return;
                
                Endgame(false );

            }
            else if (nTabNum == 2)
                Game_Mgr.Instance.QuitGame();
            else if(nTabNum == 3)
            {
                HideMenu();
                onTryagain();

                // StartPage inside onTryagain sets nTabNum to 0, so it is set back to 3 and the
                // highlight redrawn.
                nTabNum = 3;
                setImageseletbytabnum();
            }
        }
    }


    /// <summary>
    /// Either branch does nothing while Game_Mgr.Instance.isAning is set.
    /// </summary>
    public void onBtnMenuopen()
    {
        if(obj_BottomMenu.activeSelf)
        {
            HideMenu();
            return;
        }

        ShowMenu();
    }

    /// <summary>
    /// Slides the menu to x -1080 over 0.6 s while moving Btn_Menuopen to y -845 and clearing its
    /// rotation. Game_Mgr.Instance.isAning blocks overlapping show and hide calls until the slide
    /// completes, and only then are the panel deactivated and nTabNum reset to 0. It animates even
    /// when the menu is already hidden.
    /// </summary>
    public void HideMenu()
    {
        if (Game_Mgr.Instance.isAning == true)
            return;

        Game_Mgr.Instance.isAning = true;

        Img_Select.gameObject.SetActive(false);
        Btn_Menuopen.GetComponent<RectTransform>().DOLocalMoveY(-845f, 0.5f);
        Btn_Menuopen.GetComponent<RectTransform>().DORotate(new Vector3(0f, 0f,0f), 0.5f);

        obj_BottomMenu.GetComponent<RectTransform>().DOLocalMoveX(-1080f, 0.6f).SetEase(Ease.InOutFlash).OnComplete(()=> {

            obj_BottomMenu.SetActive(false);
            nTabNum = 0;
            setImageseletbytabnum();
            Game_Mgr.Instance.isAning = false;
        });
    }
    /// <summary>
    /// Activates the panel first so that it is visible while sliding to x 0, then raises
    /// Btn_Menuopen to y -615 and turns it 180 degrees, using the same isAning guard as HideMenu.
    /// </summary>
    public void ShowMenu()
    {
        if (Game_Mgr.Instance.isAning == true)
            return;

        Game_Mgr.Instance.isAning = true;

        Img_Select.gameObject.SetActive(false); 
        obj_BottomMenu.SetActive(true);

        Btn_Menuopen.GetComponent<RectTransform>().DOLocalMoveY(-615f, 0.5f);
        Btn_Menuopen.GetComponent<RectTransform>().DORotate(new Vector3(0f, 0f, 180f), 0.5f);

        obj_BottomMenu.GetComponent<RectTransform>().DOLocalMoveX(0f, 0.6f).SetEase(Ease.InOutFlash).OnComplete(() =>
        {

            obj_BottomMenu.SetActive(true);
            nTabNum = 0;
            setImageseletbytabnum();
            Game_Mgr.Instance.isAning = false;
        });
    }

    /// <summary>
    /// Redraws the selection for nTabNum: 0 shows Btn_Menuopen's first child, 1 and 2 place
    /// Img_Select on Btn_Stop or Btn_CP through Game_Mgr, and 3 shows Img_Select2. Any other value
    /// changes nothing.
    /// </summary>
    void setImageseletbytabnum()
    {
        if (nTabNum == 0)
        {
            Img_Select.gameObject.SetActive(false);
            Btn_Menuopen.transform.GetChild(0).gameObject.SetActive(true);
            Img_Select2.gameObject.SetActive(false);

        }else if(nTabNum == 1)
        {
            Btn_Menuopen.transform.GetChild(0).gameObject.SetActive(false);
            Img_Select.gameObject.SetActive(true);
            Img_Select2.gameObject.SetActive(false);

            Game_Mgr.Instance.SetImageselect(Btn_Stop.gameObject, Img_Select.gameObject);
        }
        else if (nTabNum == 2)
        {
            Btn_Menuopen.transform.GetChild(0).gameObject.SetActive(false);
            Img_Select.gameObject.SetActive(true);
            Img_Select2.gameObject.SetActive(false);

            Game_Mgr.Instance.SetImageselect(Btn_CP.gameObject, Img_Select.gameObject);
        }
        else if (nTabNum == 3)
        {
            Img_Select.gameObject.SetActive(false);
            Btn_Menuopen.transform.GetChild(0).gameObject.SetActive(false);
            Img_Select2.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops play, truncates fGametime to hundredths (87.456 becomes 87.45), and copies time and
    /// score into Game_Mgr.Instance. It then shows a rich-text result that scales up from 0.3 over
    /// 2 s, and Btn_Tryagain appears only when that scaling finishes. Success shows score and
    /// seconds; failure shows FAIL.
    /// </summary>
    public void Endgame(bool isSuccess)
    {
        string strResult = "";

        isPlaying= false;

        this.fGametime = (float)Math.Truncate(100f * fGametime) / 100f;
        Game_Mgr.Instance.fGametime = fGametime;
        Game_Mgr.Instance.nGameScore = nScore;

        if (isSuccess)
            strResult = "<color=#0000ff><size=100>"+Game_Mgr.Instance.nGameScore.ToString()+"</size><size=80>  SCORE</size>\n<size=100>"+this.fGametime.ToString()+"</size><size=80>  SECOND</size></color>";
        else
            strResult = "<size=150><color=#ff0000>FAIL</color></size>";

        Txt_Result.text = strResult;
        Txt_Result.gameObject.SetActive(true);
        Txt_Result.GetComponent<RectTransform>().localScale = new Vector3(0.3f,0.3f,0.3f);
        Txt_Result.GetComponent<RectTransform>().DOScale(Vector3.one, 2f).SetEase(Ease.OutExpo).OnComplete(() => {
            Btn_Tryagain.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Restarts from Stage_0. StandbyPage must follow StartPage because it uses the obj_BG that
    /// StartPage creates, and play waits for StartPlay.
    /// </summary>
    public void onTryagain()
    {
        Game_Mgr.Instance.Page_dimn.ShowPage();

        StartPage();
        Game_Mgr.Instance.Page_dimn.StartBoxtime();

        StandbyPage();
    }

}
