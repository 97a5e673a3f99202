/*
 * Drives the drawing tools through pointer events and reads the resulting pixels back. NewDrawing
 * builds a scene and a 64x48 document with Facade commands, Select picks a tool by integer id
 * along with a colour, and Stroke sends pointer down, drags and up. Pixel and Around then read the
 * active layer's texture. Tests pair tool ids with expected pixels in tables and undo after each
 * tool, so every tool starts on a clear layer. Separate tests cover the finger-paint
 * DrawingSurface and the line and Bezier maths.
 */
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Art.V1.FreeDraw;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Doodle.Shapes;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DoodleTests : HostTest
{
    static readonly Color Blue = new Color(0f, 0f, 1f, 1f);
    static readonly Color Green = new Color(0f, 1f, 0f, 1f);

    /// <summary>
    /// Set by NewDrawing; they stay null in tests that do not call it.
    /// </summary>
    ActiveToolView m_cursor;
    DrawingController m_area;
    FreeDrawDocument m_doc;

    // The drawing scene: the tool cursor, the view builder (document pixel = screen point) and the
    // drawing area, then a 64x48 drawing over a picture whose left half (x < 32) is opaque blue.
    void NewDrawing()
    {
        // The cursor comes from a prefab because the cursor test reads the tool children and the
        // hot spot this object carries.
        m_cursor = ((GameObject)Object.Instantiate(Resources.Load("Doodle/ActiveToolView"))).GetComponent<ActiveToolView>();
        // (32, 24) is half of 64x48, the drawing's centre.
        Host.Place<DrawingViewBuilder>().transform.position = new Vector3(32, 24, 0);
        m_area = Host.Place<DrawingController>();
        Texture2D picture = new Texture2D(64, 48);
        Color32[] pixels = picture.GetPixels32();
        for (int i = 0; i < pixels.Length; i++)
        {
            // GetPixels32 runs row by row, so i % 64 is the column, and columns 0 to 31 are blue
            // on every row.
            pixels[i] = i % 64 < 32 ? Blue : Color.clear;
        }
        picture.SetPixels32(pixels);
        Facade.instance.Run(new FreeDrawCreateNewModelIC());
        Facade.instance.Run(new FreeDrawCreateNewDocumentIC(new Vector2(64, 48), picture));
        m_doc = (FreeDrawDocument)Facade.instance.model.activeDocument;
    }

    void Select(int tool, Color? color = null)
    {
        Facade.instance.Run(new SelectToolIC(tool));
        // Colour slot 0 is set every time. It is red when no colour is given, which is the colour
        // most asserts look for.
        Facade.instance.Run(new SelectColorIC(0, color ?? Color.red));
    }

    // Pointer down at the first point, drags through the others, up at the last.
    static void Stroke(GameObject target, params Vector2[] points)
    {
        // One event object carries the whole stroke; only its position changes between events.
        PointerEventData data = new PointerEventData(EventSystem.current) { position = points[0] };
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
        // A single point makes a tap: down and up at one place with no drag.
        foreach (Vector2 point in points.Skip(1))
        {
            data.position = point;
            ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
        }
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
    }

    void Stroke(params Vector2[] points)
    {
        Stroke(m_area.gameObject, points);
    }

    Color Pixel(int x, int y)
    {
        return m_doc.GetActiveLayer().texture.GetPixel(x, y);
    }

    // The active layer's pixels from x0 to x1 on rows 21 to 27, around a stroke along row 24.
    Color[] Around(int x0, int x1)
    {
        // Rows 21 to 27 are seven rows, three on each side of 24. The width x1 - x0 + 1 includes
        // both ends, so Around(14, 28) is 15 x 7 = 105 pixels.
        return m_doc.GetActiveLayer().texture.GetPixels(x0, 21, x1 - x0 + 1, 7);
    }

    [Fact]
    public void FingerPaintingJoinsTheStrokeAndKeepsTheMaskOutline()
    {
        GameObject go = new GameObject("Surface", typeof(RectTransform));
        go.AddComponent<Image>();
        DrawingSurface surface = go.AddComponent<DrawingSurface>();
        // The fractional width 40.7 gives a 40-pixel texture, as the next assert shows.
        surface.Initialize(40.7f, 30f);
        Texture2D texture = go.GetComponent<Image>().sprite.texture;
        Assert.Equal(new[] { 40, 30 }, new[] { texture.width, texture.height });
        Assert.All(texture.GetPixels(), c => Assert.Equal(Color.white, c));

        // The rect is 40.7 x 30 around the origin, so screen (-14.85, -9.5) is pixel (5.5, 5.5).
        Stroke(go, new Vector2(-14.85f, -9.5f), new Vector2(5.15f, -9.5f));
        // The stroke from x 5.5 to x 25.5 paints every pixel from 5 to 25 on row 5, so the down
        // and the drag are joined into one line.
        Assert.All(Enumerable.Range(5, 21), x => Assert.Equal(Green, texture.GetPixel(x, 5)));
        // The line is one pixel thick: the row above stays white.
        Assert.Equal(Color.white, texture.GetPixel(15, 6));

        // A mask with an outline column at x = 10: the outline stays, the rest turns white.
        Texture2D mask = new Texture2D(20, 20);
        Color32[] pixels = mask.GetPixels32();
        for (int y = 0; y < 20; y++)
        {
            // Index y * 20 + 10 is column 10 of row y.
            pixels[y * 20 + 10] = Color.black;
        }
        mask.SetPixels32(pixels);
        // The surface paints into the mask texture it is given, so the asserts read that texture
        // directly.
        surface.Initialize(20, 20, mask);
        Assert.Equal(Color.white, mask.GetPixel(3, 3));
        // In the 20x20 rect centred on the origin, screen x -8 is pixel 2, x 8 is pixel 18 and y
        // -5 is row 5. The stroke covers 2 to 18 but leaves the black column at 10.
        Stroke(go, new Vector2(-8, -5), new Vector2(8, -5));
        Assert.All(Enumerable.Range(2, 17), x => Assert.Equal(x == 10 ? Color.black : Green, mask.GetPixel(x, 5)));
        Assert.Equal(Color.black, mask.GetPixel(10, 15));

        // Shown at twice its size, the mask's pixels are twice as far apart on screen.
        Texture2D small = new Texture2D(20, 20);
        // Screen (-15, 11) is rect point (5, 31) in the 40x40 rect. Halved to the 20x20 texture
        // this is (2.5, 15.5), so pixel (2, 15) is painted and (5, 15) is not.
        surface.Initialize(40, 40, small);
        Stroke(go, new Vector2(-15, 11));
        Assert.Equal(Green, small.GetPixel(2, 15));
        Assert.Equal(Color.white, small.GetPixel(5, 15));
    }

    [Fact]
    public void FreehandToolsPaintTheirStrokeAndTheMaskingOnesOnlyInsideTheMask()
    {
        NewDrawing();
        // Layer 0 serves as the mask, so masking tools may paint only over the blue half (x < 32).
        m_area.maskLayer = LayerViewSet.instance.GetAllLayers()[0];
        Texture2D before = m_doc.GetActiveLayer().texture;
        // This stroke comes before any Select and must leave both the layer texture and the undo
        // history unchanged.
        Stroke(new Vector2(-20, 10), new Vector2(30, 10));
        Assert.Same(before, m_doc.GetActiveLayer().texture);
        Assert.False(m_doc.canUndo);

        // Tool id, whether the mask stops it at x = 32, and whether its grain leaves gaps near the line.
        int[][] tools = { new[] { 0, 0, -1 }, new[] { 1, 1, -1 }, new[] { 2, 0, 0 }, new[] { 3, 0, 1 }, new[] { 4, 1, 0 }, new[] { 5, 1, 1 }, new[] { 6, 1, 0 } };
        foreach (int[] tool in tools)
        {
            Select(tool[0]);
            // A fixed seed makes the grained tools scatter the same way on every run, which keeps
            // the gap check stable.
            Random.InitState(7);
            Stroke(new Vector2(10, 24), new Vector2(20, 24), new Vector2(50, 24));

            Color[] near = Around(14, 28);
            Assert.Contains(near, c => c.a > 0.5f);
            Assert.All(near.Where(c => c.a > 0.5f), c => Assert.True(c.r > 0.9f && c.g < 0.1f, "tool " + tool[0]));
            // Columns 36 to 44 lie in the transparent right half, so they get paint only from
            // tools the mask does not stop.
            Assert.Equal(tool[1] == 0, Around(36, 44).Any(c => c.a > 0.5f));
            // Row 4 is far from the stroke on row 24 and must stay clear for every tool.
            Assert.Equal(Color.clear, Pixel(20, 4));
            if (tool[2] >= 0)
            {
                Assert.Equal(tool[2] == 1, near.Any(c => c.a < 0.05f));
            }
            // Undo runs after each tool so the next tool starts on a clear layer; the following
            // assert checks this across the full width.
            Facade.instance.Run(new UndoIC());
            Assert.All(Around(0, 63), c => Assert.Equal(Color.clear, c));

            // A masking tool's one-pixel line off the picture's top-right corner paints only what
            // lies inside the mask.
            if (tool[1] == 1)
            {
                Texture2D line = new Texture2D(80, 48);
                ((dynamic)((DrawingModel)Facade.instance.model).activeTool).DrawMaskedLine(28, 47, 70, 47, line);
                // Range(28, 43) covers x 28 to 70; only 28 to 31 lie over the blue half and turn
                // red.
                Assert.All(Enumerable.Range(28, 43), x => Assert.Equal(x < 32 ? Color.red : Color.clear, line.GetPixel(x, 47)));
            }
        }
    }

    [Fact]
    public void ErasersTakeThePaintAwayAndTheMaskedOnesOnlyInsideTheMask()
    {
        NewDrawing();
        m_area.maskLayer = LayerViewSet.instance.GetAllLayers()[0];
        Select(10);
        // Tool 10, the bucket, tapped on the empty layer fills it red everywhere, as (60, 40)
        // shows.
        Stroke(new Vector2(5, 5));
        Assert.Equal(Color.red, Pixel(60, 40));

        Select(7);
        Stroke(new Vector2(10, 24), new Vector2(50, 24));
        // Tool 7, whose cursor is the Eraser prefab, only weakens the paint: alpha drops below 0.7
        // on the line, while row 4 keeps full red.
        Assert.True(Pixel(40, 24).a < 0.7f);
        Assert.Equal(Color.red, Pixel(40, 4));
        Facade.instance.Run(new UndoIC());

        Select(8);
        Stroke(new Vector2(10, 24), new Vector2(50, 24));
        // Tool 8 erases only inside the mask, turning pixels white rather than clear: x 20 over
        // blue becomes white, and x 40 outside the mask keeps red.
        Assert.Equal(Color.white, Pixel(20, 24));
        Assert.Equal(Color.red, Pixel(40, 24));
        Facade.instance.Run(new UndoIC());

        Select(9);
        Stroke(new Vector2(50, 40));
        // A single tap of tool 9 at (50, 40) whitens the whole mask area, columns 0 to 31 on any
        // row, and nothing to its right: (31, 0) is white and (32, 0) stays red.
        Assert.Equal(Color.white, Pixel(5, 40));
        Assert.Equal(Color.white, Pixel(31, 0));
        Assert.Equal(Color.red, Pixel(32, 0));
    }

    [Fact]
    public void BucketFillStopsAtLines()
    {
        NewDrawing();
        Select(0, Blue);
        // A blue vertical line at x 20 splits the layer, and the fill from (5, 5) stays to its
        // left.
        Stroke(new Vector2(20, 0), new Vector2(20, 47));
        Select(10);
        Stroke(new Vector2(5, 5));

        Assert.Equal(Color.red, Pixel(5, 40));
        // The fill reaches right up to the line on row 0, while the line keeps its blue and the
        // right side stays clear.
        Assert.Equal(Color.red, Pixel(19, 0));
        Assert.Equal(Blue, Pixel(20, 30));
        Assert.Equal(Color.clear, Pixel(21, 5));
        Assert.Equal(Color.clear, Pixel(63, 47));
    }

    [Fact]
    public void DropperSelectsTheColourSeenUnderThePointer()
    {
        NewDrawing();
        Select(0);
        Stroke(new Vector2(10, 30));
        DrawingModel model = (DrawingModel)Facade.instance.model;
        Texture2D layer = m_doc.GetActiveLayer().texture;

        Select(11);
        // The colour is taken where the pointer is released. At (10, 10) only the blue picture
        // shows, so blue is picked, not the clear layer pixel at (50, 5).
        Stroke(new Vector2(50, 5), new Vector2(10, 10));
        Assert.Equal(Blue, model.colors[0]);
        Stroke(new Vector2(10, 30));
        // Over the red dot at (10, 30), the layer's colour wins over the blue picture beneath it.
        Assert.Equal(Color.red, model.colors[0]);
        Stroke(new Vector2(50, 5));
        // Where neither the layer nor the picture has colour, the picked colour is clear.
        Assert.Equal(Color.clear, model.colors[0]);
        // Picking a colour does not replace the layer texture.
        Assert.Same(layer, m_doc.GetActiveLayer().texture);
    }

    [Fact]
    public void ShapeToolsDrawTheirOutlineFromThePressToThePointer()
    {
        NewDrawing();
        // Tool id, a pixel on the shape and one off it, for a drag from (12, 10) to (52, 40).
        int[][] shapes =
        {
            new[] { 12, 32, 25, 12, 40 }, new[] { 13, 16, 13, 24, 19 }, new[] { 14, 20, 16, 16, 13 }, new[] { 15, 32, 10, 32, 25 },
            new[] { 16, 32, 39, 32, 25 }, new[] { 17, 42, 32, 32, 25 }, new[] { 18, 32, 39, 32, 25 }, new[] { 19, 51, 25, 32, 25 }
        };
        foreach (int[] shape in shapes)
        {
            Select(shape[0]);
            Stroke(new Vector2(12, 10), new Vector2(30, 30), new Vector2(52, 40));

            Assert.True(Pixel(shape[1], shape[2]).a > 0.5f && Pixel(shape[1], shape[2]).r > 0.9f, "tool " + shape[0]);
            Assert.True(Pixel(shape[3], shape[4]).a < 0.1f, "tool " + shape[0]);
            // (62, 2) lies outside the drag's box from x 12 to 52, so no shape may reach it.
            Assert.True(Pixel(62, 2).a < 0.1f);
            Facade.instance.Run(new UndoIC());
        }
    }

    [Fact]
    public void CursorFollowsThePointerWithTheToolColourAndHandGiven()
    {
        NewDrawing();
        Facade.instance.Run(new SelectToolIC(7));
        Facade.instance.Run(new SelectColorIC(0, Green));
        Facade.instance.Run(new SwapHandIC(true));

        UnityEngine.StandIn.Player.Frame();
        // Single requires exactly one active child, the object for the chosen tool, and throws
        // otherwise.
        Transform tool = m_cursor.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf);
        Assert.Equal("Eraser(Clone)", tool.name);
        // SwapHandIC(true) mirrors the tool, giving an x scale of -1.
        Assert.Equal(-1f, tool.localScale.x);
        Assert.Equal(Green, tool.GetComponentInChildren<Image>().material.GetColor("_Color"));

        // The hot spot, not the pivot, lands under the finger; the tool hides when the finger is up.
        PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(100, 200) };
        ExecuteEvents.Execute(m_area.gameObject, data, ExecuteEvents.pointerDownHandler);
        Assert.Equal(new Vector3(100, 200, 0), m_cursor.hotSpot.position);
        data.position = new Vector2(150, 120);
        ExecuteEvents.Execute(m_area.gameObject, data, ExecuteEvents.dragHandler);
        Assert.Equal(new Vector3(150, 120, 0), m_cursor.hotSpot.position);
        // The cursor's own position differs from the hot spot, so the cursor is moved by the hot
        // spot's offset rather than placed at the pointer.
        Assert.NotEqual(m_cursor.transform.position, m_cursor.hotSpot.position);
        ExecuteEvents.Execute(m_area.gameObject, data, ExecuteEvents.pointerUpHandler);
        Assert.False(tool.gameObject.activeSelf);
    }

    [Fact]
    public void CurvesEvaluateTheirPoints()
    {
        // At t 0.25 the line (0, 0) to (4, 8) gives (1, 2). Scaling by (2, 1) and then shifting by
        // (1, 1) gives (1, 1) to (9, 9), whose midpoint is (5, 5).
        Line line = new Line(new Vector2(0, 0), new Vector2(4, 8));
        Assert.Equal(new Vector2(1, 2), line.Evaluate(0.25f));
        line.Scale(new Vector2(2, 1));
        line.Shift(new Vector2(1, 1));
        Assert.Equal(new Vector2(5, 5), line.Evaluate(0.5f));

        BezierData cubic = new BezierData(new Vector2(0, 0), new Vector2(0, 4), new Vector2(4, 4), new Vector2(4, 0));
        // The cubic at t 0.5 is (P0 + 3P1 + 3P2 + P3) / 8 = (16, 24) / 8 = (2, 3).
        Assert.Equal(new Vector2(2, 3), cubic.Evaluate(0.5f));
        // The quadratic at t 0.5 is (P0 + 2P1 + P2) / 4 = (8, 8) / 4 = (2, 2).
        Assert.Equal(new Vector2(2, 2), new BezierData(new Vector2(0, 0), new Vector2(2, 4), new Vector2(4, 0)).Evaluate(0.5f));
        // A default BezierData with no points evaluates to zero.
        Assert.Equal(Vector2.zero, new BezierData().Evaluate(0.5f));

        BezierPath path = new BezierPath(new List<BezierData> { cubic });
        // Ten steps give 11 points at t 0, 0.1 and so on up to 1, so point 5 is t 0.5.
        List<Vector2> points = path.EvaluateAll(10);
        Assert.Equal(11, points.Count);
        // == on Vector2 compares within a small tolerance, unlike the exact check of Assert.Equal.
        Assert.True(points[5] == new Vector2(2, 3));
        Assert.Equal(new Vector2(4, 0), points[10]);
        path.Scale(new Vector2(2, 1));
        path.Shift(new Vector2(1, 0));
        // After scaling by (2, 1) and shifting by (1, 0), the ends (0, 0) and (4, 0) become (1, 0)
        // and (9, 0), and the midpoint (2, 3) becomes (5, 3); two steps give these three points.
        Assert.Equal(new[] { new Vector2(1, 0), new Vector2(5, 3), new Vector2(9, 0) }, path.EvaluateAll(2));
    }
}
