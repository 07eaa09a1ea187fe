/*
 * Describes a quarter-turn path segment around _circleCenter and maps a progress value from 0 to 1
 * onto that arc. InitValue must run first: it works out the turn direction, flipping it when the
 * parent is mirrored on X, and fixes a reference point. InitPoint then measures where a start
 * point lies on the arc. On the first call it records the base angles, tells SunFollow about the
 * turn and estimates the time needed to cross the arc; on later calls it returns the fraction
 * already covered. GetCurrentPosition turns that fraction back into a world position.
 */
using UnityEngine;

public class PathModelCurve : PathModel
{
    public GameObject _beginCurve;
    public GameObject _endCurve;

    public Transform _circleCenter;

    [HideInInspector]
    public float _targetAngle;
    [HideInInspector]
    public float _baseAngle;
    float _beginAngle;
    float _toAngle;

    float _baseBeginAngle;

    public enum enumTypeTurn
    {
        TurnLeft,
        TurnRight,
    }

    public enumTypeTurn _typeTurn = enumTypeTurn.TurnRight;
    [HideInInspector]
    public enumTypeTurn _currentTypeTurn;

    float _distanceToCenter;

    Vector3 _position0;

    public void InitValue() 
    {
        _currentTypeTurn = _typeTurn;       

        // A negative X scale mirrors the piece, so a right turn in the prefab becomes a left turn
        // in the world.
        if (this.transform.parent.localScale.x < 0)
        {
            switch (_currentTypeTurn)
            {
                case enumTypeTurn.TurnRight: { _currentTypeTurn = enumTypeTurn.TurnLeft; break; }
                case enumTypeTurn.TurnLeft: { _currentTypeTurn = enumTypeTurn.TurnRight; break; }
            }
        }

        _position0 = _circleCenter.position;
        // The reference point is the center shifted along this piece's right axis by the center's
        // local X, and it acts as the zero-angle direction for AngleBetween.
        _position0 += this.transform.right * _circleCenter.localPosition.x;
    }

    public void InitPoint(Transform startPoint, bool isFirstTime, out float currentTime, out float totalTime)
    {
        totalTime = 0;

        Vector3 point1 = startPoint.position;
        // The start point is moved to the center's height so the angle and radius are measured in
        // the horizontal plane.
        point1.y = _circleCenter.position.y;

        // Vector3.Angle is unsigned, so this angle is always between 0 and 180.
        _beginAngle = AngleBetween(point1, _position0, _circleCenter.position);
        _distanceToCenter = Vector3.Distance(point1, _circleCenter.position);
        
        if (isFirstTime)
        {
            _baseAngle = startPoint.eulerAngles.y;

            if (_currentTypeTurn == enumTypeTurn.TurnRight) { _targetAngle = _baseAngle + 90; }
            else if (_currentTypeTurn == enumTypeTurn.TurnLeft) { _targetAngle = _baseAngle - 90; }

            _toAngle = 90;

            SunFollow._this.StartTurn(_currentTypeTurn);
            currentTime = 0;

            _baseBeginAngle = _beginAngle;

            // Arc length is the full circumference times the swept fraction; with radius 10 and a
            // begin angle of 0, the sweep is 90°, so 62.83 × 90/360 ≈ 15.7, and at an effective
            // speed of 5 the total time is about 3.14.
            float distanceCurve = _distanceToCenter * 2 * Mathf.PI;
            float deltaAngle = Mathf.Abs(_toAngle - _baseBeginAngle);
            distanceCurve *= deltaAngle / 360.0f;

            float actualSpeed = MainCharacter._this._currentSpeedMove * MainCharacter._this.CurveDeltaSpeed;
            totalTime = distanceCurve / actualSpeed;
        }
        else
        {
            float delta = _beginAngle - _baseBeginAngle;
            float deltaAll = _toAngle - _baseBeginAngle;

            // Progress is the angle swept so far divided by the full sweep; from a base of 0 to 90
            // with the start now at 45, it is 0.5. Abs keeps the result positive when the angle
            // runs downward.
            currentTime = Mathf.Abs(delta / deltaAll);
        }
    }

    public Vector3 GetCurrentPosition(float t)
    {       
        // Clamping keeps the point on the arc when progress overshoots.
        t = Mathf.Clamp01(t);

        Vector3 position = _circleCenter.position;
        float currentAngle = Mathf.Lerp(_baseBeginAngle, _toAngle, t);
        float distance = _distanceToCenter;
        // Angle 0 lies along this piece's right axis and 90 along its forward axis, at the radius
        // measured in InitPoint.
        position += this.transform.forward * Mathf.Sin(Mathf.Deg2Rad * currentAngle) * distance;
        position += this.transform.right * Mathf.Cos(Mathf.Deg2Rad * currentAngle) * distance;
        
        return position;
    }

    /// <summary>
    /// Returns the unsigned angle in degrees, from 0 to 180, between a and b as seen from c.
    /// </summary>
    public static float AngleBetween(Vector3 a, Vector3 b, Vector3 c) 
    {
        Vector3 v1 = a - c;
        Vector3 v2 = b - c;

        return Vector3.Angle(v1, v2);
    }
}
