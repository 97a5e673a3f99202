/*
 * Draws a grainy crayon stroke into the drawing texture, only on pixels that the mask layer marks
 * as opaque enough. OnDraw passes each pointer segment to CrayonMaskedLine, remembers the pointer
 * in m_lastPixel and uploads with Apply. CrayonMaskedLine skips about half of the covered pixels
 * at random and blends from transparent, so each pixel's alpha comes only from the falloff.
 * DrawMaskedLineTo and DrawMaskedLine draw a one-pixel line in the primary colour. The m_line flag
 * decides whether a point is joined to the previous one.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle 
{
    public class CrayonWithMasking : CircleBrushTool
    {
        public CrayonWithMasking() { }
        public CrayonWithMasking(int id, int size, float hardness, bool forceWhite) : base (id, size, hardness, forceWhite)
        {
        }

        public override void OnDraw( Vector2 pixel )
        {
            Drawing.NumSamples = AntiAlias;
            // forceWhite overwrites the inherited m_primaryColor field, so the colour stays white
            // for later strokes of this tool.
            if (forceWhite)
            {
                m_primaryColor = Color.white;
            }
            CrayonMaskedLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();

        }

        
        /// <summary>
        /// While m_line is false, only the single pointer pixel is set. Once it is true, the point
        /// is joined to m_lastPixel through DrawMaskedLine. Nothing here calls Apply.
        /// </summary>
        public void DrawMaskedLineTo(Vector2 pixel, Texture2D texture)
        {
            if(m_line)
                
                DrawMaskedLine((int)m_lastPixel.x, (int)m_lastPixel.y, (int)pixel.x, (int)pixel.y, texture);
            else
            {
                    texture.SetPixel((int) pixel.x, (int) pixel.y, m_primaryColor);
            }
            m_lastPixel = pixel;
            texture.SetPixels32 ( texture.GetPixels32 () );
            // Setting m_line makes every later call draw a connected line rather than a dot.
            if (!m_line)
            {
                m_line = true;
            }
        }
		
        /// <summary>
        /// Takes the segment's bounding box grown by rad and clamped to the texture, reads it with
        /// one GetPixels, works on each pixel and writes the block back with one SetPixels; the
        /// caller must call Apply.
        /// </summary>
        public Texture2D CrayonMaskedLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex) {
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
            Color transparentColor = col;
            transparentColor.a = 0.0f;
            // The target alpha is forced to 1, while transparentColor keeps the same channels at
            // alpha 0 as the start of the blend.
            col.a = 1.0f;
            float minY = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float minX = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float maxY = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float maxX = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);
            float lenx = maxX - minX;
            float leny = maxY - minY;
            // Pixels up to rad+1 from the segment are accepted; rad 4 gives radsq 25.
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
                    // Maps the canvas position into mask coordinates. Example: a mask rect at
                    // (8,6) with a 32-wide mask texture maps canvas (10,7) to curx 2, cury 1,
                    // which is index 1*32+2 = 34.
                    var curx = x + x0 - left;
                    var cury = y + y0 - top;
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
                    var test_point = point_of_drawing + (new Vector2(.5f, .5f));
                    var pnt = Mathfx.NearestPointStrict(from, to, test_point);
                    var dis_vec = (test_point - pnt);
                    var dd = dis_vec.sqrMagnitude;
                    if (dd > radsq)
                    {
                        continue;
                    }

                    var mag = Mathf.Sqrt(dd);
                    // At full hardness the falloff receives sqrt(dd/10), about 0.32 of the
                    // distance; a distance of 5 becomes about 1.58.
                    if (hardness < 0.99f)
                    {
                        mag = Mathfx.GaussFalloff(mag, rad) * hardness;
                    }
                    else
                    {

                        mag = Mathfx.GaussFalloff(Mathf.Sqrt(dd / 10), rad) * hardness;
                    }
                    // Random.Range(0f,10f) % 5 lies from 0 up to 5. Above 2.5 the pixel is left
                    // untouched, so roughly half of the covered pixels are skipped on each call,
                    // which gives the crayon its grain.
                    if (Random.Range(0f,10f) % 5 > 2.5f)
                    {
                        continue;
                    }
                    if (mag > 0)
                    {
                        Color newCol = new Color();
                        Color origColor = pixels[y * (int) lenx + x];
                        // The blend always starts from the transparent stroke colour, so the
                        // existing colour does not enter it and the result alpha is mag clamped to
                        // 0..1. For example, mag 0.3 gives the stroke colour at alpha 0.3.
                        newCol = Color.Lerp(transparentColor, col, mag);
                        // A more opaque existing pixel is kept, so a fainter crayon pass never
                        // replaces a denser colour.
                        if (origColor.a > newCol.a)
                        {
                            newCol = origColor;
                        }
						
                        pixels[y * (int) lenx + x] = newCol;
                    }
                }
            }
            tex.SetPixels((int) corner.x, (int) corner.y, (int) lenx, (int) leny, pixels, 0);
            return tex;
        }

        /// <summary>
        /// Same masked line as the brush.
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
            // Steep lines swap x and y so the loop walks the longer axis; steep restores the order
            // when plotting with SetPixel(y, x).
            if (Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1))
            {
                SwapInt(ref x0, ref  y0);
                SwapInt(ref x1, ref  y1);
                steep = true;
            }
            // Ordering the endpoints left to right means x only increases.
            if (x0 > x1)
            {
                SwapInt(ref x0, ref x1);
                SwapInt(ref y0, ref y1);
            }
            
            int dx = x1 - x0;
            int dy = y1 - y0;
            // y advances one pixel each time the accumulated slope passes 0.5. Example: (0,0) to
            // (2,4) is steep, so the loop walks 0..4 and plots (0,0), (0,1), (1,2), (1,3), (2,4).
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
                        // Pixels outside the mask texture are rejected, as in the crayon path.
                        draw = x - top >= 0 && x - top < height && y - left >= 0 && y - left < width && m_maskPixels[(x - top) * width + (y - left)].a > 3;
                    }
                    if (draw)
                        texture.SetPixel(y, x, m_primaryColor);
                }
                else
                {
                    if (mask)
                    {
                        // Here mask rows come from y and columns from x. In the steep branch they
                        // come the other way round, because x then holds the original y.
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
