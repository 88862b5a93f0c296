/*
 * Declares the same entry points as the other pages, but every method body is empty, so each call
 * does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Page_3 : MonoBehaviour
{

    public void StartPage()
    {
       
    }

    public void ClosePage()
    {
        
    }

    void ClearBulletMark()
    {
        
    }

    public void onClickevent(Vector3 worldpos)
    {
       
    }

    public void onArcadePush(string keys)
    {
       
    }

}
