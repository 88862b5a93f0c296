using UnityEngine;

/// <summary>
/// Dimming page over page and stage changes. The box time holds input for 3 seconds, then the game
/// page plays: from the start on stage 0, or on with the next stage.
/// </summary>
public class BG_Dimn : MonoBehaviour
{
    float fBoxtime = 0f;

    public void ShowPage()
    {
        this.gameObject.SetActive(true);
    }

    public void StartBoxtime()
    {
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_DIMN;
        fBoxtime = 3f;
    }

    void Update()
    {
        if (fBoxtime <= 0f)
            return;

        fBoxtime -= Time.deltaTime;
        if (fBoxtime > 0f)
            return;

        this.gameObject.SetActive(false);
        CDefine.CurState = CDefine.eGAMESTATE.eGAMESTATE_PAGE_2;

        if (Game_Mgr.Instance.Page2.nCurrentStage == 0)
            Game_Mgr.Instance.Page2.StartPlay();
        else
            Game_Mgr.Instance.Page2.StartStage();
    }

    public void onClickevent(Vector3 worldpos)
    {

    }

    public void onArcadePush(string keys)
    {

    }
}
