/*
 * Straight segment from _start to _end in local space; GetPoint clamps t to 0..1, interpolates and
 * returns the world position.
 */
using UnityEngine;

namespace  Obrenex.Unity.EditorHelper 
{
	public class Line : MonoBehaviour 
	{
		public Vector3 _start;
		public Vector3 _end;

		public Vector3 GetPoint (float t) 
		{
			t = Mathf.Clamp01(t);
			Vector3 delta = _end - _start;
			return transform.TransformPoint(_start + delta * t);
		}
	}
}
