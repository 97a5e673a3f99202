using System.IO;
using System.Reflection;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1;
using CYDAVIK.Puzzles.V1.Jigsaw;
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
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static object Call(Piece piece, string method, object argument)
    {
        return typeof(Piece).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(piece, new[] { argument });
    }

    static void Drag<T>(Component target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current) { position = target.transform.position }, handler);
    }

    static RectTransform Rect(string name, Transform parent, Vector2 size, params System.Type[] components)
    {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        foreach (System.Type component in components)
        {
            rect.gameObject.AddComponent(component);
        }
        rect.sizeDelta = size;
        return rect;
    }

    // The puzzle scene: the game controller with its placed sound, and on the UI layer (above its
    // gizmo) a board holding a 100x80 piece, whose preview item lies off the board.
    static JigsawPiece Scene(out DragItem preview)
    {
        Set(Host.Place<GameController>(), "m_piecePlacedClip", AudioClip.Create("placed", 44100, 1, 44100, false));
        UILayer uiLayer = UILayer.Find();
        _ = uiLayer.rotationGizmo;
        RectTransform board = Rect("Board", uiLayer.transform, new Vector2(800, 600), typeof(Image), typeof(Board));
        RectTransform piece = Rect("Piece", board, new Vector2(100, 80), typeof(Image), typeof(Shadow), typeof(DragItem));
        piece.localPosition = new Vector3(100, 50, 0);
        Rect("Other", board, new Vector2(10, 10));
        preview = Rect("Preview", piece, new Vector2(50, 40), typeof(Image), typeof(DragItem)).GetComponent<DragItem>();
        preview.transform.position = new Vector3(-700, 0, 0);
        JigsawPiece jigsawPiece = piece.gameObject.AddComponent<JigsawPiece>();
        Set(jigsawPiece, "m_preview", preview);
        Player.Frame();
        return jigsawPiece;
    }

    [Fact]
    public void BlurTurnsTheRedChannelIntoGreyWithAlphaAndSavesAsPng()
    {
        // White with one black pixel in the middle; green, blue and alpha are discarded.
        Texture2D texture = new Texture2D(5, 5);
        Color[] pixels = new Color[25];
        for (int i = 0; i < 25; i++)
        {
            pixels[i] = new Color(i == 12 ? 0f : 1f, 0.3f, 0.7f, 0.5f);
        }
        texture.SetPixels(pixels);
        JigsawOutlinesBlur.GaussianBlur(ref texture, 1);

        // Sigma 1 gives boxes 1, 1, 3: the 3x3 around the black pixel averages to 680/3, rounded 227.
        // Its alpha is twice the darkness: 2 * 28/255, as a byte 56.
        Color32[] blurred = texture.GetPixels32();
        Assert.Equal(new Color32(227, 227, 227, 56), blurred[6]);
        Assert.Equal(new Color32(227, 227, 227, 56), blurred[12]);
        Assert.Equal(new Color32(255, 255, 255, 0), blurred[10]);
        Assert.Equal(new Color32(255, 255, 255, 0), blurred[24]);

        string path = Path.Combine(Path.GetTempPath(), "blurred_outline.png");
        JigsawOutlinesBlur.SaveTexture(texture, path);
        Texture2D read = new Texture2D(2, 2);
        Assert.True(read.LoadImage(File.ReadAllBytes(path)));
        Assert.Equal(texture.GetPixels32(), read.GetPixels32());
    }

    [Fact]
    public void DragPutsPieceAndUnplacedGizmoOnTopAndABoardDropPlaysThePlacedSound()
    {
        JigsawPiece piece = Scene(out DragItem preview);
        Transform gizmo = UILayer.Find().rotationGizmo.transform;
        AudioSource placed = GameObject.Find("[~Sound2D] puzzles_piece_placed").GetComponent<AudioSource>();
        Assert.Equal(0, piece.transform.GetSiblingIndex());
        Assert.NotEqual(gizmo.parent.childCount - 1, gizmo.GetSiblingIndex());

        Drag(piece, ExecuteEvents.beginDragHandler);
        Assert.Equal(1, piece.transform.GetSiblingIndex());
        Assert.Equal(gizmo.parent.childCount - 1, gizmo.GetSiblingIndex());
        Assert.False(placed.isPlaying);

        Drag(piece, ExecuteEvents.endDragHandler);
        Player.Frame();
        Assert.True(placed.isPlaying);

        // Once placed, a drag brings up the piece but no longer the gizmo.
        Rect("Hint", gizmo.parent, new Vector2(10, 10));
        piece.transform.SetAsFirstSibling();
        Drag(piece, ExecuteEvents.beginDragHandler);
        Assert.Equal(1, piece.transform.GetSiblingIndex());
        Assert.Equal(gizmo.parent.childCount - 2, gizmo.GetSiblingIndex());
    }

    [Fact]
    public void FailedDropFromThePreviewHidesIt()
    {
        JigsawPiece piece = Scene(out DragItem preview);
        Drag(preview, ExecuteEvents.beginDragHandler);
        Drag(preview, ExecuteEvents.endDragHandler);
        Assert.False(piece.gameObject.activeSelf);
        Assert.False(preview.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ShadowFollowsRightAnglesAndOverlapIsOfTwoPieceSizedRects()
    {
        JigsawPiece piece = Scene(out DragItem preview);
        Shadow shadow = piece.GetComponent<Shadow>();
        float[] angles = { 90f, 45f, 180f, 270f, 360f, 0f };
        Vector2[] offsets = { new Vector2(-2, -2), new Vector2(-2, -2), new Vector2(-2, 2), new Vector2(2, 2), new Vector2(2, 2), new Vector2(2, -2) };
        for (int i = 0; i < angles.Length; i++)
        {
            Call(piece, "RotateShadow", angles[i]);
            Assert.Equal(offsets[i], shadow.effectDistance);
        }

        Vector2 at = piece.transform.position;
        Assert.Equal(8000f, piece.GetArea());
        Assert.Equal(4200f, Call(piece, "GetOverlapWithPosition", at + new Vector2(30, -20)));
        Assert.Equal(8000f, Call(piece, "GetOverlapWithPosition", at));
        Assert.Equal(0f, Call(piece, "GetOverlapWithPosition", at + new Vector2(100, 0)));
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
        Set(background, "m_stroke", stroke);
        Set(background, "m_noStroke", noStroke);
        background.SetStroke(true);
        Assert.True(stroke.activeSelf);
        Assert.False(noStroke.activeSelf);
        background.SetStroke(false);
        Assert.False(stroke.activeSelf);
        Assert.True(noStroke.activeSelf);
    }
}
