/*
 * Animates this stage's targets: StandbyGame places the moving target, flips it and four fixed
 * targets into view, and fills ObjTarget with the fixed targets at indices 0 to 3 and the moving
 * one at index 4. HitTarget flips a named target edge-on and hides it.
 */
using UnityEngine;

using DG.Tweening;

public class Stage_0 : Stage
{
    public override void StandbyGame()
    {
        GameObject moveobj = transform.Find("ObjTarget_M").gameObject;
        moveobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(215, 535,0);
        moveobj.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 90, 90));
        // Turns from edge-on (y 90) to face-on over 0.8 seconds; only then does an endless yoyo
        // move the target on local Y toward 10, taking 4 seconds each way.
        moveobj.GetComponent<RectTransform>().DORotate(new Vector3(0, 0,90), 0.8f).OnComplete(()=> {
            moveobj.GetComponent<RectTransform>().DOLocalMoveY(10, 4).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);
        });
        moveobj.SetActive(true);
        ObjTarget[4] = moveobj;

        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("ObjTarget_" + i).gameObject;
            Vector3 ro;
            // Target 0 stands at z 90 and the others at z -90; each keeps its z and turns only on
            // y.
            if(i == 0)
            {
                ro = new Vector3(0, 90, 90);
            }else
            {
                ro = new Vector3(0, 90, -90);
            }
            obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(ro);
            Vector3 to = new Vector3(0, 0, ro.z);
            obj.GetComponent<RectTransform>().DORotate(to, 0.8f);
            obj.SetActive(true);
            ObjTarget[i] = obj;
        }
    }
    public override void HitTarget(string strname)
    {
        GameObject objtarget = transform.Find(strname).gameObject;
        // Keeps the target's current x and z and sets y to 90, turning it edge-on over 0.1 seconds
        // before it is deactivated.
        Vector3 ro = objtarget.GetComponent<RectTransform>().eulerAngles;
        ro.y = 90;
        objtarget.GetComponent<RectTransform>().DORotate(ro, 0.1f).OnComplete(() => {
            objtarget.SetActive(false);
        });
    }
}
