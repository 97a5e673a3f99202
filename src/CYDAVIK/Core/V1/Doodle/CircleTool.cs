using UnityEngine;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Circle drawn as a regular polygon with iteration corners, scaled into the dragged box.
    /// </summary>
    public class CircleTool : FreePoligoneShapeTool
    {
        public CircleTool() : base()
        {
        }
        /// <summary>
        /// The initial rotation passed down is always 0, since rotation does not show on a circle.
        /// </summary>
        public CircleTool(int id, int size, bool keepAspectRatio, bool fromCenter, int iteration, float hardness = 1) :
            base(id, size, 0, keepAspectRatio, fromCenter, hardness)
        {
            // More iterations give a rounder outline; fewer than 3 give no closed shape.
            this.iteration = iteration;
        }

        public int iteration { get; set; }

        #region CircleTool
        // Determine wheter the tools draws on the active layer or on an overlay. True means that the
        // tool needs the active layer to work, false means that it can operate on an overlay.
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false; // the line needs only an overlay
        }


        public override List<Vector2> CreateRelativePoint()
        {
            // Points lie on the unit circle around the origin and are scaled later by
            // FreePoligoneShapeTool.OnDraw.
            return GetPointForRegularPolygoneR1In00(iteration, 0);
           
        }
        #endregion
    }
}
