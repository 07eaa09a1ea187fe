/*
 * Turns native touches into two-sided input for the main character. A finger on the left or right
 * half of the screen starts that side's action, and lifting it ends the action. Each side holds
 * one finger id, and -255 means the side is free. Pressing the second side within 0.2 seconds of
 * the first fires a jump. New touches are then ignored until every held finger lifts.
 */
using UnityEngine;
using Obrenex.Util;

public class TouchControl : MonoBehaviour
{

    public static TouchControl _this;

    private int LastFingerLeftId;
    private int LastFingerRightId;

    public bool IsCanTouch = true;

    private int DefaultTouchId = -255;
    private float _timeDelayTouch;
    /// <summary>
    /// State 0 is idle, 1 means one side was claimed inside the jump window, and 2 means a jump
    /// fired; OnPointerDown runs only in states 0 and 1.
    /// </summary>
    private int _touchState;

    void Awake()
    {
        _this = this;
    }

    // Use this for initialization
    void Start()
    {
        Respawn();
    }

    /// <summary>
    /// Clears the claimed fingers and the jump window without calling the character's end methods.
    /// </summary>
    public void Respawn()
    {
        LastFingerLeftId = DefaultTouchId;
        LastFingerRightId = DefaultTouchId;
        _touchState = 0;
        _timeDelayTouch = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsCanTouch)
        {


            if (Input.touchSupported)
            {
                // Handle native touch events
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    Touch touch = Input.GetTouch(i);

                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            {
                                if (_touchState == 0 || _touchState == 1)
                                {
                                    OnPointerDown(touch);
                                }
                            }
                            break;
                        // Stationary is handled like Began, so a finger ignored earlier (for
                        // example while the state was 2) can claim a side later by holding still.
                        // A finger that already holds its side changes nothing, because that side
                        // is taken.
                        case TouchPhase.Stationary:
                            {
                                if (_touchState == 0 || _touchState == 1)
                                {
                                    OnPointerDown(touch);
                                }
                            }
                            break;

                        case TouchPhase.Ended:
                            {
                                OnPointerUp(touch);
                            }
                            break;

                        case TouchPhase.Canceled:
                            {
                                OnPointerUp(touch);
                            }
                            break;
                    }


                }
            }

            // This is the jump window. For example, left at 0.0 s and right at 0.15 s jumps, but
            // right at 0.3 s only holds both sides, since the state has dropped back to 0.
            if (_touchState == 1)
            {
                _timeDelayTouch += Time.deltaTime;
                if (_timeDelayTouch >= 0.2f)
                {
                    _touchState = 0;
                }
            }
        }
    }

#region call back
    /// <summary>
    /// Turning input off ends each held side on the character, and the state returns to 0 once
    /// neither side is held. Turning it on only lets Update read touches again.
    /// </summary>
    public void SetTouchControlCanTouch(bool canTouch)
    {
        IsCanTouch = canTouch;

        if(!IsCanTouch)
        {
            if(LastFingerLeftId != DefaultTouchId)
            {
                MainCharacter._this.TouchLeftEnd();
                LastFingerLeftId = DefaultTouchId;
                MainCharacter._this.JumpEnd();

                if (LastFingerRightId == DefaultTouchId)
                {
                    _touchState = 0;
                }
            }

            if (LastFingerRightId != DefaultTouchId)
            {
                MainCharacter._this.TouchRightEnd();
                LastFingerRightId = DefaultTouchId;
                MainCharacter._this.JumpEnd();

                if (LastFingerLeftId == DefaultTouchId)
                {
                    _touchState = 0;
                }
            }
        }
    }
#endregion
    /// <summary>
    /// The screen is split at half its width. A touch exactly on the middle counts as left. Each
    /// side holds at most one finger, so extra fingers on a taken side do nothing, and a finger
    /// that holds one side claims no other.
    /// </summary>
    void OnPointerDown(Touch touch)
    {
        bool isCanTouch = false;
        // Screen.width / 2 is integer division. On a 1081-pixel-wide screen the split is at 540,
        // so a touch at x 540.5 counts as right.
        if (touch.position.x <= Screen.width / 2)
        {
            if (LastFingerLeftId == DefaultTouchId && LastFingerRightId != touch.fingerId)
            {
                LastFingerLeftId = touch.fingerId;
                MainCharacter._this.TouchLeftBegin();
                isCanTouch = true;
            }
        }
        else
        {
            if (LastFingerRightId == DefaultTouchId && LastFingerLeftId != touch.fingerId)
            {
                LastFingerRightId = touch.fingerId;
                MainCharacter._this.TouchRightBegin();
                isCanTouch = true;
            }
        }

        // Only a newly claimed side moves the state. With both sides held inside the window, the
        // jump fires and both side actions end on the character, but the finger ids stay claimed
        // until they lift. With one side held, the window restarts.
        if (isCanTouch)
        {
            if (LastFingerLeftId != DefaultTouchId && LastFingerRightId != DefaultTouchId)
            {
                if (_touchState == 1)
                {
                    MainCharacter._this.Jump();
                    MainCharacter._this.TouchLeftEnd();
                    MainCharacter._this.TouchRightEnd();
                    _touchState = 2;
                }
            }
            else
            {
                _touchState = 1;
                _timeDelayTouch = 0.0f;
            }
        }
    }

    /// <summary>
    /// A finger that holds neither side is ignored. The state returns to 0 only once the other side
    /// is free too, and that is what ends state 2 after a jump.
    /// </summary>
    void OnPointerUp(Touch touch)
    {
        if (LastFingerLeftId == touch.fingerId)
        {
            MainCharacter._this.TouchLeftEnd();
            LastFingerLeftId = DefaultTouchId;
            MainCharacter._this.JumpEnd();

            if (LastFingerRightId == DefaultTouchId)
            {
                _touchState = 0;
            }
        }
        else if (LastFingerRightId == touch.fingerId)
        {
            MainCharacter._this.TouchRightEnd();
            LastFingerRightId = DefaultTouchId;
            MainCharacter._this.JumpEnd();

            if (LastFingerLeftId == DefaultTouchId)
            {
                _touchState = 0;
            }
        }
    }
}
