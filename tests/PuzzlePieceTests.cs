/*
 * Exercises the jigsaw puzzle's pieces, toolbox, outline blur, canvas scaler and background
 * through the host. The activity tests place the controller, let it settle, and then drag previews
 * with a begin-drag, drag and end-drag sequence that shares one event. The pieces are read back
 * from the board's children and the placement sound's AudioSource. The remaining tests call the
 * blur, scaler and background components directly with values set up in code.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1;
using CYDAVIK.Puzzles.V1.Jigsaw;
using CYDAVIK.Puzzles.V1.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class PuzzlePieceTests : HostTest
{
    // What the scene sets in the inspector.
    static void Set(object target, string field, object value)
    {
        // GetField returns null for a name that is not a private instance field, so a wrong name
        // fails here with a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // A drag of the item from where it lies to the point, as the host's pointer sends it.
    static void Drag(Component item, Vector2 to)
    {
        // The same event object is reused, so the end-drag sees the final position set before the
        // drag step.
        PointerEventData data = new PointerEventData(EventSystem.current) { position = item.transform.position };
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.beginDragHandler);
        data.position = to;
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.endDragHandler);
    }

    [Fact]
    public void StartShowsThePiecesInTheToolboxBesideTheBoardAndTheLevelSelector()
    {
        // The controller's type is looked up by name, and Settle lets the scene finish starting
        // before anything is read.
        Host.Place(Host.FindType("PuzzleActivityController"));
        Host.Settle();
        Transform container = ToolBox.Find().GetContainer();
        Assert.Equal(new[] { "Preview1", "Preview2", "Preview3" }, container.Cast<Transform>().Select(t => t.name));
        // includeInactive true is needed, since every piece must be present under the board but
        // inactive until dropped.
        Assert.All(Object.FindObjectOfType<Board>().GetComponentsInChildren<JigsawPiece>(true), piece => Assert.False(piece.gameObject.activeSelf));
        string printed = Host.Describe();
        // Describe prints the hierarchy indented two spaces per level; these fragments fix where
        // the level selector and previews sit.
        Assert.Contains("Board\n    LevelSelector\n    UICanvas\n      LevelSelectorTablet\n", printed);
        Assert.Contains("      Container\n        Preview1\n          DragIcon\n        Preview2\n", printed);
        Assert.Contains("Label \"3\"", printed);
        // The toolbox leaves the UI layer's back button free.
        Click(GameObject.Find("UILayer/BackButton"));
    }

    [Fact]
    public void PiecesDroppedOnTheBoardArePlacedWithTheSoundAndElsewhereGoBackToTheToolbox()
    {
        Host.Place<PuzzleActivityController>();
        Player.Frames(2);
        DragItem[] previews = ToolBox.Find().GetContainer().GetComponentsInChildren<DragItem>();
        Transform board = Object.FindObjectOfType<Board>().transform;
        AudioSource placed = GameObject.Find("[~Sound2D] puzzles_piece_placed").GetComponent<AudioSource>();

        // Each drop point is an offset from the board's centre; the i-th preview's drop activates
        // the i-th child of the board.
        Vector2[] drops = { (Vector2)board.position + new Vector2(-200, 100), (Vector2)board.position + new Vector2(150, -50) };
        for (int i = 0; i < 2; i++)
        {
            Drag(previews[i], drops[i]);
            Transform piece = board.GetChild(i);
            Assert.True(piece.gameObject.activeSelf);
            // A piece lands exactly at the drop point, with no snapping, and its preview is
            // hidden.
            Assert.Equal(drops[i], (Vector2)piece.position);
            Assert.False(previews[i].gameObject.activeSelf);
            Player.Frame();
            Assert.True(placed.isPlaying);
            // The sound starts on the frame after the drop and must end before the next drag, so
            // each drop's playing state is checked on its own.
            Assert.True(Player.RunUntil(() => !placed.isPlaying, 30));
        }

        Vector3 home = previews[2].transform.position;
        // 700 to the left is off the board, so the preview returns to the container with its image
        // and drag icon restored.
        Drag(previews[2], (Vector2)board.position + new Vector2(-700, 0));
        Assert.Same(ToolBox.Find().GetContainer(), previews[2].transform.parent);
        Assert.True(previews[2].image.enabled);
        Assert.Equal(home, previews[2].m_dragIcon.transform.position);
        Assert.False(board.GetChild(2).gameObject.activeSelf);
        Player.Frame();
        Assert.False(placed.isPlaying);

        // A placed piece dragged on the board comes on top, and its drop plays the sound again.
        Transform first = board.GetChild(0);
        Drag(first, drops[1]);
        // Index 2 is the last of the board's three children, and the last child draws on top.
        Assert.Equal(2, first.GetSiblingIndex());
        Assert.Equal(drops[1], (Vector2)first.position);
        Player.Frame();
        Assert.True(placed.isPlaying);
    }

    [Fact]
    public void BlurTurnsTheRedChannelIntoGreyWithAlphaAndSavesAsPng()
    {
        // White with one black pixel in the middle; green, blue and alpha are discarded.
        Texture2D texture = new Texture2D(5, 5);
        Color[] pixels = new Color[25];
        for (int i = 0; i < 25; i++)
        {
            // Index 12 is the centre of the 5 by 5 grid, row 2, column 2.
            pixels[i] = new Color(i == 12 ? 0f : 1f, 0.3f, 0.7f, 0.5f);
        }
        texture.SetPixels(pixels);
        JigsawOutlinesBlur.GaussianBlur(ref texture, 1);

        // Sigma 1 gives boxes 1, 1, 3: the 3x3 around the black pixel averages to 680/3, rounded 227.
        // Its alpha is twice the darkness: 2 * 28/255, as a byte 56.
        Color32[] blurred = texture.GetPixels32();
        Assert.Equal(new Color32(227, 227, 227, 56), blurred[6]);
        Assert.Equal(new Color32(227, 227, 227, 56), blurred[12]);
        // Index 10 is row 2, column 0, two columns from the black pixel and outside the 3 by 3, so
        // it stays white with zero alpha, like corner 24.
        Assert.Equal(new Color32(255, 255, 255, 0), blurred[10]);
        Assert.Equal(new Color32(255, 255, 255, 0), blurred[24]);

        string path = Path.Combine(Path.GetTempPath(), "blurred_outline.png");
        JigsawOutlinesBlur.SaveTexture(texture, path);
        Texture2D read = new Texture2D(2, 2);
        Assert.True(read.LoadImage(File.ReadAllBytes(path)));
        // PNG is lossless, so the file reloaded (LoadImage resizes the 2 by 2 texture) matches the
        // blurred pixels exactly.
        Assert.Equal(texture.GetPixels32(), read.GetPixels32());
    }

    [Fact]
    public void CanvasScaleIsFlooredToHundredthsForEachMatchMode()
    {
        GameObject canvasObject = new GameObject("PuzzleCanvas", typeof(RectTransform), typeof(Canvas));
        PuzzlesCanvasScaler scaler = canvasObject.AddComponent<PuzzlesCanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1000, 700);
        scaler.matchWidthOrHeight = 0.5f;
        var modes = new[] { CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, CanvasScaler.ScreenMatchMode.Shrink, CanvasScaler.ScreenMatchMode.Grow };
        // Width and height ratios 2.048 and 2.194 on the tablet, 1.334 and 1.071 on the phone.
        float[] tablet = { 2.11f, 2.04f, 2.19f }, phone = { 1.19f, 1.07f, 1.33f };
        for (int i = 0; i < modes.Length; i++)
        {
            scaler.screenMatchMode = modes[i];
            // The screen is set before each frame, so the scale is worked out again for every mode
            // and size.
            Player.SetScreen(2048, 1536, 264f);
            Player.Frame();
            Assert.Equal(tablet[i], canvasObject.GetComponent<Canvas>().scaleFactor);
            Player.SetScreen(1334, 750, 326f);
            Player.Frame();
            Assert.Equal(phone[i], canvasObject.GetComponent<Canvas>().scaleFactor);
        }
    }

    [Fact]
    public void BackgroundShowsTheStrokeOrTheNoStrokeObject()
    {
        PuzzleBackgroundController background = Host.Place<PuzzleBackgroundController>();
        GameObject stroke = new GameObject("Stroke"), noStroke = new GameObject("NoStroke");
        // The stroke fields are private, so they are set the way the inspector would set them.
        Set(background, "m_stroke", stroke);
        Set(background, "m_noStroke", noStroke);
        // SetStroke always activates one of the two objects and deactivates the other.
        background.SetStroke(true);
        Assert.True(stroke.activeSelf);
        Assert.False(noStroke.activeSelf);
        background.SetStroke(false);
        Assert.False(stroke.activeSelf);
        Assert.True(noStroke.activeSelf);
    }
}
