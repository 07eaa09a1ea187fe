/*
 * Keeps this object at the offset from the main character captured in Start, and spins
 * ObjectFollow about its local up axis each frame; SetFollow switches both on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowCharacter : MonoBehaviour
{
    public Transform ObjectFollow;
    Transform MainChar;
    Vector3 _offsetFromMain;
    bool IsFollow;
    public float SpeedRotate = 1;
    // Start is called before the first frame update
    void Start()
    {
        MainChar = MainCharacter._this._transform;
        _offsetFromMain = transform.position - MainChar.position;
        IsFollow = true;
    }

    public void SetFollow(bool isFollow)
    {
        IsFollow = isFollow;
    }

    public void LateUpdate()
    {
        if (IsFollow)
        {
            Vector3 rot = ObjectFollow.localEulerAngles;
            // SpeedRotate is in degrees per second, as Euler angles are degrees and the step
            // scales with frame time.
            rot += Vector3.up * SpeedRotate * Time.deltaTime;
            ObjectFollow.localEulerAngles = rot;

            transform.position = MainChar.position + _offsetFromMain;
        }
    }
}
