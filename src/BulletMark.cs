/*
 * Moves this mark to a world point, scales it to Game_Mgr's Bulletsize and shows it.
 */
using UnityEngine;

public class BulletMark : MonoBehaviour
{
    public void ShowBulletMark(Vector3 worldpos)
    {
        this.transform.position = worldpos;
        this.GetComponent<RectTransform>().localScale = Game_Mgr.Instance.Bulletsize;
        this.gameObject.SetActive(true);
    }
}
