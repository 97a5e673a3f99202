/*
 * Holds the control points of one Bezier span and returns the point at parameter t, using the
 * quadratic or cubic form chosen by whichever constructor built it. Scale and Shift move all four
 * points in place, and the serialized fields let Unity keep the mode and points.
 */
using UnityEngine;
using System;
using CYDAVIK.Core.V1.Utils;

namespace CYDAVIK.Core.V1.Doodle.Shapes
{
	[ Serializable ]
	public class BezierData
	{
		public enum BezierMode { NONE, QUADRATIC, CUBIC };
		/// <summary>
		/// Set by the constructors and serialized with the points.
		/// </summary>
		[ SerializeField ] private BezierMode m_bezierMode;

		[ SerializeField ] private Vector2 m_p0;
		[ SerializeField ] private Vector2 m_p1;
		[ SerializeField ] private Vector2 m_p2;
		[ SerializeField ] private Vector2 m_p3;

		/// <summary>
		/// Leaves the mode at NONE, so Evaluate returns Vector2.zero unless the fields are
		/// deserialized.
		/// </summary>
		public BezierData() { }

		public BezierData ( Vector2 _p0, Vector2 _p1, Vector2 _p2, Vector2 _p3 )
		{
			m_p0 = _p0;
			m_p1 = _p1;
			m_p2 = _p2;
			m_p3 = _p3;
			m_bezierMode = BezierMode.CUBIC;
		}

		/// <summary>
		/// Leaves m_p3 at zero; the quadratic form never reads it.
		/// </summary>
		public BezierData ( Vector2 _p0, Vector2 _p1, Vector2 _p2 )
		{
			m_p0 = _p0;
			m_p1 = _p1;
			m_p2 = _p2;
			m_bezierMode = BezierMode.QUADRATIC;
		}

		public Vector2 p0 { get { return m_p0; } }
		public Vector2 p1 { get { return m_p1; } }
		public Vector2 p2 { get { return m_p2; } }
		public Vector2 p3 { get { return m_p3; } }

		public void Scale ( Vector2 scale )
		{
			m_p0.Scale ( scale );
			m_p1.Scale ( scale );
			m_p2.Scale ( scale );
			m_p3.Scale ( scale );
		}

		public void Shift ( Vector2 shift )
		{
			m_p0 += shift;
			m_p1 += shift;
			m_p2 += shift;
			m_p3 += shift;
		}

		private Vector2 EvaluateCubic ( float t )
		{
			float oneminust = 1 - t;
			float oneMinusTSquared = Mathf.Pow ( oneminust, 2 );
			float oneMinusTCubed = Mathf.Pow( oneminust, 3 );

			// Cubic Bernstein weights: at t = 0.5 they are 0.125, 0.375, 0.375, 0.125, and t = 0
			// or 1 gives p0 or p3.
			return ( oneMinusTCubed * p0 ) + ( ( 3 * oneMinusTSquared ) * t * p1 ) + ( ( 3 ) * ( oneminust ) * ( t * t ) * p2 ) + ( t * t * t * p3 );
		}

		private Vector2 EvaluateQuadratic ( float t )
		{
			float oneminust = 1 - t;
			float oneMinusTSquared = Mathf.Pow ( oneminust, 2 );

			// At t = 0.5 the weights are 0.25, 0.5, 0.25.
			return ( oneMinusTSquared * p0 ) + ( ( 2 ) * oneminust * t * p1 ) + ( t * t * p2 );
		}

		public Vector2 Evaluate(float t )
		{
			Vector2 result = Vector2.zero;

			if ( m_bezierMode == BezierMode.QUADRATIC )
			{
				result = EvaluateQuadratic ( t );
			}
			else if ( m_bezierMode == BezierMode.CUBIC )
			{
				result = EvaluateCubic ( t );
			}

			return result;
		}
	}
}
