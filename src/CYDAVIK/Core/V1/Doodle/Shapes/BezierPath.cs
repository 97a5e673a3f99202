using System;
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Utils;

namespace CYDAVIK.Core.V1.Doodle.Shapes
{
	/// <summary>
	/// Scale, Shift, Mirror, RotateAround and EvaluateAll only read and write the flat
	/// control-point list built from the curves. They never change m_bezierCurves.
	/// </summary>
	[ Serializable ]
	public class BezierPath
	{
		[ SerializeField ] private List<BezierData> m_bezierCurves = new List<BezierData> ();
		private List<Vector2> m_controlPoints = new List<Vector2> ();

		public BezierPath() { }

		public BezierPath ( List<BezierData> curves , BezierData.BezierMode mode = BezierData.BezierMode.CUBIC )
		{
			m_bezierCurves = curves;
			ConstructPointList ( mode );
		}

		public List<BezierData> segments
		{
			get { return m_bezierCurves; }
		}

		public void Init ( BezierData.BezierMode mode = BezierData.BezierMode.CUBIC )
		{
			ConstructPointList ( mode );
		}

		/// <summary>
		/// Appends to the existing list, so each call adds another full copy of the points. An
		/// empty curve list throws at index 0. The first curve's p0 is added once and then p1 to p3
		/// of each curve, so neighbouring cubic curves share an endpoint: two curves give 7 points.
		/// </summary>
		public void ConstructPointList ( BezierData.BezierMode mode = BezierData.BezierMode.CUBIC )
		{
			m_controlPoints.Add ( m_bezierCurves [ 0 ].p0 );

			for ( int i = 0; i < m_bezierCurves.Count; i++ )
			{
				m_controlPoints.Add ( m_bezierCurves [ i ].p1 );
				m_controlPoints.Add ( m_bezierCurves [ i ].p2 );

				if ( mode == BezierData.BezierMode.CUBIC )
				{
					m_controlPoints.Add ( m_bezierCurves [ i ].p3 );
				}
			}
		}

		public void Scale ( Vector2 scale )
		{
			for ( int i = 0; i < m_controlPoints.Count; i++ )
			{
				m_controlPoints [ i ] = m_controlPoints [ i ].ScaleBy ( scale );
			}
		}

		public void Shift ( Vector2 shift )
		{
			for ( int i = 0; i < m_controlPoints.Count; i++ )
			{
				m_controlPoints [ i ] += shift;
			}
		}

		/// <summary>
		/// Vector3.Reflect treats axis as the normal of the mirror plane, so axis should have
		/// length 1. With axis (1,0), the point (2,3) becomes (-2,3).
		/// </summary>
		public void Mirror ( Vector2 axis )
		{
			for ( int i = 0; i < m_controlPoints.Count; i++ )
			{
				Vector3 v3 = m_controlPoints [ i ];

				// Reflect the control point along the provided direction
				m_controlPoints [ i ] = Vector3.Reflect ( v3, axis );
			}
		}

		/// <summary>
		/// Rotates in 3D around pivot, and z is dropped when the result goes back into the Vector2
		/// list. With pivot at the origin and angles (0,0,90), the point (1,0) becomes (0,1).
		/// </summary>
		public void RotateAround ( Vector3 pivot, Vector3 angles )
		{
			for ( int i = 0; i < m_controlPoints.Count; i++ )
			{
				// Calculate the vector direction and rotation
				Vector3 dir = ( Vector3 ) m_controlPoints [ i ] - pivot; 
				dir = Quaternion.Euler ( angles ) * dir;

				// Update the new vector to the control point
				m_controlPoints [ i ] = dir + pivot;
			}
		}

		/// <summary>
		/// segments sets the samples per span. The cubic branch walks 4-point windows that overlap
		/// by one, so 7 points give spans at i = 0 and i = 3.
		/// </summary>
		public List<Vector2> EvaluateAll ( int segments, BezierData.BezierMode mode = BezierData.BezierMode.CUBIC )
		{
			List<Vector2> result = new List<Vector2> ();

			// Length of each segments of this BezierPath
			float step = 1.0f / segments;

			if ( mode == BezierData.BezierMode.CUBIC )
			{
				// Iterate all the list in steps of 3.
				// Ensure there were atleast 2 points ( 1 span + 1 for iteration )
				for ( int i = 0; i < m_controlPoints.Count - 3; i += 3 )
				{
					// Construct a bezier curve with single span
					Vector2 p0 = m_controlPoints [ i ];
					Vector2 p1 = m_controlPoints [ i + 1 ];
					Vector2 p2 = m_controlPoints [ i + 2 ];
					Vector2 p3 = m_controlPoints [ i + 3 ];

					BezierData bezierData = new BezierData ( p0, p1, p2, p3 );

					// First iteration ( t = 0.0f )
					if ( i == 0 )
					{
						result.Add ( bezierData.Evaluate ( 0.0f ) );
					}

					// Iterate through all the segments of this curve
					for ( float j = step; j < 1.0f; j += step )
					{
						result.Add ( bezierData.Evaluate ( j ) );
					}

					// The span's end ( t = 1.0f ), where the next span starts
					result.Add ( bezierData.Evaluate ( 1.0f ) );
				}
			}
			else if ( mode == BezierData.BezierMode.QUADRATIC )
			{
				// Iterate all the list in steps of 2.
				// Ensure there were atleast 2 points
				for ( int i = 0; i < m_controlPoints.Count - 2; i += 2 )
				{
					// Construct a bezier curve with single span
					Vector2 p0 = m_controlPoints [ i ];
					Vector2 p1 = m_controlPoints [ i + 1 ];
					Vector2 p2 = m_controlPoints [ i + 2 ];

					BezierData bezierData = new BezierData ( p0, p1, p2 );

					// First iteration ( t = 0.0f )
					if ( i == 0 )
					{
						result.Add ( bezierData.Evaluate ( 0.0f ) );
					}

					// Iterate through all the segments of this curve, after its start
					for ( int j = 1; j <= segments; j++ )
					{
						float t = ( float ) j / ( float ) segments;
						result.Add ( bezierData.Evaluate ( t ) );
					}
				}
			}

			return result;
		}
	}
}
