/*
 * Drives the game camera as a state machine, stepped once per frame in LateUpdate, with a
 * per-state sub-state counter. ReSpawn parks the camera beside the character for a slow orbit.
 * StartFollow chases the character once it leaves its start point, then hands over to normal
 * follow. The normal state tracks the character's position and heading and plays short drifts
 * after a death. StartEffectDie flies the camera off, spawns a fresh road piece, respawns the
 * character on it, tweens back and calls ReSpawn again. Other classes reach the camera through the
 * static _this set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// cameraStateIntro has no case in LateUpdate, so while in it this script leaves the camera
    /// where ReSpawn put it.
    /// </summary>
    private enum enumCameraState { cameraStateBegin, cameraStateFollow, cameraStateNormal, cameraStateDie, cameraStateIntro };
    
    public static CameraControl _this;

    public MainCharacter _mainChar;
    public Transform _lookatTarget;
    public float SpeedRotate = 5f;
    public float FlyModeAngle = 70f;
    public float FlyModeDistance = 10f;
    public float SpeedMoveDistance = 1f;
    public float TimeMoveCamera = 2f;
    public bool IsConfigTarget;
    [Header("Start Effect")]
    public float TimeStartEffectAutoRotate = 30f;
    public float AngleOfRotate = 90f;

    /// <summary>
    /// World offset from character to camera, taken from the scene layout in Start; the follow
    /// point is the character position plus this offset.
    /// </summary>
    private Vector3 _offset;
    /// <summary>
    /// Resting pitch, the negated pitch of the line from this camera toward _lookatTarget;
    /// _currentAngleX eases toward it, or toward FlyModeAngle in fly mode.
    /// </summary>
    private float _baseAngleX;
    private float _currentAngleX;
    /// <summary>
    /// Extra pull-back along the line from the look target to the camera: the aim is 0 on foot and
    /// FlyModeDistance in fly mode.
    /// </summary>
    private float _currentDistance;
    private Transform _transform;
    private float _cameraBaseFar;
    private Camera _camera;
    /// <summary>
    /// Snapshot filled when a death or the intro ending starts, and read by UpdateStateDie to place
    /// the new road piece and the camera's final pose.
    /// </summary>
    private struct varEffectDie
    {
        public float speedMove;
        public float currentTime;
        public Vector3 targetEnd;
        public Vector3 EulTarget;
        /// <summary>
        /// ReSpawn sets both to world positions of the orbit start; their components are later
        /// reapplied along the death-time axes.
        /// </summary>
        public Vector3 OffsetFromBeginRoad;
        public Vector3 OffsetFromBeginRotate;
        public Vector3 MainCharDieForward;
        public Vector3 MainCharDieRight;
        public RoadModel roadPointer;
    };
    private varEffectDie _varEffectDie;
    private enumCameraState _cameraState;
    [Header("Die effect")]
    public RoadModel roadModelBegin;
    public FollowCharacter[] listFollowChar;
    public List<GameObject> listTemporRemove;
    private float _effectBeginAngleY;
    /// <summary>
    /// Meaning depends on _cameraState; -1 in the begin state matches no branch, so the camera
    /// idles until BeginRotate sets 0.
    /// </summary>
    private int _cameraSubState;
    private Vector3 _startEffectBasePosition;
    private float SpeedGoTo = 15;
    private Vector3 _portalStart;
    private Vector3 _vectorMove;
    private float _effectDieBeginSpeed;
    /// <summary>
    /// 0 is normal follow; 1 then 2 drift along the character's velocity; 11 then 12 push along the
    /// camera's own forward. SetCameraStateDie sets it and ReSpawn clears it.
    /// </summary>
    private int _effectDieState;
    private float _currentTime;
    private float _baseDistance;
    private float _currentTimeEffectBegin;

    private void Awake()
    {
        _this = this;
        _transform = transform;
        _camera = GetComponent<Camera>();
    }
    private void Start()
    {
        _offset = transform.position - _mainChar.transform.position;
        _baseAngleX = -GetAngleXOfTwoTransform(transform, _lookatTarget);
        _cameraBaseFar = _camera.farClipPlane;
        ReSpawn();
    }
    /// <summary>
    /// Resets every follow and death variable and parks the camera for the orbit: four times the
    /// follow offset from the character, 11 units lower, then swung -90 degrees about the vertical
    /// through the character. The begin sub-state -1 holds the camera still until BeginRotate, and
    /// intro mode holds it the same way. The far clip plane is widened by 100 for this distant
    /// view.
    /// </summary>
    public void ReSpawn()
    {
        _currentAngleX = _baseAngleX;
        _currentDistance = 0;
        _currentTime = 0;
        _baseDistance = _currentDistance;
        _effectDieState = 0;
        _vectorMove = Vector3.zero;
        _cameraState = enumCameraState.cameraStateBegin;
        _cameraSubState = -1;
        _startEffectBasePosition = _mainChar._transform.position + _offset * 4f;
        _startEffectBasePosition += Vector3.down * 11;
        _transform.position = _startEffectBasePosition;
        _effectBeginAngleY = 0;
        _camera.farClipPlane = _cameraBaseFar + 100;
        _varEffectDie.OffsetFromBeginRoad = _startEffectBasePosition;
        _effectBeginAngleY = -90;
        Vector3 temp = _startEffectBasePosition;
        temp = RotatePointAroundPoint(temp, _mainChar._transform.position, new Vector3(0, _effectBeginAngleY, 0));
        _transform.position = temp;
        _transform.LookAt(_lookatTarget);
        // This pose is kept: the rotation is the final tween target of the death sequence, and
        // both positions feed the road and camera placement there.
        _varEffectDie.EulTarget = _transform.eulerAngles;
        _varEffectDie.OffsetFromBeginRotate = _transform.position;
        if (HudManager._this.IsIntroMode)
        {
            _cameraState = enumCameraState.cameraStateIntro;
        }
    }

    /// <summary>
    /// Chooses the drift played by the normal state: obstacle hits drift with the character's
    /// velocity, a missed platform pushes along the camera's forward. Other death types leave
    /// _effectDieState as it is.
    /// </summary>
    public void SetCameraStateDie()
    {
        if (_mainChar.LastTypeDie == MainCharacter.enumTypeDie.HitObstacleWhenLongJump || _mainChar.LastTypeDie == MainCharacter.enumTypeDie.HitObstacleWhenRun || _mainChar.LastTypeDie == MainCharacter.enumTypeDie.HitObstacleWhenShortJump)
        {
            _effectDieState = 1;
        }
        else if (_mainChar.LastTypeDie == MainCharacter.enumTypeDie.MissThePlatform)
        {
            _effectDieState = 11;
        }
    }

    public void StartFollow()
    {
        _cameraState = enumCameraState.cameraStateFollow;
        _cameraSubState = 0;
    }
    void SmoothLook(Vector3 target, float speed)
    {
        Quaternion _lookRotation = Quaternion.LookRotation(target - _transform.position);
        _transform.rotation = Quaternion.RotateTowards(_transform.rotation, _lookRotation, Time.deltaTime * speed);
    }
    public void BeginRotate()
    {
        _cameraState = enumCameraState.cameraStateBegin;
        _cameraSubState = 0;
    }

    private void UpdateStateNormal()
    {
        if (_effectDieState == 0)
        {
            // With IsConfigTarget set, the resting pitch is measured again each frame, so moving
            // _lookatTarget retunes the view live.
            if (IsConfigTarget)
            {
                _baseAngleX = -GetAngleXOfTwoTransform(transform, _lookatTarget);
            }
            Vector3 targetVector = _mainChar.transform.position + _offset;
            float targetBaseAngleX = _baseAngleX;
            if (_mainChar.IsFlyMode())
            {
                targetBaseAngleX = FlyModeAngle;
            }
            // LerpAngle by SpeedRotate*dt: at 60 fps with 5 it closes about a twelfth of the
            // remaining gap per frame.
            _currentAngleX = Mathf.LerpAngle(_currentAngleX, targetBaseAngleX, SpeedRotate * Time.deltaTime);
            transform.eulerAngles = new Vector3(_currentAngleX, 0, 0);
            // Orbits the follow point around the look target. Pitch turns by how far the current
            // pitch is from rest, and yaw turns by the character's heading, so the camera stays
            // behind the character as it turns.
            targetVector = RotatePointAroundPoint(targetVector, _lookatTarget.position, new Vector3(_currentAngleX - _baseAngleX, _mainChar.transform.eulerAngles.y, 0));
            float _distanceAim = 0;
            if (_mainChar.IsFlyMode())
            {
                _distanceAim = FlyModeDistance;
            }
            // At or beyond the aim, for example after leaving fly mode, the distance eases from
            // _baseDistance toward the aim over TimeMoveCamera seconds. While still short of the
            // aim, Lerp approaches it, and the distance reached becomes the start of the next
            // ease.
            if (_currentDistance >= _distanceAim)
            {
                _currentDistance = Obrenex.Util.StaticFunction.EaseOutQuint(_baseDistance, _distanceAim, _currentTime / TimeMoveCamera);
                _currentTime += Time.deltaTime;
            }
            else
            {
                _currentDistance = Mathf.Lerp(_currentDistance, _distanceAim, SpeedMoveDistance * Time.deltaTime);
                _currentTime = 0;
                _baseDistance = _currentDistance;
            }
            Vector3 _directionMove = targetVector - _lookatTarget.position;
            _directionMove.Normalize();
            // Pushes the camera further out along the line from the look target, so a distance of
            // 0 leaves it on the orbit point.
            targetVector += (_directionMove * _currentDistance);
            transform.position = targetVector;
            // Yaw is set to the character's heading after the pitch-only assignment above.
            Vector3 temp = transform.eulerAngles;
            temp.y = _mainChar.transform.eulerAngles.y;
            transform.eulerAngles = temp;
        }
        else if (_effectDieState == 1)
        {
            // Runs for one frame: the velocity comes from the character's forward speed at death,
            // one step is applied and the shake starts.
            _effectDieState = 2;
            _vectorMove = _mainChar._transform.forward * _mainChar._currentSpeedMove;
            transform.position += _vectorMove * Time.deltaTime;
            // Damps the velocity by 1 - 1.5*dt per frame, about 2.5% per frame at 60 fps, so the
            // drift fades out.
            _vectorMove = _vectorMove - _vectorMove * 1.5f * Time.deltaTime;
            StartCoroutine(Shake(0.3f,0.04f));
        }
        else if (_effectDieState == 2)
        {
            transform.position += _vectorMove * Time.deltaTime;
            _vectorMove = _vectorMove - _vectorMove * 1.5f * Time.deltaTime;
        }
        else if (_effectDieState == 11)
        {
            // Start speed is four times the character's and is applied along the camera's forward;
            // state 12 damps it the same way and moves only while it stays positive.
            _effectDieBeginSpeed = _mainChar._currentSpeedMove * 4f;
            _transform.position += _transform.forward * _effectDieBeginSpeed * Time.deltaTime;
            _effectDieState = 12;
        }
        else if (_effectDieState == 12)
        {
            _effectDieBeginSpeed = _effectDieBeginSpeed - _effectDieBeginSpeed * 1.5f * Time.deltaTime;
            if (_effectDieBeginSpeed > 0)
            {
                _transform.position += _transform.forward * _effectDieBeginSpeed * Time.deltaTime;
            }
        }
        else if (_effectDieState == 21)
        {
            _vectorMove = _transform.position - _mainChar._transform.position;
            _vectorMove.Normalize();
            _effectDieBeginSpeed = Vector3.Distance(_transform.position, _mainChar._transform.position);
            _effectDieState = 22;
        }
        else if (_effectDieState == 22)
        {
            Vector3 targetMove = _mainChar.transform.position + _vectorMove * _effectDieBeginSpeed;
            _transform.position = Vector3.Lerp(_transform.position, targetMove, 100f * Time.deltaTime);
            _effectDieBeginSpeed = _effectDieBeginSpeed + _effectDieBeginSpeed * 2.5f * Time.deltaTime;
        }
    }

    /// <summary>
    /// Swings the parked camera around the character between -AngleOfRotate and +AngleOfRotate with
    /// a sine ease, one way per TimeStartEffectAutoRotate seconds. With 90 and 30 this is a
    /// 180-degree sweep every 30 s and a full back-and-forth in 60 s. Sub-states 1 and 2 alternate
    /// without end, and the position is rebuilt each frame from _startEffectBasePosition.
    /// </summary>
    private void UpdateStateBegin()
    {
        if (_cameraSubState == 0)
        {
            _cameraSubState = 1;
            _currentTimeEffectBegin = 0;
        }
        else if (_cameraSubState == 1)
        {
            _effectBeginAngleY = Obrenex.Util.StaticFunction.EaseInOutSine(-AngleOfRotate, AngleOfRotate, _currentTimeEffectBegin / TimeStartEffectAutoRotate);
            _currentTimeEffectBegin += Time.deltaTime;
            if (_currentTimeEffectBegin >= TimeStartEffectAutoRotate)
            {
                _cameraSubState = 2;
                _currentTimeEffectBegin = 0;
            }
        }
        else if (_cameraSubState == 2)
        {
            _effectBeginAngleY = Obrenex.Util.StaticFunction.EaseInOutSine(AngleOfRotate, -AngleOfRotate, _currentTimeEffectBegin / TimeStartEffectAutoRotate);
            _currentTimeEffectBegin += Time.deltaTime;
            if (_currentTimeEffectBegin >= TimeStartEffectAutoRotate)
            {
                _cameraSubState = 1;
                _currentTimeEffectBegin = 0;
            }
        }
        // Sub-state 0 only primes the timer, so positioning starts on the next frame.
        if (_cameraSubState >= 1)
        {
            Vector3 temp = _startEffectBasePosition;
            temp = RotatePointAroundPoint(temp, _mainChar._transform.position, new Vector3(0, _effectBeginAngleY, 0));
            _transform.position = temp;
            _transform.LookAt(_lookatTarget);
        }
    }

    /// <summary>
    /// Chase started by StartFollow. Sub-state 1 moves toward the follow point by a step that grows
    /// with elapsed time (1 unit/s after 1 s, 2 after 2 s). It waits until 1 s has passed and the
    /// character is more than 10 units from its start. Sub-state 2 sets the speed to the remaining
    /// gap and grows it by 45% per second, compounded. Arrival hands over to the normal state.
    /// </summary>
    private void UpdateStateFollow()
    {
        if (_cameraSubState == 0)
        {
            SpeedGoTo = 5;
            _currentTimeEffectBegin = 0;
            _cameraSubState = 1;
            _portalStart = _mainChar.transform.position;
        }
        else if (_cameraSubState == 1)
        {
            Vector3 targetPos = _mainChar._transform.position + _offset;
            float distance = Vector3.Distance(_mainChar._transform.position, _portalStart);
            _transform.position = Vector3.MoveTowards(_transform.position, targetPos, _currentTimeEffectBegin * Time.deltaTime);
            _transform.LookAt(_lookatTarget.position);
            _currentTimeEffectBegin += Time.deltaTime;
            if (_currentTimeEffectBegin >= 1 && distance > 10)
            {
                _currentTimeEffectBegin = 0;
                targetPos = _mainChar._transform.position + _offset;
                SpeedGoTo = Vector3.Distance(_transform.position, targetPos);
                _cameraSubState = 2;
            }
        }else if (_cameraSubState == 2)
        {
            Vector3 targetPos = _mainChar._transform.position + _offset;
            _transform.position = Vector3.MoveTowards(_transform.position, targetPos, SpeedGoTo * Time.deltaTime);
            _transform.LookAt(_lookatTarget.position);
            SpeedGoTo = SpeedGoTo + 0.45f * SpeedGoTo * Time.deltaTime;
            // Unity's Vector3 == is approximate, and MoveTowards returns the target itself once
            // the step covers the gap.
            if (_transform.position == targetPos)
            {
                _cameraSubState = 10;
            }
        }
        else if (_cameraSubState == 10)
        {
            // One normal update runs in this frame, so the switch frame also gets a follow pose.
            UpdateStateNormal();
            SetCameraNormal();
        }
    }

    public void SetCameraNormal()
    {
        _cameraState = enumCameraState.cameraStateNormal;
    }
    /// <summary>
    /// LateUpdate runs after every Update in the frame, so the character pose read here is this
    /// frame's.
    /// </summary>
    void LateUpdate()
    {
        switch (_cameraState)
        {
            case enumCameraState.cameraStateBegin:
                UpdateStateBegin();
                break;
            case enumCameraState.cameraStateFollow:
                UpdateStateFollow();
                break;
            case enumCameraState.cameraStateNormal:
                UpdateStateNormal();
                break;
            case enumCameraState.cameraStateDie:
                UpdateStateDie();
                break;
        }
    }

    /// <summary>
    /// Each frame for duration seconds, adds independent random offsets within plus or minus
    /// deltaShake to every component of the rotation held at the start. The last jittered rotation
    /// stays when the loop ends.
    /// </summary>
    IEnumerator Shake(float duration, float deltaShake)
    {
        Quaternion originRotation = transform.rotation;
        while (duration > 0)
        {
            transform.rotation = new Quaternion(originRotation.x + UnityEngine.Random.Range(-deltaShake, deltaShake),
                originRotation.y + UnityEngine.Random.Range(-deltaShake, deltaShake),
                originRotation.z + UnityEngine.Random.Range(-deltaShake, deltaShake),
                originRotation.w + UnityEngine.Random.Range(-deltaShake, deltaShake));
            duration -= Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Rotates point about center by Euler angles in degrees; (0,0,10) about the origin with
    /// (0,90,0) gives (10,0,0).
    /// </summary>
    private Vector3 RotatePointAroundPoint(Vector3 point, Vector3 center, Vector3 angles)
    {
        Vector3 dir = point - center; 
        dir = Quaternion.Euler(angles) * dir; 
        point = dir + center;
        return point;
    }
    /// <summary>
    /// Pitch in degrees of the line from `from` to `to`, measured in `to`'s local axes as atan2(up,
    /// forward); a target 1 up and 1 ahead gives 45.
    /// </summary>
    private float GetAngleXOfTwoTransform(Transform from, Transform to)
    {
        Vector3 directionRelative = to.position - from.position;
        directionRelative = to.InverseTransformDirection(directionRelative);
        return Mathf.Atan2(directionRelative.y, directionRelative.z) * Mathf.Rad2Deg;
    }
    private float GetAngleOfTwoTransform(Transform from, Transform to)
    {
        Vector3 directionRelative = to.position - from.position;
        directionRelative = to.InverseTransformDirection(directionRelative);
        return Mathf.Atan2(directionRelative.x, directionRelative.z) * Mathf.Rad2Deg;
    }
    private float GetAngleYOfTwoTransform(Transform from, Transform to)
    {
        Vector3 directionRelative = to.position - from.position;
        directionRelative = to.InverseTransformDirection(directionRelative);
        return -Mathf.Atan2(directionRelative.z, directionRelative.y) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Running and short-jump hits hide the character and back the camera away at speed 5
    /// (sub-state 10). Long-jump hits and missed platforms tilt the camera straight down over 0.5 s
    /// and rise at speed 10 (sub-state 1). Other death types enter the die state with the sub-state
    /// unchanged.
    /// </summary>
    public void StartEffectDie()
    {
        SettingEffectDie();
        if (_mainChar.LastTypeDie == MainCharacter.enumTypeDie.HitObstacleWhenRun || _mainChar.LastTypeDie == MainCharacter.enumTypeDie.HitObstacleWhenShortJump)
        {
            _cameraSubState = 10;
            _varEffectDie.speedMove = 5f;
            _mainChar._currentCharacterModel.gameObject.SetActive(false);
        }
        else if (_mainChar.LastTypeDie == MainCharacter.enumTypeDie.HitObstacleWhenLongJump || _mainChar.LastTypeDie == MainCharacter.enumTypeDie.MissThePlatform)
        {
            LeanTween.rotateX(gameObject, 90, 0.5f).setEase(LeanTweenType.linear);
            _cameraSubState = 1;
            _varEffectDie.speedMove = 10f;
        }
    }

    /// <summary>
    /// Shared by every entry to the die state. It resets the timer, freezes the character's forward
    /// and right vectors for later placement, starts the wind sound, and hides listTemporRemove
    /// except in intro or tutorial.
    /// </summary>
    private void SettingEffectDie()
    {
        _cameraState = enumCameraState.cameraStateDie;
        _varEffectDie.currentTime = 0f;
        _varEffectDie.MainCharDieForward = _mainChar._transform.forward;
        _varEffectDie.MainCharDieRight = _mainChar._transform.right;
        CharacterSoundPlay._this.StartWindEffect();
        if(!HudManager._this.IsIntroMode && !TutorialControl._this.IsInTutorialState())
        {
            for (int i = 0; i < listTemporRemove.Count; i++)
            {
                listTemporRemove[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reuses the back-away path (sub-state 10) to go from the intro into a fresh run, without
    /// hiding the character model.
    /// </summary>
    public void EndIntroMode()
    {
        SettingEffectDie();
        _cameraSubState = 10;
        _varEffectDie.speedMove = 5f;
    }
    /// <summary>
    /// Either 10 backs away and 11 rises, or 1 rises directly; both end by spawning a road piece
    /// and respawning the character on it. Then 2 restores the world and tweens back, 3 waits, 4
    /// tweens to the saved orbit pose, 5 waits, and 100 resets into the orbit.
    /// </summary>
    private void UpdateStateDie()
    {
        if (_cameraSubState == 1)
        {
            _transform.position += Vector3.up * _varEffectDie.speedMove * Time.deltaTime;
            // The speed grows by 5*dt of itself per frame, roughly e^5 or about 148-fold over a
            // second, so the rise speeds up sharply.
            _varEffectDie.speedMove += _varEffectDie.speedMove * 5 * Time.deltaTime;
            _varEffectDie.currentTime += Time.deltaTime;
            if (_varEffectDie.currentTime >= 1.5f)
            {
                // Subtracting keeps the overshoot past 1.5 s instead of zeroing it.
                _varEffectDie.currentTime -= 1.5f;
                _cameraSubState = 2;
                // The road piece goes 100 units back along the death forward, 4.5 down, then
                // forward by the saved orbit-start z. The camera target adds the rotated orbit
                // position's x, y and z along the death right, up and forward.
                _varEffectDie.targetEnd = _transform.position;
                _varEffectDie.targetEnd += -_varEffectDie.MainCharDieForward * 100;
                _varEffectDie.targetEnd += Vector3.up * -4.5f;
                _varEffectDie.targetEnd += _varEffectDie.MainCharDieForward * _varEffectDie.OffsetFromBeginRoad.z;

                Vector3 pos = _varEffectDie.targetEnd;
                _varEffectDie.targetEnd += _varEffectDie.MainCharDieRight * _varEffectDie.OffsetFromBeginRotate.x;
                _varEffectDie.targetEnd += Vector3.up * _varEffectDie.OffsetFromBeginRotate.y;
                _varEffectDie.targetEnd += _varEffectDie.MainCharDieForward * _varEffectDie.OffsetFromBeginRotate.z;
                _varEffectDie.roadPointer = Instantiate(roadModelBegin);
                _varEffectDie.roadPointer.transform.position = pos;
                _varEffectDie.roadPointer.Init(false, false, 0, 0, 0, Vector3.zero);
                _varEffectDie.roadPointer.transform.localScale = Vector3.one;
                Vector3 rot = Vector3.zero;
                rot.y = _mainChar._transform.eulerAngles.y;
                _varEffectDie.roadPointer.transform.eulerAngles = rot;
                // The final camera yaw is the character's yaw minus 90, rounded to whole degrees.
                _varEffectDie.EulTarget.y = Mathf.Round( _mainChar._transform.eulerAngles.y - 90);


                // The character is respawned, then placed on the new road piece with its yaw.
                _mainChar.Respawn();
                _mainChar._transform.position = _varEffectDie.roadPointer.transform.position;
                _mainChar._transform.eulerAngles = rot;
            }
        }
        else if (_cameraSubState == 2)
        {
            // Restores what SettingEffectDie hid and turns following back on for the sun and the
            // followers.
            foreach (GameObject item in listTemporRemove)
            {
                item.SetActive(true);
            }
            SunFollow._this.Respawn();
            SunFollow._this.SetFollow(true);
            for (int i = 0; i < listFollowChar.Length; i++)
            {
                listFollowChar[i].SetFollow(true);
            }
            // Sub-state 3 has no branch, so nothing runs until the move tween's callback sets 4.
            _cameraSubState = 3;
            Vector3 target = _transform.position;
            target += -_varEffectDie.MainCharDieForward * 95;
            // Pulls back 95 units along the death forward over 1 s while tilting to a shallow
            // pitch.
            LeanTween.rotateX(gameObject, 20.78693f, 0.25f).setEase(LeanTweenType.linear);
            LeanTween.move(gameObject, target, 1f).setEase(LeanTweenType.linear).setOnComplete(()=> {
                _cameraSubState = 4;
                CharacterSoundPlay._this.EndWindEffect();
                SoundBackGroundManager._this.SetBackgroundMusicMainMenu();
            });
        }else if(_cameraSubState == 4)
        {
            // Sub-state 5 likewise waits for the rotate tween's callback; both tweens last 1.5 s.
            _cameraSubState = 5;
            LeanTween.move(gameObject, _varEffectDie.targetEnd, 1.5f).setEase(LeanTweenType.easeOutSine);
            LeanTween.rotate(gameObject, _varEffectDie.EulTarget, 1.5f).setEase(LeanTweenType.easeOutSine)
                .setOnComplete(() => {
                    _cameraSubState = 100;
                    // Ending the intro switches to normal play and re-enables touch before the HUD
                    // reset.
                    if (HudManager._this.IsIntroMode)
                    {
                        HudManager._this.IsIntroMode = false;
                        AutoPlayAction._this.DesignMode = AutoPlayAction.enumDesignMode.ModeNormal;
                        TouchControl._this.SetTouchControlCanTouch(true);
                    }
                    HudManager._this.ResetAll(true);
                });
        }
        else if (_cameraSubState == 10)
        {
            _transform.position -= _varEffectDie.MainCharDieForward * _varEffectDie.speedMove * Time.deltaTime;
            // The speed grows by 3*dt of itself per frame, about 20-fold over a second.
            _varEffectDie.speedMove += _varEffectDie.speedMove * 3 * Time.deltaTime;
            _varEffectDie.currentTime += Time.deltaTime;
            if (_varEffectDie.currentTime >= 1.5f)
            {
                _varEffectDie.currentTime -= 1.5f;
                _cameraSubState = 11;
                // Tilts straight down before the rise in sub-state 11.
                LeanTween.rotateX(gameObject, 90, 0.5f).setEase(LeanTweenType.linear);
            }
        }
        else if (_cameraSubState == 11)
        {
            _transform.position += Vector3.up * _varEffectDie.speedMove * Time.deltaTime;
            _varEffectDie.speedMove += _varEffectDie.speedMove * 3 * Time.deltaTime;
            _varEffectDie.currentTime += Time.deltaTime;
            if (_varEffectDie.currentTime >= 1f)
            {
                _varEffectDie.currentTime -= 1f;
                _cameraSubState = 2;
                // Same road and camera placement as in sub-state 1.
                _varEffectDie.targetEnd = _transform.position;
                _varEffectDie.targetEnd += -_varEffectDie.MainCharDieForward * 100;
                _varEffectDie.targetEnd += Vector3.up * -4.5f;
                _varEffectDie.targetEnd += _varEffectDie.MainCharDieForward * _varEffectDie.OffsetFromBeginRoad.z;

                Vector3 pos = _varEffectDie.targetEnd;
                _varEffectDie.targetEnd += _varEffectDie.MainCharDieRight * _varEffectDie.OffsetFromBeginRotate.x;
                _varEffectDie.targetEnd += Vector3.up * _varEffectDie.OffsetFromBeginRotate.y;
                _varEffectDie.targetEnd += _varEffectDie.MainCharDieForward * _varEffectDie.OffsetFromBeginRotate.z;
                _varEffectDie.roadPointer = Instantiate(roadModelBegin);
                _varEffectDie.roadPointer.transform.position = pos;
                _varEffectDie.roadPointer.Init(false, false, 0, 0, 0, Vector3.zero);
                _varEffectDie.roadPointer.transform.localScale = Vector3.one;
                Vector3 rot = Vector3.zero;
                rot.y = _mainChar._transform.eulerAngles.y;
                _varEffectDie.roadPointer.transform.eulerAngles = rot;
                _varEffectDie.EulTarget.y = Mathf.Round(_mainChar._transform.eulerAngles.y - 90);


                _mainChar._currentCharacterModel.gameObject.SetActive(true);
                // In intro mode the character model is rebuilt from the saved shop choices, and
                // gravity is enabled before the respawn.
                if (HudManager._this.IsIntroMode)
                {
                    _mainChar.InitModel(SaveGame._this.GetCharacterShopChoosingIndex(), SaveGame._this.GetCharacterSkinShopChoosingIndex());
                    _mainChar._rigidbody.useGravity = true;
                }
                _mainChar.Respawn();
                _mainChar._transform.position = _varEffectDie.roadPointer.transform.position;
                _mainChar._transform.eulerAngles = rot;
            }
        }
        else if (_cameraSubState == 100)
        {
            // The followers are stepped once by hand after the reposition, so they start at the
            // new pose.
            _mainChar.RePosition();
            foreach (FollowCharacter item in listFollowChar)
            {
                item.LateUpdate();
            }
            // 101 is replaced at once: ReSpawn sets -1 and BeginRotate sets 0, restarting the
            // orbit in the begin state.
            _cameraSubState = 101;
            ReSpawn();
            BeginRotate();
            // Destroys the road piece made in sub-state 1 or 11.
            Destroy(_varEffectDie.roadPointer.gameObject);
            HudDailyReward._this.ConfigDaily();
        }
    }
    /// <summary>
    /// ReSpawn clears the follow variables and parks the camera; the normal state then takes over
    /// from the next LateUpdate and pulls the camera back behind the character.
    /// </summary>
    public void SetRevive()
    {
        ReSpawn();
        SetCameraNormal();
        _effectDieState = 0;
    }
}
