/*
 * Shows a single-button page. StartPage activates it and places Img_Select on Btn_PageMove. Every
 * click leaves a bullet mark, and a click on Btn_PageMove also plays a hit sound after calling
 * Game_Mgr's Movepage_1to2. Of the arcade keys, only S does anything, playing the button sound.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Page_4 : MonoBehaviour
{
    List<GameObject> list_BulletMark = new List<GameObject>();
    public Image Btn_PageMove;
    public Image Img_Select;

    int nTabNum = 0;
    public void StartPage()
    {
        this.gameObject.SetActive(true);

        ClearBulletMark();

        nTabNum = 0;

        Game_Mgr.Instance.SetImageselect(Btn_PageMove.gameObject, Img_Select.gameObject);
    }

    public void ClosePage()
    {

        ClearBulletMark();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks on this page never fade or destroy themselves, so they build up until ClosePage or the
    /// next StartPage clears them.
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

    public void onClickevent(Vector3 worldpos)
    {
   

        string strname = Game_Mgr.Instance.getObjName(worldpos);

        // A mark is made for every click before the name is checked, including clicks on the
        // button.
        GameObject bulletmarkobj = (GameObject)Instantiate(Resources.Load("Prefabs/BulletMark"));
        bulletmarkobj.transform.SetParent(this.gameObject.transform);
        bulletmarkobj.GetComponent<BulletMark>().ShowBulletMark(worldpos);
        list_BulletMark.Add(bulletmarkobj);

        if (strname == "" || strname == null)
        {
            SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_MISS_1);


        }
        else if (strname == "Btn_PageMove")
        {

            Game_Mgr.Instance.Movepage_1to2();

            SoundMgr.Instance.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_HIT_1);


        }
    }

    public void onArcadePush(string keys)
    {
        if (keys == "L")
        {

        }
        else if (keys == "R")
        {

        }
        else if (keys == "U")
        {

        }
        else if (keys == "D")
        {

        }
        else if (keys == "M")
        {

        }
        else if (keys == "S")
        {
            SoundMgr.Instance.Play_UIsound(SoundMgr.eUI_SOUND.eUI_SOUND_BTN);
        }
    }



}
