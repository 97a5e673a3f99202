/*
 * Draws a closed outline shape that is stretched to the box between the drag start and the current
 * pointer. The shape is a list of unit-sized relative points, built lazily by the virtual
 * CreateRelativePoint when the stroke begins, unless a list was supplied in the constructor. On
 * every OnDraw the overlay is cleared, each point is rotated by currentRotation, scaled by the
 * half-size of the drag box and moved to its centre. Each closing edge becomes quad coordinates,
 * and all edges are drawn in a single DrawGLQuads call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class FreePoligoneShapeTool : ShapeTool
    {
        public FreePoligoneShapeTool() : base()
        {
        }

        public FreePoligoneShapeTool(int id, int size, float initialRotation, bool keepAspectRatio, bool fromCenter, float hardness = 1) : base(id, size, 1.0f)
        {
            this.keepAspectRatio = keepAspectRatio;
            this.fromCenter = fromCenter;
            this.initialRotation = initialRotation;
            this.hardness = hardness;
        }

        /// <summary>
        /// The supplied list is used as the shape, so CreateRelativePoint is not called for this
        /// tool.
        /// </summary>
        public FreePoligoneShapeTool(int id, int size, float initialRotation, bool keepAspectRatio, bool fromCenter, List<Vector2> relativePoints, float hardness = 1) : base(id, size, 1.0f)
        {
            this.keepAspectRatio = keepAspectRatio;
            this.fromCenter = fromCenter;
            this.relativePoints = relativePoints;
            this.initialRotation = initialRotation;
            this.hardness = hardness;
        }


        public List<Vector2> relativePoints { get; set; }
        public bool keepAspectRatio { get; set; }
        public bool fromCenter { get; set; }
        public float initialRotation { get; set; }
        public float currentRotation { get; set; }


        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            startPixel = pixel;
            m_lastPixel = pixel;

            // Points are built only once; later strokes reuse the same list.
            if (relativePoints == null)
            {
                relativePoints = CreateRelativePoint();
            }
        }

        public override void OnDraw(Vector2 pixel)
        {
            Drawing.FillTextureOneColor(m_drawingTexture, new Color32(0, 0, 0, 0));
            m_lastPixel = pixel;

            // halfSize is the half-extent of the box; the unit points span -1 to 1.
            Vector2 drag = m_lastPixel - startPixel;
            Vector2 halfSize = drag / 2;


            if (keepAspectRatio)
            {
                float len = drag.magnitude / 2.0f;
                // With fixed proportions both axes get half the drag length, keeping their signs;
                // an axis not dragged along counts as positive.
                halfSize = new Vector2(len * Mathf.Sign(drag.x), len * Mathf.Sign(drag.y));

            }

            // From the centre, startPixel is the middle, so the drag spans a full half-extent and
            // is doubled. Example: start (100,100), pointer (140,120) gives halfSize (20,10), or
            // (40,20) here; with keepAspectRatio the drag length 44.7 gives 22.4 on both axes.
            if (fromCenter)
                halfSize *= 2;

            #region line for quads
            List<Vector2> resultLine = new List<Vector2>();
            // Index (i + 1) % Count joins the last point back to the first, closing the outline;
            // an empty list draws no edges.
            for (int i = 0; i < relativePoints.Count; i++)
            {
                Vector2 vec1 = relativePoints[i];
                Vector2 vec2 = relativePoints[(i + 1) % relativePoints.Count];
                // Rotation uses x cos + y sin and -x sin + y cos with currentRotation in radians,
                // which turns points clockwise in a y-up frame.
                float x1 = vec1.x * Mathf.Cos(currentRotation) + vec1.y * Mathf.Sin(currentRotation);
                float y1 = -vec1.x * Mathf.Sin(currentRotation) + vec1.y * Mathf.Cos(currentRotation);

                float x2 = vec2.x * Mathf.Cos(currentRotation) + vec2.y * Mathf.Sin(currentRotation);
                float y2 = -vec2.x * Mathf.Sin(currentRotation) + vec2.y * Mathf.Cos(currentRotation);

                Vector2 vec1Rotate = new Vector2(x1, y1);
                Vector2 vec2Rotate = new Vector2(x2, y2);


                var newVec1 = new Vector2(vec1Rotate.x * halfSize.x, vec1Rotate.y * halfSize.y);
                var newVec2 = new Vector2(vec2Rotate.x * halfSize.x, vec2Rotate.y * halfSize.y);

                if (fromCenter)
                {
                    newVec1 += startPixel;
                    newVec2 += startPixel;
                }
                else
                {
                    // Without fromCenter the shape is centred on the midpoint between the drag
                    // start and the pointer. Example: (100,100) and (140,120) give centre
                    // (120,110), so the point (1,0) lands at (140,110).
                    newVec1 += (startPixel + m_lastPixel) / 2.0f;
                    newVec2 += (startPixel + m_lastPixel) / 2.0f;
                }


                resultLine.AddRange(Drawing.GetCoordsForLine(newVec1, newVec2, size, m_drawingTexture.height, new Rect()));

            }
            #endregion
            Drawing.DrawGLQuads(resultLine, GetMaskMaterial(m_primaryColor, null), m_primaryColor, m_drawingTexture, new Rect(), true);
            m_lastPixel = pixel;
        }

        public virtual List<Vector2> CreateRelativePoint()
        {

            // Default shape is an arrow pointing along +x: the tip is at (1,0), the head's back
            // corners are at (0,1) and (0,-1), and the shaft is 1 unit high, running from x = 0
            // back to x = -1.
            List<Vector2> relativePoints = new List<Vector2>();

            relativePoints.Add(new Vector2(1, 0));
            relativePoints.Add(new Vector2(0, 1));
            relativePoints.Add(new Vector2(0, 0.5f));
            relativePoints.Add(new Vector2(-1, 0.5f));
            relativePoints.Add(new Vector2(-1, -0.5f));
            relativePoints.Add(new Vector2(0, -0.5f));
            relativePoints.Add(new Vector2(0, -1));
            return relativePoints;
        }



        /// <summary>
        /// Returns numberOfAngles points on the unit circle, spaced 2π/numberOfAngles radians apart
        /// and counterclockwise from initialRotation. Example: 4 and 0 give about (1,0), (0,1),
        /// (-1,0), (0,-1). A count of zero or less returns an empty list. The local list hides the
        /// relativePoints property, so nothing is stored on the tool.
        /// </summary>
        public List<Vector2> GetPointForRegularPolygoneR1In00(int numberOfAngles, float initialRotation)
        {
            List<Vector2> relativePoints = new List<Vector2>();
            for (int i = 0; i < numberOfAngles; i++)
            {
                Vector2 vec = new Vector2(Mathf.Cos((2 * i * Mathf.PI) / numberOfAngles + initialRotation),
                    Mathf.Sin((2 * i * Mathf.PI) / numberOfAngles + initialRotation));
                relativePoints.Add(vec);
            }
            return relativePoints;

        }

    }
}
