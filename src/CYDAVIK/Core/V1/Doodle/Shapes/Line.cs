/*
 * Straight segment between two points, sampled by linear interpolation and moved in place by Scale
 * and Shift.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.Shapes
{
	public class Line {

		private Vector2 m_point1;
		private Vector2 m_point2;
		private Vector2 m_evaluatedPoint;

		public Line( Vector2 p1, Vector2 p2)
		{
			m_evaluatedPoint = Vector2.zero;
			m_point1 = p1;
			m_point2 = p2;
		}

		public Vector2 Evaluate( float t )
		{
			// t = 0 gives point1, t = 1 gives point2, and t = 0.5 gives the midpoint.
			m_evaluatedPoint.x = (( 1 - t ) * m_point1.x) + ( t * m_point2.x );
			m_evaluatedPoint.y = ((1 - t) * m_point1.y) + (t * m_point2.y);

			return m_evaluatedPoint;
		}

		public void Scale ( Vector2 scale )
		{
			m_point1.Scale ( scale );
			m_point2.Scale ( scale );
		}

		public void Shift( Vector2 shift )
		{
			m_point1 += shift;
			m_point2 += shift;
		}
	}
}
