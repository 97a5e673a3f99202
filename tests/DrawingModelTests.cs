/*
 * Drives the free-draw model through its facade with input commands, then checks both the document
 * state and the output commands that a live recorder component hears. Each test builds its drawing
 * through NewDrawing, which places the view builder, creates the model and then the document. The
 * model has to exist before the document command runs. The recorder is made in the constructor,
 * before any test body runs, so it captures every output command from the start. Tests that only
 * care about later commands clear its list first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Art.V1.FreeDraw;
using CYDAVIK.Art.V1.PaintByMVC;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using Xunit;

// Stands where the drawing views would: records every output command the View plays while it is live.
public class OCRecorder : MonoBehaviour, IMonoListener<OutputCommand>
{
    /// <summary>
    /// Commands are appended in the order they arrive, and the tests compare this list by position.
    /// </summary>
    public readonly List<OutputCommand> received = new List<OutputCommand>();

    public float HandleOC(OutputCommand command)
    {
        received.Add(command);
        return 0f;
    }
}

public class DrawingModelTests : HostTest
{
    static readonly Color Blue = new Color(0f, 0f, 1f, 1f);
    static readonly Color Green = new Color(0f, 1f, 0f, 1f);
    static readonly Color Yellow = new Color(1f, 0.9f, 0f, 1f);

    readonly OCRecorder m_recorder;

    public DrawingModelTests()
    {
        // Created per test instance and before NewDrawing, so the commands sent while the model
        // and document are created are captured, which the first test's ordered check depends on.
        m_recorder = new GameObject("OCRecorder").AddComponent<OCRecorder>();
    }

    // What FreeDrawSceneController.CreateModelAndDocument runs, with the scene's view builder in place.
    static FreeDrawDocument NewDrawing(Texture2D picture = null)
    {
        // The view builder goes in first; the picture test later reads the built layer views back
        // through LayerViewSet.instance.
        Host.Place<DrawingViewBuilder>();
        Facade.instance.Run(new FreeDrawCreateNewModelIC());
        // Without a picture the canvas is 533 by 457; with one it takes the picture's size, so a
        // 64 by 48 texture gives a 64 by 48 document.
        Vector2 size = picture == null ? new Vector2(533, 457) : new Vector2(picture.width, picture.height);
        Facade.instance.Run(new FreeDrawCreateNewDocumentIC(size, picture));
        return (FreeDrawDocument)Facade.instance.model.activeDocument;
    }

    static Texture2D Filled(int width, int height, Color color)
    {
        return Layer.CreateMonoColorTexture(width, height, color);
    }

    [Fact]
    public void NewBlankDrawingHasOneSelectedClearLayerThePencilAndRed()
    {
        FreeDrawDocument doc = NewDrawing();

        FreeDrawModel model = Assert.IsType<FreeDrawModel>(Facade.instance.model);
        Assert.Equal(new[] { 533, 457 }, new[] { doc.width, doc.height });
        Layer layer = Assert.Single(doc.layers.children.Values);
        Assert.Same(layer, doc.GetActiveLayer());
        // Every pixel of the 533 by 457 layer must be clear, so the count must be exactly 243,581.
        Assert.Equal(533 * 457, layer.texture.GetPixels().Count(c => c == Color.clear));
        Assert.Equal(0, model.activeToolContainer.id);
        Assert.IsType<PencilTool>(model.activeTool);
        Assert.Equal(Color.red, model.colors[0]);
        Assert.False(doc.canUndo);
        // Twelve commands in this exact order, with UpdateLayersListOC sent three times, so
        // adding, dropping or reordering any broadcast during model or document creation fails
        // here.
        Type[] order =
        {
            typeof(UpdateLayersListOC), typeof(FreeDrawScaleAndPositionOC), typeof(SelectToolContainerOC), typeof(SelectToolOC),
            typeof(SelectPaletteOC), typeof(StartActivityOC), typeof(SwapHandOC), typeof(UpdateLayersListOC),
            typeof(SelectToolContainerOC), typeof(SelectToolOC), typeof(SelectColorOC), typeof(UpdateLayersListOC)
        };
        Assert.Equal(order, m_recorder.received.Select(c => c.GetType()));
        // Exactly one StartActivityOC is sent, and it carries the same document the facade reports
        // as active.
        Assert.Same(doc, m_recorder.received.OfType<StartActivityOC>().Single().document);
    }

    [Fact]
    public void NewDrawingFromAPicturePutsAClearSelectedLayerOverIt()
    {
        Texture2D picture = Filled(64, 48, Blue);
        FreeDrawDocument doc = NewDrawing(picture);

        Assert.Equal(new[] { 64, 48 }, new[] { doc.width, doc.height });
        // The picture layer comes first and the new clear layer sits second, above it.
        Layer[] layers = doc.layers.children.Values.ToArray();
        Assert.Equal(2, layers.Length);
        Assert.Same(picture, layers[0].texture);
        Assert.Equal(Color.clear, layers[1].texture.GetPixel(5, 5));
        Assert.Same(layers[1], doc.GetActiveLayer());
        // The view set shows the same two textures, in the same order as the document's layers.
        Assert.Equal(new[] { picture, layers[1].texture }, LayerViewSet.instance.GetAllLayers().Select(v => v.texture));
    }

    [Fact]
    public void EndDrawingPutsTheStrokeOnTheActiveLayerAndRecordsIt()
    {
        FreeDrawDocument doc = NewDrawing();
        // Clearing drops the creation commands, so indexes 0 and 1 below belong to the stroke
        // alone.
        m_recorder.received.Clear();
        Texture2D stroke = Filled(533, 457, Green);
        // One full-canvas rect fills both rect arguments of the command.
        Rect full = new Rect(0, 0, 533, 457);

        Facade.instance.Run(new FreeDrawEndDrawingIC(stroke, doc.selectedLayerId, full, full));

        // The stroke texture object itself becomes the layer's texture.
        Assert.Same(stroke, doc.GetActiveLayer().texture);
        Assert.True(doc.canUndo);
        Assert.Same(stroke, Assert.IsType<UpdateLayerTextureOC>(m_recorder.received[0]).texture);
        Assert.IsType<FreeDrawEndDrawingOC>(m_recorder.received[1]);
        Assert.Equal(2, m_recorder.received.Count);
        Assert.Same(stroke, LayerViewSet.instance.GetAllLayers().Single().texture);
    }

    [Fact]
    public void UndoRestoresTheLayerAndRedoPutsTheStrokeBack()
    {
        FreeDrawDocument doc = NewDrawing();
        Layer layer = doc.GetActiveLayer();
        Texture2D clear = layer.texture;
        Rect full = layer.rect;
        m_recorder.received.Clear();
        // Undo with nothing recorded sends no command and leaves the texture as it was.
        Facade.instance.Run(new UndoIC());
        Assert.Empty(m_recorder.received);
        Assert.Same(clear, layer.texture);

        Texture2D stroke = Filled(20, 10, Green);
        Rect part = new Rect(0, 0, 20, 10);
        // A 20 by 10 stroke at the origin changes the layer's rect as well as its texture, so the
        // undo below must restore the full-canvas rect and texture rect too.
        Facade.instance.Run(new FreeDrawEndDrawingIC(stroke, layer.id, part, part));
        Facade.instance.Run(new UndoIC());
        Assert.Same(clear, layer.texture);
        Assert.Equal(full, layer.rect);
        Assert.Equal(full, layer.textureRect);
        // The last texture update sent during undo carries the original clear texture.
        Assert.Same(clear, m_recorder.received.OfType<UpdateLayerTextureOC>().Last().texture);
        Assert.False(doc.canUndo);

        // Redo puts the stroke's texture and 20 by 10 rect back; with its only step redone, the
        // document can undo again but has nothing left to redo.
        Facade.instance.Run(new RedoIC());
        Assert.Same(stroke, layer.texture);
        Assert.Equal(part, layer.rect);
        Assert.True(doc.canUndo);
        Assert.False(doc.canRedo);
    }

    [Fact]
    public void ColorFillingMarksTheSelectedLayerPaintedCorrectly()
    {
        FreeDrawDocument doc = NewDrawing(Filled(8, 8, Blue));
        m_recorder.received.Clear();

        // The first argument is -1, yet the output command names the selected layer's id, which is
        // checked below.
        Facade.instance.Run(new ChangeLayerByColorFillingIC(-1, Yellow));

        // Only the second, selected layer is marked painted correctly; the picture layer stays
        // false.
        Assert.Equal(new[] { false, true }, doc.layers.children.Values.Select(l => l.isPaintedCorrectly));
        ChangeLayerByColorFillingOC filled = Assert.IsType<ChangeLayerByColorFillingOC>(Assert.Single(m_recorder.received));
        Assert.Equal(doc.selectedLayerId, filled.layerId);
        Assert.Equal(Yellow, filled.newColor);
    }

    [Fact]
    public void ScaleAndPositionCommandCarriesItsFlag()
    {
        // Runs with no drawing created first; exactly one output command arrives, carrying the
        // flag passed in.
        Facade.instance.Run(new FreeDrawScaleAndPositionIC(true));

        Assert.True(Assert.IsType<FreeDrawScaleAndPositionOC>(Assert.Single(m_recorder.received)).m_keepAspectRatio);
    }
}
