/*
 * Paints a soft round stroke between the previous and current pointer positions onto the drawing
 * texture, only where the mask layer lets it through. OnDraw hands each segment to
 * PaintMaskedLine, stores the pointer in m_lastPixel for the next segment and uploads the texture
 * with Apply. Both drawing methods read the mask through m_maskLayer's rect offset and
 * m_maskPixels, indexed row by row with the mask texture's width. With no mask layer every pixel
 * passes. DrawMaskedLine is a one-pixel variant that plots the primary colour without blending or
 * Apply.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
namespace CYDAVIK.Core.V1.Doodle

{
    public class BrushWithMasking : CircleBrushTool
    {
        public BrushWithMasking() { }
        public BrushWithMasking(int id, int size, float hardness, bool forceWhite) : base(id, size, hardness, forceWhite) { }
        public override void OnDraw(Vector2 pixel)
        {
            Drawing.NumSamples = AntiAlias;
            // forceWhite overwrites the inherited m_primaryColor field itself, not a local copy,
            // so the colour stays white for later strokes of this tool.
            if (forceWhite)
            {
                m_primaryColor = Color.white;
            }
            PaintMaskedLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            // Remembering the point lets the next call continue the stroke from here instead of
            // painting separate dabs.
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }
        /// <summary>
        /// Builds the segment's bounding box grown by rad and clamped to the texture, reads that
        /// block with one GetPixels, blends each covered pixel in memory and writes the block back
        /// with one SetPixels; the caller must call Apply. Example: from (10,10) to (20,10) with
        /// rad 5 on a 100x100 texture gives minX 5, maxX 25, minY 5, maxY 15, so a 20x10 block.
        /// </summary>
        public Texture2D PaintMaskedLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex) {
            bool mask = false;
            int left = 0;
            int top = 0;
            int width = 1;
            int height = 1;
            // Without a mask layer, mask stays false and the placeholder width and height of 1 are
            // never used for indexing.
            if (m_maskLayer != null)
            {
                mask = true;
                left = (int) m_maskLayer.rect.x;
                top = (int) m_maskLayer.rect.y;
                height = m_maskLayer.texture.height;
                width = m_maskLayer.texture.width;
            }
            Color transparentColor = col;
            transparentColor.a = 0.0f;
            // The target colour is fully opaque whatever alpha the primary colour had; coverage
            // comes from mag instead.
            col.a = 1.0f;
            // Clamping keeps GetPixels inside the texture when the stroke runs past an edge; a
            // segment lying wholly outside gives a zero-width or zero-height block, so the loops
            // run no iterations.
            float minY = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float minX = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float maxY = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float maxX = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);
            float lenx = maxX - minX;
            float leny = maxY - minY;
            // Pixels up to one pixel beyond rad are still tested; rad 5 accepts squared distances
            // up to 36.
            var radsq = (rad + 1) * (rad + 1);
            Color[] pixels = tex.GetPixels((int) minX, (int) minY, (int) lenx, (int) leny, 0);
            var corner = new Vector2(minX, minY);
            var x0 = (int) corner.x;
            var y0 = (int) corner.y;
            for (int y = 0; y < (int) leny; y++)
            {
                for (int x = 0; x < (int) lenx; x++)
                {
                    bool draw = true;
                    // Converts the canvas position into the mask's own coordinates. Example: a
                    // mask at (40,30) with a 64-wide texture maps canvas pixel (45,32) to curx 5,
                    // cury 2, which is index 2*64+5 = 133.
                    var curx = x + x0 - left;
                    var cury = y + y0 - top;
                    // valid keeps the lookup inside the mask texture; when masking, a pixel
                    // outside it is skipped.
                    var valid = curx >= 0 && curx < width && cury >= 0 && cury < height;
                    if (mask)
                    {
                        if (!valid)
                        {
                            draw = false;
                        }
                        else
                        {
                            draw = m_maskPixels[(y + y0 - top) * width + (x + x0 - left)].a > 3;
                        }
                    }
                    if (!draw)
                        continue;
                    var point_of_drawing = new Vector2(x, y) + corner;
                    // Distance is measured from the pixel centre to the point
                    // Mathfx.NearestPointStrict returns for the segment.
                    var test_point = point_of_drawing + (new Vector2(.5f, .5f));
                    var pnt = Mathfx.NearestPointStrict(from, to, test_point);
                    var dis_vec = (test_point - pnt);
                    var dd = dis_vec.sqrMagnitude;
                    if (dd > radsq)
                    {
                        continue;
                    }

                    var mag = Mathf.Sqrt(dd);
                    // Below 0.99 hardness the raw distance feeds the falloff. At full hardness the
                    // distance is divided by 100 first, so a distance of 5 is passed as 0.05.
                    if (hardness < 0.99f)
                    {
                        mag = Mathfx.GaussFalloff(mag, rad) * hardness;
                    }
                    else
                    {

                        mag = Mathfx.GaussFalloff(mag / 100, rad) * hardness;
                    }

                    if (mag > 0)
                    {
                        Color newCol = new Color();
                        // The block is row-major with rows of (int)lenx pixels, matching the
                        // GetPixels call.
                        Color originalcolor = pixels[y * (int) lenx + x];
                        // The colour channels of a transparent pixel are ignored. The blend starts
                        // from the stroke colour at zero alpha, so the result is the stroke colour
                        // with alpha equal to mag clamped to 0..1.
                        if (originalcolor.a > 0.00001f)
                        {
                            newCol = Color.Lerp(originalcolor, col, mag);
                        }
                        else
                        {
                            originalcolor = new Color(col.r, col.g, col.b, 0);
                            newCol = Color.Lerp(originalcolor, col, mag);
                        }

                        Color orig = pixels[y * (int) lenx + x];
                        // Whichever colour is more opaque is kept, so a weaker pass never thins a
                        // pixel that is already denser.
                        if (orig.a > newCol.a)
                        {
                            newCol = orig;
                        }

                        pixels[y * (int) lenx + x] = newCol;
                    }
                }
            }
            // Writes the block back at the same corner it was read from.
            tex.SetPixels((int) corner.x, (int) corner.y, (int) lenx, (int) leny, pixels, 0);
            return tex;
        }

        /// <summary>
        /// Plots a one-pixel-wide line in the primary colour with SetPixel and skips pixels the
        /// mask rejects. It does no blending and no Apply.
        /// </summary>
        public void DrawMaskedLine(int x0, int y0, int x1, int y1, Texture2D texture)
        {
            bool mask = false;
            int left = 0;
            int top = 0;
            int width = 1;
            int height = 1;
            if (m_maskLayer != null)
            {
                mask = true;
                left = (int) m_maskLayer.rect.x;
                top = (int) m_maskLayer.rect.y;
                height = m_maskLayer.texture.height;
                width = m_maskLayer.texture.width;
            }
			
            bool steep = false;
            // For lines steeper than 45 degrees the axes are swapped, so x always runs along the
            // longer axis and each step covers one pixel. steep records the swap so plotting can
            // undo it.
            if (Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1))
            {
                SwapInt(ref x0, ref  y0);
                SwapInt(ref x1, ref  y1);
                steep = true;
            }
            // Ordering the endpoints left to right means the loop only ever increases x.
            if (x0 > x1)
            {
                SwapInt(ref x0, ref x1);
                SwapInt(ref y0, ref y1);
            }
            
            int dx = x1 - x0;
            int dy = y1 - y0;
            // y moves one pixel each time the accumulated slope passes one half. Example: (0,0) to
            // (4,2) has derr 0.5 and plots (0,0), (1,0), (2,1), (3,1), (4,2). With equal endpoints
            // dx is 0, derr is NaN, y never steps and one pixel is drawn.
            float derr = Mathf.Abs(dy / (float) dx);
            var err = 0.0f;
            int y = y0;
            for (int x = x0; x <= x1; x++)
            {
                bool draw = true;
                if (steep)
                {
                    if (mask)
                    {
                        // Pixels outside the mask texture are rejected, as in the brush path.
                        draw = x - top >= 0 && x - top < height && y - left >= 0 && y - left < width && m_maskPixels[(x - top) * width + (y - left)].a > 3;
                    }
                    if (draw)
                        texture.SetPixel(y, x, m_primaryColor);
                }
                else
                {
                    if (mask)
                    {
                        draw = y - top >= 0 && y - top < height && x - left >= 0 && x - left < width && m_maskPixels[(y - top) * width + (x - left)].a > 3;
                    }
                    if (draw)
                        texture.SetPixel(x, y, m_primaryColor);
                }

                err += derr;
                if (err > .5f)
                {
                    y += y1 > y0 ? 1 : -1;
                    err -= 1;
                }
            }
        }
    }
}
