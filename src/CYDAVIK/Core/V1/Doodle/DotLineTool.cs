using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Dotted line built from short soft segments spaced along the drag.
    /// </summary>
    public class DotLineTool : LineToolWithMaskingBase
    {
        public DotLineTool() : base()
        {


        }
        public DotLineTool(int id, int size, float hardness, float dashLength, float emptyLength) :
            base(id, size, 1)
        {
            this.hardness = hardness;
            this.dashLength = dashLength;
            this.emptyLength = emptyLength;
        }

        public float dashLength { get; set; }
        public float emptyLength { get; set; }
        #region dot line tool


        // Determine wheter the tools draws on the active layer or on an overlay. True means that the
        // tool needs the active layer to work, false means that it can operate on an overlay.
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false; // the line needs only an overlay
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            startPixel = pixel;
            m_lastPixel = pixel;
        }

        public override void OnDraw(Vector2 pixel)
        {
            // The overlay is cleared first so only the current preview line remains while
            // dragging.
            Drawing.FillTextureOneColor(m_drawingTexture, new Color32(0, 0, 0, 0));

            m_lastPixel = pixel;

            float length = Vector2.Distance(startPixel, m_lastPixel);
            // Number of full dash-plus-gap periods; for example length 25 with dash 4 and gap 6
            // gives 2, and the loop draws 3 dots.
            int iterations = (int)(length / (dashLength + emptyLength));
            // A zero-length drag gives a zero normal, so every dot collapses onto startPixel.
            Vector2 norm = (m_lastPixel - startPixel).normalized;
            for (int i = 0; i < iterations + 1; i++)
            {
                Vector2 start = i * ((dashLength + emptyLength) * norm) + startPixel;
                Vector2 end = start + (norm * dashLength);

                if (i == iterations)
                {
                    // The last dot is cut short to the remaining length; in the example it is 25 -
                    // 20 = 5, which is more than 4, so it stays full.
                    float len = length - (dashLength + emptyLength) * iterations;
                    if (len < dashLength)
                        end = start + (norm * len);
                }

                PaintMaskedLine(start, end, size, m_primaryColor, hardness, m_drawingTexture);
            }


            m_drawingTexture.Apply();
        }
        #endregion
    }

}
