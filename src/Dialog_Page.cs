/*
 * A dialog page whose click and arcade-key handlers both do nothing.
 */
using UnityEngine;

public class Dialog_Page : MonoBehaviour
{
    public void onClickevent(Vector3 worldpos)
    {

    }

    public void onArcadePush(string keys)
    {

    }
}
