/*
 * Erases within the mask by painting opaque white over the cloned active layer along each pointer
 * segment, then uploading the clone. OnDraw calls EreaseHardLine. It uses the same clamped
 * bounding box, mask lookup and distance test as the masked brushes, but writes a fixed colour
 * instead of blending. EraseSoftEdges instead scales the existing alpha by a factor that depends
 * on distance. Release returns the clone through the inherited OnDrawingEnd.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class EraserWithMasking : EraserTool
    {
        public EraserWithMasking() { }
        public EraserWithMasking(int id, int size, float hardness = 0.5f) : base ( id, size, hardness)
        {
        }

        public override void OnDraw ( Vector2 pixel )
        {
            Drawing.NumSamples = AntiAlias;
            EreaseHardLine(pixel, m_lastPixel, size, m_clonedAcvtiveLayerTexture);
            m_clonedAcvtiveLayerTexture.Apply();
            m_lastPixel = pixel;
        }

        /// <summary>
        /// Reads the segment's bounding box grown by rad and clamped to the texture, sets every
        /// accepted pixel to Color.white and writes the block back; the caller must call Apply.
        /// Example: from (0,0) to (0,0) with rad 3 reads a 3x3 block at the origin, because the box
        /// is clamped to the texture.
        /// </summary>
        public Texture2D EreaseHardLine(Vector2 from, Vector2 to, float rad, Texture2D tex) {
            bool mask = false;
            int left = 0;
            int top = 0;
            int width = 1;
            int height = 1;
            if (m_maskLayer != null)
            {
                mask = true;
                left = (int)m_maskLayer.rect.x;
                top = (int)m_maskLayer.rect.y;
                height = m_maskLayer.texture.height;
                width = m_maskLayer.texture.width;
            }
            float minY = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float minX = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float maxY = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float maxX = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);
            float lenx = maxX - minX;
            float leny = maxY - minY;
            var radsq = (rad + 1) * (rad + 1);
            Color[] pixels = tex.GetPixels((int)minX, (int)minY, (int)lenx, (int)leny, 0);
            var corner = new Vector2(minX, minY);
            var x0 = (int)corner.x;
            var y0 = (int)corner.y;
            for (int y = 0; y < (int)leny; y++)
            {
                for (int x = 0; x < (int)lenx; x++)
                {
                    bool draw = true;
                    var curx = x + x0 - left;
                    var cury = y + y0 - top;
                    var valid = curx >= 0 && curx < width && cury >= 0 && cury < height;
                    // With no mask every pixel passes. With a mask, the pixel must fall inside the
                    // mask texture and its mask alpha must be above 3.
                    draw = !mask || (valid && m_maskPixels[(y + y0 - top) * width + (x + x0 - left)].a > 3);

                    if (!draw)
                        continue;
                    var point_of_drawing = new Vector2(x, y) + corner;
                    var test_point = point_of_drawing + (new Vector2(.5f, .5f));
                    var pnt = Mathfx.NearestPointStrict(from, to, test_point);
                    var dis_vec = (test_point - pnt);
                    var dd = dis_vec.sqrMagnitude;
                    // Pixels within rad+1 of the segment count; rad 3 gives radsq 16.
                    if (dd > radsq)
                    {
                        continue;
                    }

                    var mag = Mathf.Sqrt(dd);
                    // The distance is divided by 100 before the falloff. The result only decides
                    // whether the pixel is replaced, not how strongly.
                    mag = Mathfx.GaussFalloff(mag / 100, rad) * hardness;
                    if (mag > 0)
                    {
                        // The pixel becomes opaque white regardless of its old colour or alpha.
                        pixels[y * (int)lenx + x] = Color.white;
                    }
                }
            }
            tex.SetPixels((int)corner.x, (int)corner.y, (int)lenx, (int)leny, pixels, 0);
            return tex;
        }

        /// <summary>
        /// Multiplies the existing alpha by a factor that depends on distance from the segment, and
        /// leaves the colour channels alone.
        /// </summary>
        Texture2D EraseSoftEdges(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            bool mask = false;
            int left = 0;
            int top = 0;
            int width = 1;
            if (m_maskLayer != null)
            {
                mask = true;
                left = (int)m_maskLayer.rect.x;
                top = (int)m_maskLayer.rect.y;
                width = m_maskLayer.texture.width;
            }
            Color transparentColor = col;
            transparentColor.a = 0.0f;
            col.a = 1.0f;
            float minY = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            float minX = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            float maxY = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad, 0, tex.height);
            float maxX = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad, 0, tex.width);
            float lenx = maxX - minX;
            float leny = maxY - minY;
            int xOffset = (int)minX;
            int yOffset = (int)minY;
            var radsq = (rad + 1) * (rad + 1);
            Color[] pixels = tex.GetPixels((int)minX, (int)minY, (int)lenx, (int)leny, 0);
            var corner = new Vector2(minX, minY);
            float value = 0f;
            for (int y = 0; y < (int)leny; y++)
            {
                for (int x = 0; x < (int)lenx; x++)
                {
                    bool draw = true;
                    if(mask)
                    {
                        draw = false;
                        var mask_pos = new Vector2(x + xOffset - left, y + yOffset - top);
                        // The in-mask test uses the mask rect's width and height, while the index
                        // uses the mask texture's width.
                        bool inner = mask_pos.x >= 0 && mask_pos.y >= 0 && mask_pos.x < m_maskLayer.rect.width && mask_pos.y < m_maskLayer.rect.height;
                        if (inner)
                        {
                            draw = m_maskPixels[(int)mask_pos.y * width + (int)mask_pos.x].a > 3;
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
                    // Example: with rad 10 and hardness 1, a distance of 2 gives value 1 - 8/10 =
                    // 0.2, so alpha drops to 20%; at distance 10 the value is 1 and alpha is
                    // unchanged.
                    value = 1 - (hardness)*Mathf.Abs(rad - mag)/(rad);

                    Color originalcol = pixels[y * (int)lenx + x];
                    // A value of 0 or below leaves the pixel as read.
                    if (value > 0)
                    {
                       originalcol.a = originalcol.a * value;
                    }
                    pixels[y * (int)lenx + x] = originalcol;
                }
            }
            tex.SetPixels((int)corner.x, (int)corner.y, (int)lenx, (int)leny, pixels, 0);
            return tex;
        }
    }
}
