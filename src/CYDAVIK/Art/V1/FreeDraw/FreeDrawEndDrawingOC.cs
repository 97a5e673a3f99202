/*
 * A marker output command whose Execute does nothing; FreeDrawSceneController reacts to it through
 * its listener to re-enable the done button.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Art.V1.FreeDraw {
	
	public class FreeDrawEndDrawingOC : OutputCommand
	{
		public FreeDrawEndDrawingOC()
		{}

		public override string ToString()
		{
			return string.Format("{0}", GetType().Name);
		}
		
		protected override float Execute(View view)
		{
			return 0f;
		}
	}
}
