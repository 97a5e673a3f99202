/*
 * On release, fills the area covered by the mask layer into the drawing texture and returns that
 * texture merged over the original layer with normal blending. Without a mask layer the cloned
 * active layer comes back unchanged. In GL drawing mode, a material built from the AlphaMask
 * shader draws one quad over the mask rect. Otherwise FillByColor copies the mask's alpha into the
 * drawing pixels on the CPU. Pressing only sets m_mouseIsPressed, and dragging does nothing.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Doodle
{
    public class EraserFillTool : Tool
    {
        /// <summary>
        /// The CPU fill colour, set by the constructor; the GL path uses m_primaryColor instead.
        /// </summary>
        [NoSerialization]
        Color m_fillColor;
        public EraserFillTool() { }
        public EraserFillTool(int id, Color color) : base(id, 1)
        {
            m_fillColor = color;
        }
        public override bool DoesNeedActiveLayerForDraw()
        {
            return true;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_mouseIsPressed = true;
        }

        public override void OnDraw(Vector2 pixel)
        {

        }

        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            if (m_maskLayer == null)
            {
                return m_clonedAcvtiveLayerTexture;
            }
            if (Drawing.Mode == Drawing.DrawingMode.GL)
            {
                // The material is created on each release and destroyed once the quad has been
                // drawn.
                Material mat = new Material(Shader.Find("CYDAVIK/AlphaMask"));
                mat.SetTexture("_Mask", m_maskLayer.texture);
                mat.SetTexture("_MainTex", m_drawingTexture);
                mat.SetColor("_Color", m_primaryColor);
                // The quad corners have y flipped against the drawing texture height.
                List<Vector2> verts = GetGLVertsFromRect(m_maskLayer.rect, m_drawingTexture.height);
                m_drawingTexture = Drawing.DrawGLQuads(verts, mat, m_primaryColor, m_drawingTexture, m_maskLayer.rect, false);
                Object.Destroy(mat);
            }
            else
            {
                FillByColor(m_maskLayer, m_fillColor, m_drawingTexture);
            }


            // Either path leaves the fill in m_drawingTexture, which is then merged over the
            // original layer's texture with BlendMode.NORMAL.
            return Layer.MergeTwoTextureByShader(m_drawingTexture, m_origLayer.texture, BlendMode.NORMAL, null);
        }
        /// <summary>
        /// Example: a rect with x from 10 to 40 and y from 20 to 60, at height 100, gives (10,40),
        /// (40,40), (40,80), (10,80), the corners in order with y measured from the other edge.
        /// </summary>
        List<Vector2> GetGLVertsFromRect(Rect rect, float height)
        {
            List<Vector2> verts = new List<Vector2>();
            verts.Add(new Vector2(rect.min.x, height - rect.max.y));
            verts.Add(new Vector2(rect.max.x, height - rect.max.y));
            verts.Add(new Vector2(rect.max.x, height - rect.min.y));
            verts.Add(new Vector2(rect.min.x, height - rect.min.y));

            return verts;
        }
        void FillByColor(LayerView maskLayer, Color newColor, Texture2D drawingTexture)
        {
            var textureRect = maskLayer.textureRect;
            // An unset textureRect, equal to the default Rect, means the whole mask texture.
            if (textureRect == default(Rect))
            {
                textureRect = new Rect(0, 0, maskLayer.texture.width, maskLayer.texture.height);
            }
            Color[] maskPixels = maskLayer.texture.GetPixels((int)textureRect.x, (int)textureRect.y, (int)textureRect.width, (int)textureRect.height);
            Rect rect = maskLayer.rect;
            // maskPixels holds only the textureRect part, so its size is the mask's size.
            int wMask = (int)textureRect.width;
            int hMask = (int)textureRect.height;
            Color32[] drawingPixels = drawingTexture.GetPixels32();
            int wDrawing = drawingTexture.width;

            int xMask = (int)rect.xMin;
            int yMask = (int)rect.yMin;
            // The loop covers the mask's textureRect size starting at the rect's corner.
            int xMaskEnd = xMask + wMask;
            int yMaskEnd = yMask + hMask;

            int iMask = 0;
            int iDrawing = 0;
            int offsetY = 0;
            // xOffset and yOffset equal xMask and yMask, so iDrawing reduces to y * wDrawing + x,
            // the canvas pixel under the mask. Example: rect corner (10,20), drawing width 256 and
            // mask pixel (3,2) write drawing index 22*256+13.
            int xOffset = (int)rect.x;
            int yOffset = (int)rect.y;

            for (int y = yMask; y < yMaskEnd; ++y)
            {
                int curYPosWidthInMask = (y - yMask) * wMask;
                offsetY = (y - yMask + yOffset) * wDrawing;
                for (int x = xMask; x < xMaskEnd; ++x)
                {
                    iMask = curYPosWidthInMask + (x- xMask);
                    iDrawing = offsetY + (x-xMask + xOffset);
                    float curMaskAlpha = maskPixels[iMask].a;
                    // Only pixels the mask covers change, and they take the fill colour with the
                    // mask's alpha. The rect must fit inside the drawing texture, since the
                    // indices are not clamped.
                    if (curMaskAlpha > 0)
                    {
                        var color = newColor;
                        color.a = curMaskAlpha;
                        drawingPixels[iDrawing] = color;
                    }
                }
            }
            // One SetPixels32 plus Apply uploads the whole drawing texture.
            drawingTexture.SetPixels32(drawingPixels);
            drawingTexture.Apply();
        }
    }
}
