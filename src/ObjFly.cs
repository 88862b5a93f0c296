/*
 * Moves one fly sprite on a UI canvas through a repeating cycle. CreateFly places it at a random
 * start point and sends it along a random Catmull-Rom DOTween path. When that path completes,
 * FlyStop(true) shows the resting sprite and sets a 3–7 s wait. Update animates the wings only
 * while flying, and reFlyUpdate calls FlyAgain once the wait runs out. FlyDied ends the cycle by
 * killing the tween through the per-instance string id and clearing the wait.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class ObjFly : MonoBehaviour {

    public Sprite sprFlyStop = null;
    public Sprite[] sprFlyDied = null;
    public Sprite[] sprFlyAni = null;

    public bool isStop = false;   //멈춰있나 날고있나

    /// <summary>
    /// Time gathered toward the next wing frame and the index of the frame shown; both reset to 0
    /// on stop.
    /// </summary>
    float ftimeFlyani = 0.0f;
    int nFlysprid = 0;

    /// <summary>
    /// "FLY_" plus the number passed to CreateFly, used as both tween id and GameObject name so
    /// Kill affects only this fly.
    /// </summary>
    string strmyid;

    public bool isAlive = true;

    /// <summary>
    /// A wait of exactly 0 means no reflight is pending; reFlyUpdate tests for that.
    /// </summary>
    float fWaitingTime = 0.0f;
    float fReFlyTime = 0.0f;
    
    public void CreateFly( Vector3 size, int nid)
    {
        this.GetComponent<RectTransform>().localScale = size * 0.5f;
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Int Random.Range excludes its maximum, so the path gets 4 to 7 points.
        int nPointcount = Random.Range(4, 8);

        Vector3[] path = new Vector3[nPointcount];

        for( int n=0; n<nPointcount; ++n)
        {
            float fpointx = Random.Range(-4.0f, 4.0f);
            float fpointy = Random.Range(-5.0f, 7.0f);

            Vector3 pos = new Vector3(fpointx, fpointy, 0.0f);

            path.SetValue(pos, n);
        }

        this.gameObject.SetActive(true);

        float fSpeed = Random.Range(3.0f, 6.0f);

        strmyid = "FLY_" + nid;

        FlyStop(false);
        isAlive = true;

        this.name = strmyid;

        // Set before the tween is built, because DOPath starts from the transform's current
        // position.
        this.GetComponent<RectTransform>().anchoredPosition = getStartPos();
        // The duration argument gives each flight 3 to 6 seconds. The OnComplete callback stops
        // the fly and sets the reflight wait.
        this.transform.DOPath(path, fSpeed, PathType.CatmullRom, PathMode.TopDown2D).SetLookAt(0.0f).SetId(strmyid).SetEase(getEase(true)).OnComplete(delegate
        {
              FlyStop(true);
        });

        // FlyStop(false) leaves these timers alone, so they are cleared here; otherwise a wait set
        // by an earlier stop could fire FlyAgain mid-flight.
        fWaitingTime = 0.0f;
        fReFlyTime = 0.0f;
    }

    public void FlyAgain()
    {
        // Kills this fly's old tween first so two paths never drive the transform at once; false
        // leaves its OnComplete uncalled.
        DOTween.Kill(strmyid, false);

        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        int nPointcount = Random.Range(4, 7);

        Vector3[] path = new Vector3[nPointcount];

        for (int n = 0; n < nPointcount; ++n)
        {
            float fpointx = Random.Range(-4.0f, 4.0f);
            float fpointy = Random.Range(-5.0f, 7.0f);

            Vector3 pos = new Vector3(fpointx, fpointy, 0.0f);

            path.SetValue(pos, n);
        }

        this.gameObject.SetActive(true);

        float fSpeed = Random.Range(3.5f, 6.0f);

        FlyStop(false);

        this.transform.DOPath(path, fSpeed, PathType.CatmullRom, PathMode.TopDown2D).SetLookAt(0.0f).SetId(strmyid).SetEase(getEase(false)).OnComplete(delegate
        {
            FlyStop(true);
        });

        fWaitingTime = 0.0f;
        fReFlyTime = 0.0f;
    }

    public void FlyDied()
    {
        // Read before FlyStop(true) overwrites it, so the dead sprite shows how the fly died:
        // index 0 if resting, 1 if flying.
        bool bStop = isStop;
        DOTween.Kill(strmyid, false);
        FlyStop(true);

        // Doubles the current scale: a fly created with size (1,1,1) goes from 0.5 to 1.0.
        this.GetComponent<RectTransform>().localScale = this.GetComponent<RectTransform>().localScale * 2.0f;

        if(bStop ) 
        {
            this.GetComponent<Image>().sprite = sprFlyDied[0];
        }
        else 
        {
            this.GetComponent<Image>().sprite = sprFlyDied[1];
        }

        this.GetComponent<PolygonCollider2D>().enabled = false; //터치안먹게

        isAlive = false;

        this.GetComponent<Image>().DOFade(0.5f, 1.0f);

        // Must come after FlyStop(true), which set a wait; zeroing it stops reFlyUpdate from
        // relaunching the dead fly.
        fWaitingTime = 0.0f;
        fReFlyTime = 0.0f;
    }

    public void FlyStop(bool bstop)
    {
        isStop = bstop;

        if (isStop)
        {
            this.GetComponent<Image>().sprite = sprFlyStop;
            ftimeFlyani = 0.0f;
            nFlysprid = 0;

            fWaitingTime = Random.Range(3.0f, 7.0f);
            fReFlyTime = 0.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isStop == false)
        {
            ftimeFlyani += Time.deltaTime;

            // Frames advance once 0.03 s has gathered, and the timer resets with each step.
            if (ftimeFlyani >= 0.03f)
            {
                nFlysprid++;
                ftimeFlyani = 0.0f;

                // The index is incremented before drawing, so with 3 frames a fly leaving rest
                // shows 1, 2, 0, 1.
                if (nFlysprid >= sprFlyAni.Length)
                {
                    nFlysprid = 0;
                }

                this.GetComponent<Image>().sprite = sprFlyAni[nFlysprid];
            }
        }

        reFlyUpdate();
    }

    void reFlyUpdate()
    {
        // Exact comparison holds because the wait is only ever 0 or a value from 3 to 7.
        if (fWaitingTime == 0.0f)
            return;

        fReFlyTime += Time.deltaTime;

        if( fReFlyTime >= fWaitingTime)
        {
            FlyAgain();
        }

    }

    Vector3 getStartPos()
    {
        // Draws 0 to 6. Values 0–5 return fixed points and 6 reaches the last return, so each of
        // the seven starts is equally likely.
        int n = Random.Range(0, 7);

        switch(n)
        {
            case 0:
                return new Vector3(-605.0f, 1025.0f, 1.0f);
            case 1:
                return new Vector3(-605.0f, 70.0f, 1.0f);
            case 2:
                return new Vector3(-605.0f, 650.0f, 1.0f);
            case 3:
                return new Vector3(0.0f, 1025.0f, 1.0f);
            case 4:
                return new Vector3(605.0f, 1025.0f, 1.0f);
            case 5:
                return new Vector3(605.0f, 70.0f, 1.0f);
        }

        return new Vector3(605.0f, 650.0f, 1.0f);
    }

    /// <summary>
    /// The first flight draws 0–3, and 3 falls through to InOutCubic, so each of four in-out eases
    /// has equal odds; reflights pick OutQuart or OutQuint equally.
    /// </summary>
    Ease getEase(bool isfirst)
    {
        if( isfirst == true)
        {
            int n = Random.Range(0, 4);
            switch(n)
            {
                case 0:
                    return Ease.Linear;
                case 1:
                    return Ease.InOutSine;
                case 2:
                    return Ease.InOutQuad;
            }

            return Ease.InOutCubic;
        }
        else
        {
            int n = Random.Range(0, 2);

            switch (n)
            {
                case 0:
                    return Ease.OutQuart;
            }

            return Ease.OutQuint;
        }

    }

}
