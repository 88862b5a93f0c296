/*
 * Runs the first page, where either a pointer click or an arcade key leads to the next page or
 * quits. Clicks are resolved to an object name through Game_Mgr, and each click leaves a fading
 * bullet mark. Arcade keys move a two-slot selection between the two buttons. StartPage must run
 * before input is used, because it resets the selection and loads a random stage background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Page_1 : MonoBehaviour
{

    public Image Btn_ShooterReady;
    public Image Btn_CP;

    public Image Img_Select;

    GameObject obj_BG;

    List<GameObject> list_BulletMark = new List<GameObject>();

    /// <summary>
    /// Selected slot: 0 for Btn_ShooterReady, 1 for Btn_CP.
    /// </summary>
    int nTabNum = 0;

    public void StartPage()
    {
        // Removes the previous page visit's background before a new one is loaded.
        Destroy(obj_BG);

        this.gameObject.SetActive(true);

        ClearBulletMark();

        nTabNum = 0;

        Game_Mgr.Instance.SetImageselect(Btn_ShooterReady.gameObject, Img_Select.gameObject);

        // Int range excludes 5, so one of Stage_0 to Stage_4 is loaded.
        string strstage = "Prefabs/Stage_" + Random.Range(0, 5);

        obj_BG = Instantiate(Resources.Load(strstage)) as GameObject;
        obj_BG.transform.SetParent(this.gameObject.transform);
        // SetParent keeps world position by default, which can change scale, so scale is reset to
        // one.
        obj_BG.GetComponent<RectTransform>().localScale = Vector3.one;

        // First sibling is drawn first, placing the background behind the buttons.
        obj_BG.transform.SetSiblingIndex(0);

    }

    public void ClosePage()
    {
        ClearBulletMark();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every tracked mark and empties the list, so no marks remain from an earlier visit.
    /// </summary>
    void ClearBulletMark()
    {
        if (list_BulletMark == null || list_BulletMark.Count <= 0)
            return;

        for (int i = 0; i < list_BulletMark.Count; ++i)
        {
            Destroy(list_BulletMark[i]);
        }

        list_BulletMark.Clear();
    }

    public void onClickevent(Vector3 worldpos)
    {
        string str = Game_Mgr.Instance.getObjName(worldpos);

        // A mark is shown for every click, even a miss, and is destroyed when its one-second fade
        // ends.
        GameObject tempobj = Instantiate(Resources.Load("Prefabs/BulletMark")) as GameObject;
        tempobj.transform.SetParent(this.gameObject.transform);
        tempobj.GetComponent<BulletMark>().ShowBulletMark(worldpos);
        list_BulletMark.Add(tempobj);
        tempobj.GetComponent<Image>().DOFade(0.0f, 1.0f).SetEase(Ease.Linear).OnComplete(delegate
        {
            Destroy(tempobj);
        });

        // No object under the click counts as a miss and plays the miss sound instead of a button
        // action.
        if (str == "" || str == null)
        {
            SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_MISS_1);
            return;
        }

        if (str == "Btn_ShooterReady")
        {
            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);
            Game_Mgr.Instance.Movepage_1to2();
        }
        else if(str == "Btn_CP")
        {
            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);
            Game_Mgr.Instance.QuitGame();
        }

    }

    /// <summary>
    /// L and R only move between slots 0 and 1 with no wraparound. U and D do nothing, and S
    /// confirms the current slot.
    /// </summary>
    public void onArcadePush( string keys )
    {
        if( keys == "L")
        {
            if(nTabNum == 1)
            {
                nTabNum -= 1;
                Game_Mgr.Instance.SetImageselect(Btn_ShooterReady.gameObject, Img_Select.gameObject);
            }
        }
        else if( keys == "R")
        {
            if( nTabNum == 0)
            {
                nTabNum += 1;
                Game_Mgr.Instance.SetImageselect(Btn_CP.gameObject, Img_Select.gameObject);
            }
        }
        else if( keys == "U")
        {
        }
        else if( keys == "D")
        {
        }
        else if( keys == "S")
        {
            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);

            if( nTabNum == 0)
            {
                Game_Mgr.Instance.Movepage_1to2();
            }
            else if( nTabNum == 1)
            {
                Game_Mgr.Instance.QuitGame();
            }
        }

    }

}
