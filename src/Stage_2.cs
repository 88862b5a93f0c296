/*
 * Sets up this stage's moving target and four fixed targets. Every target is tipped to x 90 and
 * rotates face-on over 0.8 seconds, and each is stored in ObjTarget with the moving one at index
 * 4. The moving target then slides sideways endlessly.
 */
using UnityEngine;

using DG.Tweening;

public class Stage_2 : Stage
{
    public override void StandbyGame()
    {
        GameObject moveobj = transform.Find("ObjTarget_M").gameObject;
        moveobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1099,0);
        moveobj.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        moveobj.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 0), 0.8f).OnComplete(()=> {
            // Starts only after the flip-in finishes; it moves local X toward 370 and back, taking
            // 3 seconds each way.
            moveobj.GetComponent<RectTransform>().DOLocalMoveX(370, 3f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);
        });
        moveobj.SetActive(true);
        ObjTarget[4] = moveobj;

        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("ObjTarget_" + i).gameObject;
            obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(90, 0,0);
            obj.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 0), 0.8f);
            obj.SetActive(true);
            ObjTarget[i] = obj;
        }
    }
    public override void HitTarget(string strname)
    {
        GameObject tempobj = transform.Find(strname).gameObject;
        // Sets a fixed rotation of (90, 0, 0) instead of changing the current angles, then hides
        // the target once the 0.1-second turn completes.
        tempobj.GetComponent<RectTransform>().DORotate(new Vector3(90, 0, 0), 0.1f).OnComplete(()=> {
            tempobj.SetActive(false);
        });
    }
}
