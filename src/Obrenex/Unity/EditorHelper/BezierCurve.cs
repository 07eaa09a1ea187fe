/*
 * Component holding four local control points of a cubic Bezier; it returns the world position,
 * world-space velocity and unit direction for t in 0..1.
 */
using UnityEngine;

namespace  Obrenex.Unity.EditorHelper 
{
	public class BezierCurve : MonoBehaviour 
	{
		public Vector3[] points;

		public Vector3 GetPoint (float t) 
		{
			return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], t));
		}

		public Vector3 GetVelocity (float t) 
		{
			// Subtracting transform.position turns the transformed derivative back into a
			// direction, so rotation and scale apply but translation does not.
			return transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t)) - transform.position;
		}

		public Vector3 GetDirection (float t) 
		{
			return GetVelocity(t).normalized;
		}

		/// <summary>
		/// Unity calls Reset when the component is added or reset, laying four default points along
		/// local X.
		/// </summary>
		public void Reset () 
		{
			points = new Vector3[] 
			{
				new Vector3(1f, 0f, 0f),
				new Vector3(2f, 0f, 0f),
				new Vector3(3f, 0f, 0f),
				new Vector3(4f, 0f, 0f)
			};
		}
	}
}
