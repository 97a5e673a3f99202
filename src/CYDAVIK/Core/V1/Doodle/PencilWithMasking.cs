/*
 * A pencil brush that paints each pointer movement as a grainy, semi-transparent segment onto the
 * drawing texture, clipped by the mask layer when one is set. OnDraw links the new pixel to
 * m_lastPixel with PaintMaskedLine, then advances m_lastPixel and uploads with Apply, without ever
 * clearing the texture. Each pixel's target alpha is picked at random per call, so the same stroke
 * varies in density. DrawMaskedLine draws a one-pixel hard line in m_primaryColor with SetPixel
 * and leaves Apply to its caller.
 */
using System;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class PencilWithMasking : CircleBrushTool
    {
        public PencilWithMasking() : base()
        {

        }

        public PencilWithMasking(int id, int size, float hardness, bool forceWhite) : base(id, size, hardness, forceWhite)
        {

        }
        #region PencilWithMasking
        /// <summary>
        /// Relies on m_lastPixel holding the previous stroke point, so the stroke accumulates one
        /// segment per call.
        /// </summary>
        public override void OnDraw(Vector2 pixel)
        {
            Drawing.NumSamples = AntiAlias;

            // This overwrites the m_primaryColor field itself, so the colour stays white after the
            // call.
            if (forceWhite)
            {
                m_primaryColor = Color.white;
            }
            PaintMaskedLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }

        /// <summary>
        /// Only the segment's bounding box grown by rad and clamped to the texture is read, blended
        /// and written back. Example: from (10,10), to (30,20), rad 5 gives a 30 by 20 block
        /// starting at (5,5).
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
            // col is a struct copy, so changing its alpha leaves the caller's colour untouched;
            // the per-pixel choice below sets it again anyway.
            col.a = 0.6f;

            float i0 = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float j0 = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float i1 = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float j1 = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);

            int w = (int)(j1 - j0);
            int h = (int)(i1 - i0);
            // Squared limit, so pixels farther than rad + 1 from the segment are dropped before
            // any square root.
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
                            // Row-major mask lookup with stride maskWidth, shifted by the mask
                            // rectangle's origin; with a mask set, pixels outside its rectangle
                            // are never painted.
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
                        // At full hardness the distance is shrunk a hundredfold before
                        // GaussFalloff, so pixels across the width see almost no distance.
                        if (hardness >= 0.99f)
                            dist = dist / 100.0f;
                        float drawAmount = Mathfx.GaussFalloff(dist, rad) * hardness;


                        // Range(0,10) % 5 exceeds 3.5 only for values in [3.5,5) and [8.5,10),
                        // about 30 percent of draws, so roughly three pixels in ten aim for alpha
                        // 0.8 and the rest for 0.6.
                        if (UnityEngine.Random.Range(0f, 10f) % 5f > 3.5f)
                        {
                            col.a = 0.8f;
                        }
                        else
                        {
                            col.a = 0.6f;
                        }

                        if (drawAmount > 0)
                        {
                            Color color = new Color();

                            Color fromColor = colors[i * w + j];
                            // Over a transparent pixel the blend starts from col with zero alpha,
                            // so the empty pixel's RGB does not darken the stroke.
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
                            // The stronger alpha is kept, so going over the same spot never
                            // lightens it.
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
        /// (1,3) is steep, becomes (0,0) to (3,1) with derror 1/3, and sets (0,0), (0,1), (1,2),
        /// (1,3).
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
            // For steep lines x and y are swapped so each loop step is one row; SetPixel(y, x)
            // restores the order, and the mask test compares x with the vertical offset.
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


            // dx is zero only when both points coincide; derror is then NaN, y never steps and one
            // pixel is set.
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
                // When the slope sum passes half a pixel, y moves one step toward y1 and one pixel
                // is taken off the error.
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
