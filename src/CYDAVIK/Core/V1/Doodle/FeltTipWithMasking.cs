/*
 * A felt-tip brush that paints each pointer movement as a soft segment onto the drawing texture,
 * clipped by the mask layer when one is set. OnDraw joins the new pixel to m_lastPixel with
 * PaintMaskedLine, then advances m_lastPixel and uploads the texture with Apply. The texture is
 * never cleared between calls, so the stroke builds up segment by segment. DrawMaskedLine is a
 * separate one-pixel hard line that writes m_primaryColor with SetPixel and leaves Apply to its
 * caller.
 */
using UnityEngine;


namespace CYDAVIK.Core.V1.Doodle
{
    public class FeltTipWithMasking : CircleBrushTool

    {
        public FeltTipWithMasking() : base()
        {

        }

        public FeltTipWithMasking(int id, int size, float hardness, bool forceWhite) : base(id, size, hardness, forceWhite)
        {

        }
        #region FeltTipWithMasking
        /// <summary>
        /// Relies on m_lastPixel already holding the previous stroke point; each call adds to what
        /// earlier calls painted.
        /// </summary>
        public override void OnDraw(Vector2 pixel)
        {
            Drawing.NumSamples = AntiAlias;


            // This overwrites the m_primaryColor field itself, so the colour stays white after
            // this call too.
            if (forceWhite)
            {
                m_primaryColor = Color.white;
            }
            PaintMaskedLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }

        /// <summary>
        /// Works only on the segment's bounding box grown by rad and clamped to the texture: the
        /// block is read with GetPixels, blended in place and written back with SetPixels. Example:
        /// from (10,10), to (30,20), rad 5 gives columns 5 to 35 and rows 5 to 25, so w = 30 and h
        /// = 20.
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
            // col is a struct copy, so forcing full alpha here leaves the caller's colour
            // unchanged.
            col.a = 1;

            float i0 = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float j0 = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float i1 = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float j1 = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);

            int w = (int)(j1 - j0);
            int h = (int)(i1 - i0);
            // Squared limit, so far pixels are rejected before any square root; pixel centres up
            // to rad + 1 from the segment are considered.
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
                            // m_maskPixels is read row by row with stride maskWidth, shifted by
                            // the mask rectangle's position; with a mask set, pixels outside that
                            // rectangle are never painted.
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
                        // The distance is divided by 3.2 before GaussFalloff, whereas
                        // LineToolWithMaskingBase passes it unscaled; hardness then scales the
                        // amount.
                        float drawAmount = Mathfx.GaussFalloff(dist / 3.2f, rad) * hardness;
                        if (drawAmount > 0)
                        {
                            Color color = new Color();

                            Color fromColor = colors[i * w + j];
                            // Over existing paint the blend starts from that colour; over a fully
                            // transparent pixel it starts from col with zero alpha, so the empty
                            // pixel's RGB does not tint the stroke.
                            if (fromColor.a > 0.00001f)
                            {
                                color = Color.Lerp(fromColor, col, drawAmount);
                            }
                            else
                            {
                                fromColor = new Color(col.r, col.g, col.b, 0);
                                color = Color.Lerp(fromColor, col, drawAmount);
                            }

                            Color oldColor = colors[i * w + j];
                            // Keeping the stronger alpha means overlapping passes never make a
                            // pixel more transparent.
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
        #region line call
        /// <summary>
        /// Integer line walk along the longer axis with a fractional error term. Example: (0,0) to
        /// (4,2) gives derror 0.5 and sets (0,0), (1,0), (2,1), (3,1), (4,2).
        /// </summary>
        public void DrawMaskedLine(int x0, int y0, int x1, int y1, Texture2D texture)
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
                // The row stride is the mask texture width, as in PaintMaskedLine.
                maskHeight = m_maskLayer.texture.height;
                maskWidth = m_maskLayer.texture.width;
            }


            bool steep = false;
            // For steep lines x and y are swapped so the loop takes one step per row; SetPixel(y,
            // x) swaps them back, and the mask test then checks x against the vertical offset and
            // height.
            if (Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1))
            {
                SwapInt(ref x0, ref y0);
                SwapInt(ref x1, ref y1);
                steep = true;
            }

            if (x0 > x1)
            {
                SwapInt(ref x0, ref x1);
                SwapInt(ref y0, ref y1);
            }

            int dx = x1 - x0;
            int dy = y1 - y0;


            // dx is zero only when both points coincide; derror is then NaN, the error test never
            // passes and just one pixel is set.
            float derror = Mathf.Abs(dy / (float)dx);
            float error = 0;
            int y = y0;

            for (int x = x0; x <= x1; x++)
            {
                bool isAllowToDraw = true;

                if (steep)
                {
                    // check if active layer is masked
                    if (isMaskEnabled)
                        isAllowToDraw = x - maskOffsetY >= 0 && x - maskOffsetY < maskHeight && y - maskOffsetX >= 0 && y - maskOffsetX < maskWidth
                            && m_maskPixels[(x - maskOffsetY) * maskWidth + (y - maskOffsetX)].a > 3;

                    if (isAllowToDraw)
                        texture.SetPixel(y, x, m_primaryColor);
                }
                else
                {
                    // check if active layer is masked
                    if (isMaskEnabled)
                        isAllowToDraw = y - maskOffsetY >= 0 && y - maskOffsetY < maskHeight && x - maskOffsetX >= 0 && x - maskOffsetX < maskWidth
                            && m_maskPixels[(y - maskOffsetY) * maskWidth + (x - maskOffsetX)].a > 3;

                    if (isAllowToDraw)
                        texture.SetPixel(x, y, m_primaryColor);
                }


                error += derror;
                // Once the accumulated slope passes half a pixel, y steps toward y1 and a whole
                // pixel is taken off the error.
                if (error > .5f)
                {
                    y += (y1 > y0 ? 1 : -1);
                    error -= 1f;
                }
            }
        }

        #endregion

    }

}
