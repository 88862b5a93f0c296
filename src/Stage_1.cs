/*
 * Sets up this stage's targets the same way as the other stages, with a moving target that yoyos
 * vertically. Here, though, fixed targets 2 and 3 are tipped around x instead of y, so HitTarget
 * must pick the flip axis by name to match how StandbyGame laid out each target.
 */
using UnityEngine;

using DG.Tweening;

public class Stage_1 : Stage
{
    public override void StandbyGame()
    {
        GameObject moveobj = transform.Find("ObjTarget_M").gameObject;
        moveobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(240, 670,0);
        moveobj.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 90, -90));
        moveobj.GetComponent<RectTransform>().DORotate(new Vector3(0, 0,-90), 0.8f).OnComplete(()=> {
            // After the 0.8-second flip-in, the target swings endlessly on local Y toward 500,
            // taking 3.5 seconds each way.
            moveobj.GetComponent<RectTransform>().DOLocalMoveY(500, 3.5f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

        });
        moveobj.SetActive(true);
        ObjTarget[4] = moveobj;

        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("ObjTarget_" + i).gameObject;
            Vector3 ro;
            // Targets 0 and 1 start at (0, 90, 90) and become face-on at (0, 0, 90); targets 2 and
            // 3 start at (90, 0, 0), and because their z is 0 they rotate to (0, 0, 0).
            if(i==0 || i == 1)
            {
                ro = new Vector3(0, 90, 90);
            }else
            {
                ro = new Vector3(90, 0, 0);
            }
            obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(ro);
            Vector3 to = new Vector3(0, 0, ro.z);
            obj.GetComponent<RectTransform>().DORotate(to, 0.8f);
            obj.SetActive(true);
            // Keeps each fixed target in the base class array.
            ObjTarget[i] = obj;
        }
    }
    public override void HitTarget(string strname)
    {
        GameObject objtarget = transform.Find(strname).gameObject;
        Vector3 ro = objtarget.GetComponent<RectTransform>().eulerAngles;
        // The names checked here are exactly those flipped around y in StandbyGame; any other name
        // is turned edge-on around x.
        if (strname == "ObjTarget_0" || strname == "ObjTarget_1" || strname == "ObjTarget_M")
        {
            ro.y = 90;
        }
        else
        {
            ro.x = 90;
        }
            objtarget.GetComponent<RectTransform>().DORotate(ro, 0.1f).OnComplete(() => {
            objtarget.SetActive(false);
        });
    }
}
