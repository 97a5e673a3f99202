/*
 * Diamond tool that draws the outline as four unit-circle points stretched to the drag box.
 */
using UnityEngine;
using System.Collections.Generic;

namespace  CYDAVIK.Core.V1.Doodle
{

    public class RombTool : FreePoligoneShapeTool
    {
        public RombTool() : base()
        {
        }
        public RombTool(int id, int size,float initialRotation, bool keepAspectRatio, bool fromCenter, float hardness = 1) :
        base(id, size, initialRotation, keepAspectRatio, fromCenter, hardness)
        {
            
        }

        #region RombTool
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }


        public override List<Vector2> CreateRelativePoint()
        {
            // Points start at angle 0: (1,0), (0,1), (-1,0), (0,-1), so each tip touches the
            // middle of one side of the box.
            return GetPointForRegularPolygoneR1In00(4, 0);
        }
        #endregion
    }
}
