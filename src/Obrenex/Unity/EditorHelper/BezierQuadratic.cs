/*
 * Component holding three local control points of a quadratic Bezier; it returns the world
 * position, world-space velocity and unit direction along it.
 */
using UnityEngine;

namespace  Obrenex.Unity.EditorHelper 
{
	public class BezierQuadratic : MonoBehaviour 
	{
		public Vector3[] points;

		public Vector3 GetPoint (float t) 
		{
			return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], t));
		}

		public Vector3 GetVelocity (float t) 
		{
			return transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], t)) - transform.position;
		}

		public Vector3 GetDirection (float t) 
		{
			return GetVelocity(t).normalized;
		}

		/// <summary>
		/// Default three points along local X.
		/// </summary>
		public void Reset () 
		{
			points = new Vector3[] 
			{
				new Vector3(1f, 0f, 0f),
				new Vector3(2f, 0f, 0f),
				new Vector3(3f, 0f, 0f)
			};
		}
	}
}
