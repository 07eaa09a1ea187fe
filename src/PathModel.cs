/*
 * Base MonoBehaviour for path pieces; it declares only an empty constructor.
 */
using UnityEngine;

public class PathModel : MonoBehaviour
{
    public PathModel()
    {

    }
}
