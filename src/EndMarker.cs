/*
 * Marker component carrying a single flag, IsForceCamera, for other code to read.
 */
using UnityEngine;

public class EndMarker : MonoBehaviour {
	public bool IsForceCamera;
}
