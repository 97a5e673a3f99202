/*
 * An output command that asks views to rescale and reposition the canvas. Execute does nothing
 * itself, and the work is done by listeners such as FreeDrawScaleAndPosition.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.ArtActivities.UI;

namespace CYDAVIK.Art.V1.FreeDraw {
	/// <summary>
	/// OC for changing scale and position of the drawing canvas
	/// </summary>
	public class FreeDrawScaleAndPositionOC : OutputCommand
	{
		public FreeDrawScaleAndPositionOC(){}

		/// <summary>
		/// The tick is passed to the base command. The parameterless constructor leaves
		/// keepAspectRatio false.
		/// </summary>
		public FreeDrawScaleAndPositionOC(bool keepAspectRatio, int tick = 0) : base(tick) {
			m_keepAspectRatio = keepAspectRatio;
		}

		public bool m_keepAspectRatio { get; set; }

		public override string ToString()
		{
			return string.Format("{0}:{1}", GetType().Name, m_keepAspectRatio);
		}

		protected override float Execute(View view)
		{
			return 0.0f;
		}
	}
}
