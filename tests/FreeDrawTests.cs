/*
 * Runs the free-draw activity end to end. Start stores the navigation parameters, places the
 * activity controller and plays ten frames; the UI, model and document are then read back through
 * the facade and the scene. Strokes are simulated as pointer down, drag and up events sent to the
 * object hit at the layer view set's centre, with picture pixels mapped to screen points. The
 * remaining tests click buttons and check the results in layer textures, scene objects, the player
 * log, and the commands collected by a Recorder made for each test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYDAVIK.Art.V1;
using CYDAVIK.Art.V1.EndDialog;
using CYDAVIK.Art.V1.FreeDraw;
using CYDAVIK.Art.V1.InstructionDialog;
using CYDAVIK.ArtActivities.UI;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.DalneTia.Activities.V1;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class FreeDrawTests : HostTest
{
    readonly Recorder m_recorder;

    public FreeDrawTests()
    {
        // Made before any Start call, so the starting and started commands sent during start-up
        // are caught.
        m_recorder = Recorder.Create();
    }

    // The free-draw scene: its controller, started with the navigation parameters given.
    static FreeDrawActivityController Start(Dictionary<string, string> parameters = null)
    {
        // Stored before the controller is placed so that its start sees them; a null argument
        // becomes an empty set.
        SceneLoader.instance.navigateParameters = parameters ?? new Dictionary<string, string>();
        FreeDrawActivityController controller = Host.Place<FreeDrawActivityController>();
        // Ten frames pass before returning, and callers read the document straight away.
        Player.Frames(10);
        return controller;
    }

    static FreeDrawDocument Document()
    {
        return (FreeDrawDocument)Facade.instance.model.activeDocument;
    }

    static bool HasRed(Texture2D texture)
    {
        // A loose colour check: any pixel with r above 200, g and b below 60 and alpha above 200
        // counts as red, so the exact pencil shade does not matter.
        return texture.GetPixels32().Any(c => c.r > 200 && c.g < 60 && c.b < 60 && c.a > 200);
    }

    // The screen point over that pixel of the picture.
    static Vector2 OverPixel(Vector2 pixel)
    {
        // Pixel coordinates are shifted so that the picture's centre is the origin. For a 533 by
        // 457 picture, pixel (266.5, 228.5) lands on the view set's local origin before being
        // turned into world space.
        return LayerViewSet.instance.transform.TransformPoint(pixel - new Vector2(Document().width, Document().height) / 2f);
    }

    // A stroke on the drawing area: pressed over the first pixel, then dragged and released so that
    // the tool's hot spot goes through each pixel of the picture.
    static void Stroke(params Vector2[] pixels)
    {
        // All events go to whatever object is hit at the view set's centre.
        GameObject area = HitAt(LayerViewSet.instance.transform.position);
        PointerEventData data = new PointerEventData(EventSystem.current) { position = OverPixel(pixels[0]) };
        ExecuteEvents.Execute(area, data, ExecuteEvents.pointerDownHandler);
        // Measured right after pointer down: the gap between the pressed point and the tool's hot
        // spot. Adding it to each drag position puts the hot spot, not the pointer, over the
        // wanted pixel.
        Vector2 offset = data.position - (Vector2)ActiveToolView.instance.hotSpot.position;
        foreach (Vector2 pixel in pixels)
        {
            data.position = OverPixel(pixel) + offset;
            ExecuteEvents.Execute(area, data, ExecuteEvents.dragHandler);
        }
        // The release happens at the last drag position.
        ExecuteEvents.Execute(area, data, ExecuteEvents.pointerUpHandler);
    }

    [Fact]
    public void BlankStartBuildsTheUIModelAndToolboxThenSaysStarted()
    {
        Start();
        Assert.NotNull(GameObject.Find("FreeDrawUI(Clone)"));
        Assert.IsType<FreeDrawModel>(Facade.instance.model);
        Assert.Equal(new[] { 533, 457 }, new[] { Document().width, Document().height });
        Assert.Single(Document().layers.children);
        Assert.NotNull(ArtToolBox.Find());
        // The starting and started commands are each sent exactly once.
        Assert.Single(m_recorder.received.OfType<ArtActivityStartingSC>());
        Assert.Single(m_recorder.received.OfType<ArtActivityStartedSC>());
    }

    [Fact]
    public void SavedPictureOpensUnderAClearLayer()
    {
        FreeDrawActivityController controller = Start(new Dictionary<string, string> { { "file", "drawings/userart/pic.png" } });
        // Here the "file" path "drawings/userart/pic.png" becomes an "imgurl" of "/pic.png", and
        // the payload uses that same path as its background image.
        Assert.Equal("/pic.png", SceneLoader.instance.navigateParameters["imgurl"]);
        Assert.Equal("/pic.png", controller.artsPayload.m_engineInfo.m_contentInfo.m_backgroundImagePath);
        Assert.Equal(new[] { 64, 48 }, new[] { Document().width, Document().height });
        Layer[] layers = Document().layers.children.Values.ToArray();
        Assert.Equal(2, layers.Length);
        // Texture rows count up from the bottom, so (0, 47) is the top-left pixel of the 48-high
        // picture; its loaded colour is compared exactly.
        Assert.Equal(new Color32(40, 90, 200, 255), (Color32)layers[0].texture.GetPixel(0, 47));
        Assert.Equal(layers[1], Document().GetActiveLayer());
        // The new layer on top has zero alpha in every pixel.
        Assert.Equal(0, layers[1].texture.GetPixels32().Count(c => c.a != 0));
    }

    [Fact]
    public void DrawingWithThePencilPaintsRedAndTurnsDoneOn()
    {
        Start();
        // Done is switched off first, so the check below shows that the stroke itself turned it
        // back on.
        ArtToolBox.Find().doneButtonEnable = false;
        // A horizontal line along row 228, near the middle of the 533 by 457 picture.
        Stroke(new Vector2(200, 228), new Vector2(330, 228));
        Assert.True(HasRed(Document().GetActiveLayer().texture));
        Assert.True(GameObject.Find("DoneButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void EachToolHasAButtonInItsOwnPlaceThatSelectsIt()
    {
        Start();
        Button[] buttons = ArtToolBox.Find().GetComponentsInChildren<Button>();
        Rect area = ScreenRect(GameObject.Find("FreeDrawUI(Clone)/ScaleAndPosition/LayerViewSet/DrawingArea").transform);
        foreach (Button button in buttons)
        {
            Rect rect = ScreenRect(button);
            // Strict comparisons, so rects that only share an edge do not count as overlapping.
            System.Func<Rect, bool> overlaps = other => rect.xMin < other.xMax && other.xMin < rect.xMax && rect.yMin < other.yMax && other.yMin < rect.yMax;
            Assert.False(overlaps(area));
            // Each button overlaps exactly one button, itself, so no two buttons share screen
            // space.
            Assert.Single(buttons, other => overlaps(ScreenRect(other)));
        }

        DrawingModel model = (DrawingModel)Facade.instance.model;
        List<Tool> selected = new List<Tool>();
        // Clicking the ToolButtons children in hierarchy order must select the active container's
        // tools in that same order.
        foreach (Button button in ArtToolBox.Find().transform.Find("ToolButtons").GetComponentsInChildren<Button>())
        {
            Click(button.gameObject);
            selected.Add(model.activeTool);
        }
        Assert.Equal(model.activeToolContainer.tools, selected);
        Assert.Equal(DrawingMode.ZERO, model.drawingMode);
    }

    [Fact]
    public void BucketFillsTheClosedShapeAndNothingForAReleaseJustOutsideThePicture()
    {
        Start(new Dictionary<string, string> { { "file", "drawings/userart/pic.png" } });
        // A local function, so each call reads the active layer's current texture afresh.
        Texture2D Layer() => Document().GetActiveLayer().texture;
        // With the pencil, a vertical line at x = 20 from the bottom row to the top row splits the
        // 64 by 48 layer into a left part and a right part.
        Stroke(new Vector2(20, 0), new Vector2(20, 24), new Vector2(20, 47));
        Click(ArtToolBox.Find().transform.Find("ToolButtons/Bucket").gameObject);
        // A bucket tap at (5, 5) fills the closed left part red and leaves the right part, such as
        // (50, 30), clear.
        Stroke(new Vector2(5, 5));
        Assert.Equal(Color.red, Layer().GetPixel(5, 40));
        Assert.Equal(Color.clear, Layer().GetPixel(50, 30));

        // These two strokes end 0.6 pixel outside the picture, past its left edge and then past
        // its bottom edge; releasing there fills nothing, so (50, 30) stays clear.
        Stroke(new Vector2(5, 30), new Vector2(-0.6f, 30));
        Stroke(new Vector2(50, 5), new Vector2(50, -0.6f));
        Assert.Equal(Color.clear, Layer().GetPixel(50, 30));
        // One undo clears the fill at (5, 40) while the pencil line at (20, 30) stays red, so the
        // outside releases left no step of their own in front of the fill.
        Click(GameObject.Find("UndoButton"));
        Assert.Equal(Color.clear, Layer().GetPixel(5, 40));
        Assert.Equal(Color.red, Layer().GetPixel(20, 30));
    }

    [Fact]
    public void UndoAndRedoButtonsTakeTheStrokeBackAndForth()
    {
        Start();
        Stroke(new Vector2(200, 228), new Vector2(330, 228));
        Click(GameObject.Find("UndoButton"));
        Assert.False(HasRed(Document().GetActiveLayer().texture));
        Click(GameObject.Find("RedoButton"));
        Assert.True(HasRed(Document().GetActiveLayer().texture));
    }

    [Fact]
    public void DoneShowsTheEndDialogOverTheBlockerAndCancelLowersIt()
    {
        Start();
        Click(GameObject.Find("DoneButton"));
        // Reached through the UI root's transform because GameObject.Find only returns active
        // objects, and this blocker is later expected to be inactive.
        GameObject blocker = GameObject.Find("FreeDrawUI(Clone)").transform.Find("EndDialogBlocker").gameObject;
        Assert.True(blocker.activeSelf);
        ArtActivityEndDilaog dialog = Object.FindObjectOfType<ArtActivityEndDilaog>();
        Assert.Equal(1f, dialog.GetComponent<CanvasGroup>().alpha);
        Assert.True(UILayer.Find().modalCanvas.activeSelf);
        Click(GameObject.Find("CancelButton"));
        // One frame is played so that the cancel can take effect before the checks.
        Player.Frame();
        Assert.False(blocker.activeSelf);
        // Unity's == on objects is true for a destroyed one, which Assert.Null would not report.
        Assert.True(dialog == null);
    }

    [Fact]
    public void FailedBundleOrPayloadEndsInAnErrorAndNoUI()
    {
        // A file whose payload cannot be loaded ends in a logged error and no UI.
        Start(new Dictionary<string, string> { { "file", "a/userart/missing.png" } });
        Assert.Contains("Error: FreeDrawActivityController: activity failed: Payload reasponse failed", Player.log);
        Assert.Null(GameObject.Find("FreeDrawUI(Clone)"));

        Host.Boot();
        string bundle = Path.Combine(Application.streamingAssetsPath, "freedrawui");
        // The UI bundle folder under streaming assets is moved aside so its load fails; the
        // finally block moves it back even if Start throws, so later tests find it again.
        Directory.Move(bundle, bundle + ".away");
        try
        {
            Start();
        }
        finally
        {
            Directory.Move(bundle + ".away", bundle);
        }
        Assert.Contains("Error: FreeDrawActivityController: activity failed: BundleDownloadFailed", Player.log);
        Assert.Null(GameObject.Find("FreeDrawUI(Clone)"));
    }

    [Fact]
    public void InstructionPopupShowsItsTextsAndCallsBack()
    {
        int accepted = 0, cancelled = 0;
        var parameters = new InstructionPopup.Parameters { m_title = "Draw", m_message = "Pick a colour", m_acceptCallback = () => accepted++, m_cancelCallback = () => cancelled++ };
        InstructionPopup popup = InstructionPopup.Create(UILayer.Find(), parameters);
        Assert.Equal("InstructionModalTablet(Clone)", popup.name);
        // Right after Create it is at alpha 0; ShowModal and Show follow before its text is
        // checked.
        Assert.Equal(0f, popup.GetComponent<CanvasGroup>().alpha);
        UILayer.Find().ShowModal(popup);
        popup.Show();
        Assert.Equal("Pick a colour", popup.transform.Find("Message").GetComponent<Text>().text);
        Click(popup.transform.Find("AcceptButton").gameObject);
        Assert.Equal(1, accepted);

        Host.Boot();
        // At 1334 by 750 and 326 dpi, Create picks the phone prefab instead of the tablet one.
        Player.SetScreen(1334, 750, 326);
        popup = InstructionPopup.Create(UILayer.Find(), parameters);
        Assert.Equal("InstructionModalPhone(Clone)", popup.name);
        UILayer.Find().ShowModal(popup);
        Click(popup.transform.Find("CancelButton").gameObject);
        Assert.Equal(1, cancelled);
    }

    [Fact]
    public void BackButtonSendsNativeBackAndTicketMachineScalesToItsRoot()
    {
        new GameObject("Background").AddComponent<BackgroundController>();
        Player.Frame();
        // The back button is looked up under UILayer after a BackgroundController has run one
        // frame, and one click sends exactly one native back command.
        Click(GameObject.Find("UILayer/BackButton"));
        Assert.Single(m_recorder.received.OfType<NativeBackButtonPressedSC>());

        GameObject machine = new GameObject("TicketMachine", typeof(RectTransform));
        ((RectTransform)machine.transform).sizeDelta = new Vector2(300, 720);
        machine.transform.localPosition = new Vector3(0, 0, 10);
        // The scaler is added while the object is inactive, so rootRectTransform is set before the
        // component wakes.
        machine.SetActive(false);
        TicketMachineScaler scaler = machine.AddComponent<TicketMachineScaler>();
        scaler.rootRectTransform = (RectTransform)UILayer.Find().transform;
        machine.SetActive(true);
        Player.Frame();
        // For a 720-high machine the scale is 1536/720, about 2.133, on all three axes, and the z
        // position of 10 grows by the same factor to about 21.33.
        Assert.Equal(new Vector3(1536f / 720f, 1536f / 720f, 1536f / 720f), machine.transform.localScale);
        Assert.Equal(10f * 1536f / 720f, machine.transform.localPosition.z, 3);
    }
}
