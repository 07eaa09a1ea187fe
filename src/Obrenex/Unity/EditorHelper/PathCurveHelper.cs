/*
 * Path made of a cubic Bezier over points 0..3 for t up to 1, followed by a straight segment from
 * points[3] to points[4] for t from 1 to 2.
 */
using UnityEngine;

namespace  Obrenex.Unity.EditorHelper 
{
	public class PathCurveHelper : MonoBehaviour 
	{
		public Vector3[] points;
		public Transform _circleCenter;

		public Vector3 GetPoint (float t) 
		{
			if (t <= 1f)
			{
				return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], t));
			}
			// On the straight part, t = 1.5 becomes 0.5, the midpoint from points[3] to points[4];
			// t above 2 stops at points[4].
			t--;
			if (t > 1f)
			{
				t = 1f;
			}
			Vector3 delta = points[4] - points[3];
			return transform.TransformPoint(points[3] + delta * t);
		}

		public Vector3 GetVelocity (float t) 
		{
			if (t <= 1f)
			{
				return transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t)) - transform.position;
			}
			// Past t = 1 the velocity is zero, so GetDirection also returns a zero vector there.
			return Vector3.zero;
		}

		public Vector3 GetDirection (float t) 
		{
			return GetVelocity(t).normalized;
		}

		public void Reset () 
		{
			points = new Vector3[] 
			{
				new Vector3(1f, 0f, 0f),
				new Vector3(2f, 0f, 0f),
				new Vector3(3f, 0f, 0f),
				new Vector3(4f, 0f, 0f),
				new Vector3(5f, 0f, 0f)
			};
		}
	}
}
