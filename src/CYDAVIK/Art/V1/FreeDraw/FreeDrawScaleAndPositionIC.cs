/*
 * An input command that leaves the model untouched. It only emits a FreeDrawScaleAndPositionOC
 * carrying the same keep-aspect-ratio flag, and ToString gives, for example,
 * "FreeDrawScaleAndPositionIC:True".
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.DalneTia.Activities.V1;

namespace CYDAVIK.Art.V1.FreeDraw {
	public class FreeDrawScaleAndPositionIC : InputCommand
	{
		public FreeDrawScaleAndPositionIC(bool keepAspectRatio) {
			m_keepAspectRatio = keepAspectRatio;
		}

		public bool m_keepAspectRatio { get; set; }

		public override string ToString()
		{
			return string.Format("{0}:{1}", GetType().Name, m_keepAspectRatio);
		}

		protected override List<OutputCommand> Execute(Model modelBase)
		{
			List<OutputCommand> result = new List<OutputCommand>();
			// The flag is copied into the output command, and the tick is left at its default of
			// 0.
			result.Add(new FreeDrawScaleAndPositionOC(m_keepAspectRatio));

			return result;
		}
	}
}
