/*
 * Base for straight-line tools that preview a soft line from the drag start to the pointer,
 * clipped by the mask layer when one is set. OnDrawingBegin fixes startPixel. Each OnDraw clears
 * the overlay and repaints the whole line, so only the latest preview remains. PaintMaskedLine is
 * public and is also used by subclasses such as DotLineTool, which call it once per dash on one
 * texture.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class LineToolWithMaskingBase : ShapeTool
    {
        public LineToolWithMaskingBase() : base()
        {

        }

        /// <summary>
        /// The base constructor is given 1.0 as its third argument; the requested hardness is
        /// stored afterwards.
        /// </summary>
        public LineToolWithMaskingBase(int id, int size, float hardness = 1) : base(id, size, 1.0f)
        {
            this.hardness = hardness;
        }
        #region LineToolWithMaskingBase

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
            // Clearing first is why each move replaces the previous preview instead of adding to
            // it.
            Drawing.FillTextureOneColor(m_drawingTexture, new Color32(0, 0, 0, 0));

            m_lastPixel = pixel;
            PaintMaskedLine(startPixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_drawingTexture.Apply();
        }

        /// <summary>
        /// Blends only inside the segment's bounding box grown by rad and clamped to the texture.
        /// Example: from (10,10), to (30,20), rad 5 reads a 30 by 20 block starting at (5,5), which
        /// is written back with SetPixels; the texture upload is left to the caller.
        /// </summary>
        public Texture2D PaintMaskedLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            bool isMaskEnabled = false;
            int maskOffsetX = 0;
            int maskOffsetY = 0;
            int maskWidth = 1;
            int maskHeight = 1;
            if (m_maskLayer != null)
            {
                isMaskEnabled = true;
                maskOffsetX = (int)(m_maskLayer.rect.x);
                maskOffsetY = (int)(m_maskLayer.rect.y);
                maskHeight = m_maskLayer.texture.height;
                maskWidth = m_maskLayer.texture.width;
            }


            Color transparentColor = col;
            transparentColor.a = 0;
            col.a = 1;

            float i0 = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float j0 = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float i1 = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float j1 = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);

            int w = (int)(j1 - j0);
            int h = (int)(i1 - i0);
            // Squared limit, so pixels beyond rad + 1 from the segment are skipped without a
            // square root.
            float maxDist = (rad + 1) * (rad + 1);

            Color[] colors = tex.GetPixels((int)j0, (int)i0, w, h, 0);
            Vector2 corner = new Vector2(j0, i0);

            int cornerX = (int)corner.x;
            int cornerY = (int)corner.y;
            for (int i = 0; i < h; ++i)
            {
                for (int j = 0; j < w; ++j)
                {
                    bool isAllowToDraw = true;

                    int currentTexX = j + cornerX - maskOffsetX;
                    int currentTexY = i + cornerY - maskOffsetY;
                    bool isInMaskBoundingRect = currentTexX >= 0 && currentTexX < maskWidth && currentTexY >= 0 && currentTexY < maskHeight;
                    // check if active layer is masked
                    if (isMaskEnabled)
                    {
                        if (isInMaskBoundingRect)
                        {
                            // Row-major lookup with stride maskWidth, shifted by the mask
                            // rectangle's origin; a set mask blocks every pixel outside its
                            // rectangle.
                            isAllowToDraw = m_maskPixels[(i + cornerY - maskOffsetY) * maskWidth + (j + cornerX - maskOffsetX)].a > 3;
                        }
                        else
                        {
                            isAllowToDraw = false;
                        }
                    }

                    if (isAllowToDraw)
                    {
                        Vector2 point = new Vector2(j, i) + corner;
                        Vector2 p = point + new Vector2(0.5f, 0.5f);
                        float dist = (p - Mathfx.NearestPointStrict(from, to, p)).sqrMagnitude;

                        if (dist > maxDist)
                            continue;

                        dist = Mathf.Sqrt(dist);
                        float drawAmount = Mathfx.GaussFalloff(dist, rad) * hardness;
                        if (drawAmount > 0)
                        {
                            Color oldColor = colors[i * w + j];
                            // The RGB stays col and only alpha follows drawAmount, because the
                            // blend runs from col at zero alpha to col at full alpha.
                            Color color = Color.Lerp(transparentColor, col, drawAmount);
                            // The stronger alpha wins, so where several segments painted into one
                            // texture overlap, the more opaque coverage is kept.
                            if (oldColor.a > color.a)
                                color = oldColor;
                            colors[i * w + j] = color;
                        }
                    }

                }
            }

            tex.SetPixels((int)(corner.x), (int)corner.y, w, h, colors, 0);

            return tex;
        }

        #endregion
    }
}
