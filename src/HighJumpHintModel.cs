/*
 * Pooled hint marker: Init hides it, Config places it, records its segment and shows it.
 */
using UnityEngine;

public class HighJumpHintModel : MonoBehaviour
{
    /// <summary>
    /// Compared by the pool to hide hints of one segment.
    /// </summary>
    public int _currentIndexSegment;
    public void Init()
    {
        gameObject.SetActive(false);
    }
    public void Config(Vector3 position, Quaternion rotation, int indexSegment)
    {
        _currentIndexSegment = indexSegment;
        transform.position = position;
        transform.rotation = rotation;
        gameObject.SetActive(true);
    }
}
