/*
 * Returns _pointForce's direction scaled to _forceSpeed, e.g. (0,2,0) at 800 gives (0,800,0).
 */
using UnityEngine;

public class JumpObstacle : MonoBehaviour
{
    public Vector3 _pointForce;
    public float _forceSpeed = 800;
    private void Reset()
    {
        _pointForce = Vector3.up;
    }

    public Vector3 GetForce()
    {
        Vector3 result = _pointForce;
        result.Normalize();
        result = result * _forceSpeed;
        return result;
    }
}
