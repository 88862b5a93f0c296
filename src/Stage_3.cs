/*
 * Places this stage's moving target high on the left and flips it and four fixed targets face-on
 * around x. The moving target is stored at ObjTarget index 4 and the fixed ones at 0 to 3. A hit
 * target turns back to x 90 and is hidden.
 */
using UnityEngine;

using DG.Tweening;

public class Stage_3 : Stage
{
    public override void StandbyGame()
    {
        GameObject moveobj = transform.Find("ObjTarget_M").gameObject;
        moveobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(-400, 1500,0);
        moveobj.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        moveobj.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 0), 0.8f).OnComplete(() => {
            // Starts after the 0.8-second flip-in; it slides local X toward 350 and back, taking 3
            // seconds each way, with no end.
            moveobj.GetComponent<RectTransform>().DOLocalMoveX(350, 3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        });
        moveobj.SetActive(true);
        ObjTarget[4] = moveobj;

        for (int i = 0; i < 4; i++)
        {
            GameObject obj = transform.Find("ObjTarget_" + i).gameObject;
            obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(90, 0, 0);
            obj.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 0), 0.8f);
            obj.SetActive(true);
            ObjTarget[i] = obj;
        }
    }
    public override void HitTarget(string strname)
    {
        GameObject objtarget = transform.Find(strname).gameObject;
        // Every target here was flipped around x, so the same fixed edge-on rotation suits any
        // name; hiding waits for the 0.1-second turn.
        objtarget.GetComponent<RectTransform>().DORotate(new Vector3(90, 0, 0), 0.1f).OnComplete(() => {
                objtarget.SetActive(false);
        });
    }
}
