/*
 * Moves a sun and moon with the main character and runs a day-night cycle over ambient, fog,
 * skybox, light and glow colours. Init records the forward offset and the start hour from
 * listSetting[BeginSettingIndex], mapping 24 clock hours onto DayNightCycleTime seconds. Each
 * LateUpdate places the object ahead of the character with a sideways offset that slides while a
 * turn from StartTurn is under way, sets sun and moon height and glow alpha from CurrentTime, then
 * blends lighting between the current and next setting and advances the clock. LateUpdate does
 * nothing until Init sets MainChar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SunFollow : MonoBehaviour
{
    public static SunFollow _this;

    public Material SunMaterial, MoonMaterial;
    public GameObject Sun, Moon;

    [Header("Sun Shadow effect")]

    public SpriteRenderer SunShadow;
    public SpriteRenderer MoonShadow;

    //config environment
    [System.Serializable]
    public class EnvironmentLighting
    {
        public Color SkyColor, EquatorColor, GroundColor, MainLight, FogColor, SkyboxTintColor, SunColor, MoonColor;
        public float MainLightIntensity;
        [Range(0,8)]
        public float SkyBoxExposure;

        /// <summary>
        /// Clock hour from 0 to 24 at which this setting is fully reached; with a 30-second cycle,
        /// hour 6 sits at 7.5 seconds.
        /// </summary>
        public float TimeTarget;
    }

    //config of day and night cycle
    public float DayNightCycleTime = 30;
    public List<EnvironmentLighting> listSetting;
    /// <summary>
    /// Settings run from the current index up to EndSettingIndex and then wrap to 0, not to
    /// BeginSettingIndex, so listSetting needs at least EndSettingIndex + 1 entries.
    /// </summary>
    public int BeginSettingIndex = 0;
    public int EndSettingIndex = 3;

    /// <summary>
    /// Seconds into the cycle: realTime runs between beginTime and endTime, the times of the
    /// current and next setting.
    /// </summary>
    private struct varDayNightCycle
    {
        public int currentIndexSetting, nextIndexSetting;
        public float beginTime, endTime;
        public float realTime;
    }

    private varDayNightCycle _varDayNightCycle;

    
    
    [Header("Sun Setting")]
    public float SunMaxHeight = 250;
    public float SunMinHeight = -100;
    /// <summary>
    /// Set in Init to 1.5 times DeltaXFor1Turn, 1200 with the default; sideways offsets wrap at
    /// plus or minus this by twice its size.
    /// </summary>
    private float DeltaXEndScreen;
    /// <summary>
    /// Distance along world Z from the character at Init, later applied along the character's
    /// forward.
    /// </summary>
    private float _offsetForward;
    /// <summary>
    /// Sideways offset settled by finished turns; turn progress is added on top of it each frame.
    /// </summary>
    private float _offsetRight;
    /// <summary>
    /// Yaw at the start of the turn being tracked, shifted by 360 together with _targetAngle when
    /// needed.
    /// </summary>
    private float _baseAngle;
    private float _targetAngle;
    private float DeltaXFor1Turn = 800;
    private PathModelCurve.enumTypeTurn _currentTypeTurn;
    private int _state;

    private float SunShadowBaseAlpha;
    private float MoonShadowBaseAlpha;
    [Header("Moon Setting")]
    public float MonMaxHeight = 250;
    public float MonMinHeight = -150;

    public float CurrentTime;

    private bool IsFollow;//for main menu

    private MainCharacter MainChar;

    void Awake()
    {
        _this = this;
    }

    public void Init()
    {
        this.MainChar = MainCharacter._this;
        this._offsetForward = this.transform.position.z - this.MainChar._transform.position.z;
        this.DeltaXEndScreen = this.DeltaXFor1Turn + this.DeltaXFor1Turn * 0.5f;

        _varDayNightCycle.currentIndexSetting = BeginSettingIndex;
        _varDayNightCycle.nextIndexSetting = _varDayNightCycle.currentIndexSetting + 1;
        if (_varDayNightCycle.nextIndexSetting > EndSettingIndex)
        {
            _varDayNightCycle.nextIndexSetting = 0;
        }

        this.CurrentTime = listSetting[_varDayNightCycle.currentIndexSetting].TimeTarget;
        //convert time to 
        _varDayNightCycle.realTime = Mathf.Lerp(0, DayNightCycleTime, Mathf.InverseLerp(0, 24, CurrentTime));
        _varDayNightCycle.beginTime = listSetting[_varDayNightCycle.currentIndexSetting].TimeTarget / 24 * DayNightCycleTime;
        _varDayNightCycle.endTime = listSetting[_varDayNightCycle.nextIndexSetting].TimeTarget / 24 * DayNightCycleTime;

        SunShadowBaseAlpha = SunShadow.color.a;
        MoonShadowBaseAlpha = MoonShadow.color.a;

        this.IsFollow = true;
        Respawn();
    }

    public void Respawn()
    {
        _state = 0;
        _offsetRight = 0;
        _baseAngle = 0;
    }

    /// <summary>
    /// Blends each lighting property by t, realTime's position between beginTime and endTime, which
    /// Mathf.InverseLerp clamps to 0..1, then advances realTime by the frame time.
    /// </summary>
    private void UpdateEnvironmentSetting()
    {
        EnvironmentLighting _currentLight = listSetting[_varDayNightCycle.currentIndexSetting];
        EnvironmentLighting _nextLight = listSetting[_varDayNightCycle.nextIndexSetting];
        float t = Mathf.InverseLerp(_varDayNightCycle.beginTime, _varDayNightCycle.endTime, _varDayNightCycle.realTime);
        Color _colorLight = Color.Lerp(_currentLight.SkyColor, _nextLight.SkyColor, t);
        RenderSettings.ambientSkyColor = _colorLight;

        _colorLight = Color.Lerp(_currentLight.EquatorColor, _nextLight.EquatorColor, t);
        RenderSettings.ambientEquatorColor = _colorLight;

        _colorLight = Color.Lerp(_currentLight.GroundColor, _nextLight.GroundColor, t);
        RenderSettings.ambientGroundColor = _colorLight;

        _colorLight = Color.Lerp(_currentLight.MainLight, _nextLight.MainLight, t);
        MainChar.MainLight.color = _colorLight;

        float _alpha = Mathf.Lerp(_currentLight.MainLightIntensity, _nextLight.MainLightIntensity, t);
        MainChar.MainLight.intensity = _alpha;

        _colorLight = Color.Lerp(_currentLight.FogColor, _nextLight.FogColor, t);
        RenderSettings.fogColor = _colorLight;

        _colorLight = Color.Lerp(_currentLight.SkyboxTintColor, _nextLight.SkyboxTintColor, t);
        RenderSettings.skybox.SetColor("_Tint", _colorLight);

        _alpha = Mathf.Lerp(_currentLight.SkyBoxExposure, _nextLight.SkyBoxExposure, t);
        RenderSettings.skybox.SetFloat("_Exposure", _alpha);

        _colorLight = Color.Lerp(_currentLight.SunColor, _nextLight.SunColor, t);
        this.SunMaterial.SetColor("_TintColor", _colorLight);

        _colorLight = Color.Lerp(_currentLight.MoonColor, _nextLight.MoonColor, t);
        this.MoonMaterial.SetColor("_TintColor", _colorLight);

        _varDayNightCycle.realTime += Time.deltaTime;

        // On reaching endTime the next pair of settings takes over and realTime jumps to the new
        // beginTime, dropping any overshoot. With settings at 6, 12, 18 and 24 hours,
        // EndSettingIndex 3 and a 30-second cycle, the 24-hour setting starts at 0 seconds, ends
        // at 7.5, and realTime restarts at 0.
        if (_varDayNightCycle.realTime >= _varDayNightCycle.endTime)
        {
            _varDayNightCycle.currentIndexSetting = _varDayNightCycle.nextIndexSetting;
            _varDayNightCycle.nextIndexSetting = _varDayNightCycle.currentIndexSetting + 1;
            if (_varDayNightCycle.nextIndexSetting > EndSettingIndex)
            {
                _varDayNightCycle.nextIndexSetting = 0;
            }
            float time = listSetting[_varDayNightCycle.currentIndexSetting].TimeTarget;
            if (time == 24)
            {
                time = 0;
            }
            _varDayNightCycle.beginTime = time / 24 * DayNightCycleTime;
            _varDayNightCycle.endTime = listSetting[_varDayNightCycle.nextIndexSetting].TimeTarget / 24 * DayNightCycleTime;
            _varDayNightCycle.realTime = _varDayNightCycle.beginTime;
        }

        // Inverse of the mapping in Init: 15 seconds of a 30-second cycle gives hour 12.
        CurrentTime = Mathf.Lerp(0, 24, Mathf.InverseLerp(0, DayNightCycleTime, _varDayNightCycle.realTime));
    }

    /// <summary>
    /// Unwraps the character's yaw so its distance from _baseAngle grows smoothly across the 0/360
    /// seam. Turning right from 270 to 360, a reading of 2 becomes 362; turning left from 90 to 0,
    /// a reading of 359 becomes -1.
    /// </summary>
    private float ConvertAngleLogic(float angle)
    {
        float _result = angle;
        if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight)
        {
            if (_targetAngle == 360)
            {
                if (angle < 90)
                {
                    _result += 360;
                }
            }
            else if (_targetAngle == 90)
            {
                if (angle > 270)
                {
                    _result -= 360;
                }
            }
        }
        else if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft)
        {
            if (_targetAngle == 0)
            {
                if (angle > 270)
                {
                    _result -= 360;
                }
            }
            else if (_targetAngle == 270)
            {
                if (angle < 90)
                {
                    _result += 360;
                }
            }
        }
        return _result;

    }

    /// <summary>
    /// Aims 90 degrees left or right of _baseAngle and shifts both angles by 360 together when the
    /// target leaves 0..360, keeping their 90-degree gap. Base 0 turning left gives target -90,
    /// stored as 270 with base 360.
    /// </summary>
    public void StartTurn(PathModelCurve.enumTypeTurn typeTurn)
    {
        _currentTypeTurn = typeTurn;

        if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft)
        {
            _targetAngle = _baseAngle - 90;
        }
        else if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight)
        {
            _targetAngle = _baseAngle + 90;
        }

        //logic for tune target
        if (_targetAngle < 0)
        {
            _targetAngle += 360;
            _baseAngle += 360;
        }
        if (_targetAngle > 360)
        {
            _targetAngle -= 360;
            _baseAngle -= 360;
        }
        _state = 1;
    }


    // Update is called once per frame
    void LateUpdate()
    {
        if (MainChar == null)
        {
            return;
        }
        //update offset 
        float _angleY = 0;
        // Starts from the settled offset; a turn in progress adds its partial share below without
        // storing it.
        float _deltaOffsetRight = _offsetRight;

        if (_state == 1)
        {
            _angleY = ConvertAngleLogic(MainChar._transform.eulerAngles.y);
            // Fraction of the 90-degree turn done; base 0 and yaw 45 give 0.5, so 400 units of the
            // default 800.
            float percentRunning = Mathf.Abs(_angleY - _baseAngle) / 90;

            float deltaTurn = this.DeltaXFor1Turn;
            bool isFinish = false;
            // Within 0.1 degrees the turn counts as finished: progress becomes 1, the base snaps
            // to the target and the full share is committed to _offsetRight.
            if (Mathf.Abs(_targetAngle - _angleY) <= 0.1f)
            {
                percentRunning = 1;
                _baseAngle = _targetAngle;
                _state = 0;
                isFinish = true;
            }

            // A left turn adds to the offset along the character's right, a right turn subtracts
            // from it.
            if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnLeft)
            {
                deltaTurn = deltaTurn * percentRunning;
            }
            else if (_currentTypeTurn == PathModelCurve.enumTypeTurn.TurnRight)
            {
                deltaTurn = deltaTurn * -percentRunning;
            }

            _deltaOffsetRight = _deltaOffsetRight + deltaTurn;
            if (isFinish)
            {
                _offsetRight += deltaTurn;
                // Wraps by 2400 with the default: 800 + 800 = 1600 reaches 1200 and becomes -800.
                if (_offsetRight >= DeltaXEndScreen)
                {
                    _offsetRight -= DeltaXEndScreen * 2;
                }
                else if (_offsetRight <= -DeltaXEndScreen)
                {
                    _offsetRight += DeltaXEndScreen * 2;
                }
            }
        }

        if (_deltaOffsetRight >= DeltaXEndScreen)
        {
            _deltaOffsetRight -= DeltaXEndScreen * 2;
        }
        else if (_deltaOffsetRight <= -DeltaXEndScreen)
        {
            _deltaOffsetRight += DeltaXEndScreen * 2;
        }

        if (IsFollow)
        {
            this.transform.position = MainChar._transform.position + MainChar._transform.forward * this._offsetForward + MainChar._transform.right * _deltaOffsetRight;
        }

        Vector3 _posSun = this.transform.position;
        float _deltaHeightSun = SunMinHeight;
        float _alpha = 0;

        // The sun rises from SunMinHeight to SunMaxHeight between hours 6 and 12 and falls back by
        // 18; at other hours it stays at the minimum.
        if (CurrentTime >= 6 && CurrentTime <= 12)
        {
            _deltaHeightSun =
                Mathf.Lerp(SunMinHeight, SunMaxHeight, Mathf.InverseLerp(6, 12, CurrentTime));
        }
        else if (CurrentTime >= 12 && CurrentTime <= 18)
        {
            _deltaHeightSun =
                Mathf.Lerp(SunMaxHeight, SunMinHeight, Mathf.InverseLerp(12, 18, CurrentTime));
        }

        // Only heights strictly above the minimum show the sun, so it is also hidden at exactly
        // hour 6 and 18.
        if (_deltaHeightSun > SunMinHeight)
        {
            if (Sun.activeSelf == false)
            {
                Sun.SetActive(true);
            }
        }
        else
        {
            if (Sun.activeSelf)
            {
                Sun.SetActive(false);
            }
        }

        _posSun = _posSun + MainChar._transform.up * _deltaHeightSun;
        Sun.transform.position = _posSun;

        // Height alpha nears 1 close to height 0 and fades to 0 at 80% of the max or min height;
        // with max 250, a height of 100 gives 0.5.
        if (_deltaHeightSun > 0)
        {
            _alpha = Mathf.InverseLerp(SunMaxHeight * 0.8f, 0, _deltaHeightSun);
        }
        else if (_deltaHeightSun < 0)
        {
            _alpha = Mathf.InverseLerp(SunMinHeight * 0.8f, 0, _deltaHeightSun);
        }


        Color _colorShadow = SunShadow.color;
        if (Sun.activeSelf)
        {
            // While the offset is non-zero it overrides the height alpha, from 1 at the centre
            // down to 0.4 at 800 units or more; 400 units gives 0.7.
            if (_deltaOffsetRight != 0)
            {
                _alpha = Mathf.InverseLerp(DeltaXFor1Turn, 0, Mathf.Abs(_deltaOffsetRight));
                _alpha = Mathf.Lerp(0.4f, 1, _alpha);
            }
            _colorShadow.a = _alpha * SunShadowBaseAlpha;
        }
        else
        {
            _colorShadow.a = 0;
        }

        SunShadow.color = _colorShadow;
        // Points the sprite along the camera's back direction with the camera's up, so it faces
        // the camera.
        SunShadow.transform.LookAt(SunShadow.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);

        Vector3 _posMon = this.transform.position;
        float _deltaHeightMon = MonMinHeight;
        _alpha = 0;

        // The moon rises between 18.5 and 24 hours and sinks from 0 to 5.5, with the same
        // visibility and alpha rules as the sun.
        if (CurrentTime >= 18.5f && CurrentTime <= 24)
        {
            _deltaHeightMon =
                 Mathf.Lerp(MonMinHeight, MonMaxHeight, Mathf.InverseLerp(18.5f, 24, CurrentTime));
        }
        else if (CurrentTime >= 0 && CurrentTime <= 5.5f)
        {
            _deltaHeightMon =
                Mathf.Lerp(MonMaxHeight, MonMinHeight, Mathf.InverseLerp(0, 5.5f, CurrentTime));
        }

        if (_deltaHeightMon > MonMinHeight)
        {
            if (Moon.activeSelf == false)
            {
                Moon.SetActive(true);
            }
        }
        else
        {
            if (Moon.activeSelf)
            {
                Moon.SetActive(false);
            }
        }

        _posMon = _posMon + MainChar._transform.up * _deltaHeightMon;
        Moon.transform.position = _posMon;

        if (_deltaHeightMon > 0)
        {
            _alpha = Mathf.InverseLerp(MonMaxHeight * 0.8f, 0, _deltaHeightMon);
        }
        else if (_deltaHeightMon < 0)
        {
            _alpha = Mathf.InverseLerp(MonMinHeight * 0.8f, 0, _deltaHeightMon);

        }

        _colorShadow = MoonShadow.color;
        if (Moon.activeSelf)
        {
            if (_deltaOffsetRight != 0)
            {
                _alpha = Mathf.InverseLerp(DeltaXFor1Turn, 0, Mathf.Abs(_deltaOffsetRight));
                _alpha = Mathf.Lerp(0.4f, 1, _alpha);
            }
            // The moon glow keeps its own colour; only its alpha is set here.
            _colorShadow.a = _alpha * MoonShadowBaseAlpha;
        }
        else
        {
            _colorShadow.a = 0;
        }

        MoonShadow.color = _colorShadow;
        MoonShadow.transform.LookAt(MoonShadow.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);

        UpdateEnvironmentSetting();
    }

    public void SetFollow(bool isFollow)
    {
        this.IsFollow = isFollow;
    }

    public enum TypeTimeEnviorment
    {
        sun,
        noSunMoon,
        moon,
        orther
    }

    public TypeTimeEnviorment GetCurrentTime()
    {
        // Boundaries shared by two ranges go to the earlier one, so hour 16 is sun; hours between
        // 3 and 7.5 or 19.5 and 20 give orther.
        TypeTimeEnviorment _type = TypeTimeEnviorment.orther;
        if (CurrentTime >= 7.5f && CurrentTime <= 16f)
        {
            _type = TypeTimeEnviorment.sun;
        }
        else if (CurrentTime >= 16f && CurrentTime <= 19.5f)
        {
            _type = TypeTimeEnviorment.noSunMoon;
        }
        else if (CurrentTime >= 20f || CurrentTime <= 3f)
        {
            _type = TypeTimeEnviorment.moon;
        }

        return _type;
    }

    public bool IsNight()
    {
        return CurrentTime >= 18.5f || CurrentTime <= 5f;
    }

    public bool IsSunInCenter()
    {
        // Reads only the settled offset, so during a turn that began at the centre the sun still
        // counts as centred.
        return Mathf.Abs(_offsetRight) <= 1;
    }

}
