/*
 * Holds a fixed pool of hint instances made by Init and reuses them by their active flag:
 * AddJumpHint shows the first inactive one, Destroy hides those of one segment, ReSpawn hides all.
 * Init must run first, since the other methods read the array it builds.
 */
using UnityEngine;

public class HighJumpHintPool : MonoBehaviour
{
    public static HighJumpHintPool _this;

    public HighJumpHintModel _highJumpHintModel;
    public int PoolHint = 20;

    HighJumpHintModel[] JumpHintList;
    private void Awake()
    {
        _this = this;
    }

    public void Init()
    {
        JumpHintList = new HighJumpHintModel[PoolHint];
        for (int i = 0; i < JumpHintList.Length; i++)
        {
            HighJumpHintModel hintModel = Instantiate(_highJumpHintModel, Vector3.zero, Quaternion.identity);
            hintModel.transform.parent = transform;
            JumpHintList[i] = hintModel;
            hintModel.Init();
        }
    }

    public void AddJumpHint(Vector3 position,Quaternion rotation, int segmentIndex)
    {
        // When all PoolHint instances are active the request is dropped; no new instance is made.
        for (int i = 0; i < JumpHintList.Length; i++)
        {
            if (!JumpHintList[i].gameObject.activeSelf)
            {
                JumpHintList[i].Config(position, rotation, segmentIndex);
                break;
            }
        }
    }

    public void ReSpawn()
    {
        for (int i = 0; i < JumpHintList.Length; i++)
        {
            JumpHintList[i].gameObject.SetActive(false);
        }
    }

    public void Destroy(int segmentIndex)
    {
        for (int i = 0; i < JumpHintList.Length; i++)
        {
            // Inactive entries are skipped, as their segment index may be left over from an
            // earlier use.
            if (JumpHintList[i].gameObject.activeSelf && JumpHintList[i]._currentIndexSegment == segmentIndex)
            {
                JumpHintList[i].gameObject.SetActive(false);
            }
        }
    }
}
