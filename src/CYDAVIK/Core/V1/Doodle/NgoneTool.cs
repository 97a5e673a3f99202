/*
 * Regular polygon tool whose outline has iteration vertices spread evenly on the unit circle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Doodle
{
    public class NgoneTool : FreePoligoneShapeTool
    {
        public NgoneTool() : base()
        {
        }

        public NgoneTool(int id, int size, float initialRotation, bool keepAspectRatio, bool fromCenter, int numberOfAngles, float hardness = 1) : base(id, size, initialRotation, keepAspectRatio, fromCenter, hardness)
        {
            this.iteration = numberOfAngles; 
        }
        public int iteration { get; set; }

        #region NgoneTool
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }


        public override List<Vector2> CreateRelativePoint()
        {
            // initialRotation turns the vertices before OnDraw applies currentRotation. Example: 3
            // vertices at rotation π/2 give a first vertex at (0,1), then two more 120 degrees
            // apart.
            return GetPointForRegularPolygoneR1In00(iteration, initialRotation);
        }


        #endregion
    }
}
