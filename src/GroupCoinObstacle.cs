/*
 * Registers one coin with CoinPool at each child's position, passing this group, the segment index
 * and the trick-shot flag.
 */
using UnityEngine;


public class GroupCoinObstacle : MonoBehaviour
{
    public bool IsEnableTrickShotGold;
    public float MagnusRadius = 0.75f;
    public void Init(int segmentIndex)
    {
        int numChild = transform.childCount;
        Transform tr = transform;
        for (int i = 0; i < numChild; i++)
        {
            CoinPool._this.AddCoin(tr.GetChild(i).position, MagnusRadius, this,segmentIndex, IsEnableTrickShotGold);
        }
    }
}
