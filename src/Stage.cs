/*
 * StandbyGame and HitTarget are empty virtual hooks here; IsFinish returns true once no entry of
 * the five-element ObjTarget array is active.
 */
using System;
using UnityEngine;

public class Stage : MonoBehaviour
{
    [NonSerialized]
    protected GameObject[] ObjTarget = new GameObject[5];

    public virtual void StandbyGame() { }

    public virtual bool IsFinish()
    {

        bool istemp = true;
        for(int i=0; i< ObjTarget.Length; i++)
        {
            if(ObjTarget[i].activeSelf== true)
            {
                istemp = false;
                break;
            }
        }

        return istemp;
    }

    public virtual void HitTarget( string strname ) { }
}
