using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Painting into textures. Everything is worked out on the texture's pixels, the helpers named
    /// for GL included: GL vertices count rows from the top of the texture, and a GL material gives
    /// the mask (_Mask) whose alpha lets the paint through.
    /// </summary>
    public static class Drawing
    {
        public enum DrawingMode
        {
            GL,
            CPU
        }

        /// <summary>
        /// There is no GL renderer, so tools that have a CPU path take it.
        /// </summary>
        public static DrawingMode Mode
        {
            get { return DrawingMode.CPU; }
        }

        /// <summary>
        /// Samples per pixel side when the quads work out how much of a pixel they cover.
        /// </summary>
        public static int NumSamples { get; set; } = 1;

        public static void FillTextureOneColor(Texture2D texture, Color32 color)
        {
            Color32[] pixels = new Color32[texture.width * texture.height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
            texture.SetPixels32(pixels);
        }

        /// <summary>
        /// A soft round line of radius rad laid over the pixels.
        /// </summary>
        public static Texture2D PaintLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            return Stroke(from, to, rad, hardness, tex, (old, amount, offset) => Layer.MixPixel(new Color(col.r, col.g, col.b, col.a * amount), old));
        }

        /// <summary>
        /// Takes alpha away along a soft round line of radius rad.
        /// </summary>
        public static Texture2D EraseLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            return Stroke(from, to, rad, hardness, tex, (old, amount, offset) => new Color(old.r, old.g, old.b, old.a * (1f - amount)));
        }

        /// <summary>
        /// Like PaintLine, with the brush's round footprint textured by the alpha of opacityMask,
        /// which is stretched over the circle.
        /// </summary>
        public static Texture2D PaintLineTexuredCircle(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex, Texture2D opacityMask)
        {
            return Stroke(from, to, rad, hardness, tex, (old, amount, offset) =>
            {
                float opacity = opacityMask.GetPixelBilinear((offset.x / rad + 1f) / 2f, (offset.y / rad + 1f) / 2f).a;
                return Layer.MixPixel(new Color(col.r, col.g, col.b, col.a * amount * opacity), old);
            });
        }

        /// <summary>
        /// Gives each pixel within rad + 1 of the segment its new colour from the old one, the
        /// falloff weight times hardness, and its offset from the segment.
        /// </summary>
        static Texture2D Stroke(Vector2 from, Vector2 to, float rad, float hardness, Texture2D tex, Func<Color, float, Vector2, Color> paint)
        {
            int x0 = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - rad, 0, tex.width);
            int y0 = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - rad, 0, tex.height);
            int x1 = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + rad + 1, 0, tex.width);
            int y1 = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + rad + 1, 0, tex.height);
            int width = x1 - x0;
            int height = y1 - y0;
            if (width <= 0 || height <= 0)
            {
                return tex;
            }

            float maxDistance = (rad + 1) * (rad + 1);
            Color[] pixels = tex.GetPixels(x0, y0, width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Vector2 centre = new Vector2(x0 + x + 0.5f, y0 + y + 0.5f);
                    Vector2 offset = centre - Mathfx.NearestPointStrict(from, to, centre);
                    if (offset.sqrMagnitude > maxDistance)
                    {
                        continue;
                    }
                    float amount = Mathfx.GaussFalloff(offset.magnitude, rad) * hardness;
                    if (amount > 0)
                    {
                        pixels[y * width + x] = paint(pixels[y * width + x], amount, offset);
                    }
                }
            }
            tex.SetPixels(x0, y0, width, height, pixels);
            return tex;
        }

        /// <summary>
        /// The four corners of the quad that draws the segment a-b width wide, with square ends, in
        /// GL vertices (rows from the top of a texture texHeight high) relative to rect's corner.
        /// </summary>
        public static List<Vector2> GetCoordsForLine(Vector2 a, Vector2 b, float width, int texHeight, Rect rect)
        {
            a -= rect.position;
            b -= rect.position;
            Vector2 direction = (b - a).normalized;
            if (direction == Vector2.zero)
            {
                direction = Vector2.right;
            }
            Vector2 along = direction * (width / 2f);
            Vector2 across = new Vector2(-along.y, along.x);
            List<Vector2> corners = new List<Vector2> { a - along + across, b + along + across, b + along - across, a - along - across };
            for (int i = 0; i < corners.Count; i++)
            {
                corners[i] = new Vector2(corners[i].x, texHeight - corners[i].y);
            }
            return corners;
        }

        /// <summary>
        /// Fills each four GL vertices, a convex quad, with color laid over the target's pixels
        /// (after clearing them when clear is set). The alpha of the material's _Mask, placed at
        /// rect, lets the paint through; without a mask all of it goes through.
        /// </summary>
        public static Texture2D DrawGLQuads(List<Vector2> verts, Material material, Color color, Texture2D target, Rect rect, bool clear)
        {
            if (clear)
            {
                FillTextureOneColor(target, new Color32(0, 0, 0, 0));
            }
            Texture2D mask = material.GetTexture("_Mask") as Texture2D;
            int samples = Mathf.Max(1, NumSamples);
            Color32[] pixels = target.GetPixels32();

            for (int q = 0; q + 3 < verts.Count; q += 4)
            {
                Vector2[] quad = new Vector2[4];
                for (int i = 0; i < 4; i++)
                {
                    quad[i] = new Vector2(verts[q + i].x, target.height - verts[q + i].y);
                }
                int xMin = Mathf.Max(0, Mathf.FloorToInt(Mathf.Min(Mathf.Min(quad[0].x, quad[1].x), Mathf.Min(quad[2].x, quad[3].x))));
                int yMin = Mathf.Max(0, Mathf.FloorToInt(Mathf.Min(Mathf.Min(quad[0].y, quad[1].y), Mathf.Min(quad[2].y, quad[3].y))));
                int xMax = Mathf.Min(target.width - 1, Mathf.FloorToInt(Mathf.Max(Mathf.Max(quad[0].x, quad[1].x), Mathf.Max(quad[2].x, quad[3].x))));
                int yMax = Mathf.Min(target.height - 1, Mathf.FloorToInt(Mathf.Max(Mathf.Max(quad[0].y, quad[1].y), Mathf.Max(quad[2].y, quad[3].y))));

                for (int y = yMin; y <= yMax; y++)
                {
                    for (int x = xMin; x <= xMax; x++)
                    {
                        int inside = 0;
                        for (int sy = 0; sy < samples; sy++)
                        {
                            for (int sx = 0; sx < samples; sx++)
                            {
                                if (Contains(quad, new Vector2(x + (sx + 0.5f) / samples, y + (sy + 0.5f) / samples)))
                                {
                                    inside++;
                                }
                            }
                        }
                        float alpha = color.a * inside / (samples * samples);
                        if (mask != null)
                        {
                            int mx = x - (int)rect.x;
                            int my = y - (int)rect.y;
                            alpha *= mx >= 0 && my >= 0 && mx < mask.width && my < mask.height ? mask.GetPixel(mx, my).a : 0f;
                        }
                        if (alpha > 0)
                        {
                            int i = y * target.width + x;
                            pixels[i] = Layer.MixPixel(new Color(color.r, color.g, color.b, alpha), pixels[i]);
                        }
                    }
                }
            }

            target.SetPixels32(pixels);
            target.Apply();
            return target;
        }

        static bool Contains(Vector2[] quad, Vector2 point)
        {
            bool anyNegative = false;
            bool anyPositive = false;
            for (int i = 0; i < quad.Length; i++)
            {
                Vector2 a = quad[i];
                Vector2 b = quad[(i + 1) % quad.Length];
                float cross = (b.x - a.x) * (point.y - a.y) - (b.y - a.y) * (point.x - a.x);
                anyNegative |= cross < 0;
                anyPositive |= cross > 0;
            }
            return !(anyNegative && anyPositive);
        }

        public static void DrawLineGLWithMask(Vector2 from, Vector2 to, float size, Color color, Texture2D target, Material material, Rect maskRect, bool clear)
        {
            DrawGLQuads(GetCoordsForLine(from, to, size, target.height, new Rect()), material, color, target, maskRect, clear);
        }

        /// <summary>
        /// Dashes dashLength long with emptyLength between them from from to to; the last one stops
        /// at to.
        /// </summary>
        public static void DrawDashLineGLWithMask(Vector2 from, Vector2 to, float size, float dashLength, float emptyLength, Color color, Texture2D target, Material material, Rect maskRect, bool clear)
        {
            float length = Vector2.Distance(from, to);
            Vector2 direction = (to - from).normalized;
            List<Vector2> verts = new List<Vector2>();
            for (float start = 0; start < length; start += dashLength + emptyLength)
            {
                Vector2 end = from + direction * Mathf.Min(start + dashLength, length);
                verts.AddRange(GetCoordsForLine(from + direction * start, end, size, target.height, new Rect()));
            }
            DrawGLQuads(verts, material, color, target, maskRect, clear);
        }

        /// <summary>
        /// The mean colour of the size x size square around pixel; edge pixels stand in for those
        /// past the texture.
        /// </summary>
        public static Color GetAvgColor(Vector2 pixel, float size, Texture2D tex)
        {
            int half = (int)(size / 2);
            Color sum = new Color(0, 0, 0, 0);
            int count = 0;
            for (int y = (int)pixel.y - half; y <= (int)pixel.y + half; y++)
            {
                for (int x = (int)pixel.x - half; x <= (int)pixel.x + half; x++)
                {
                    sum += tex.GetPixel(x, y);
                    count++;
                }
            }
            return sum / count;
        }
    }
}
