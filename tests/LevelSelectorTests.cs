/*
 * Checks two level selectors and the UI around them by driving the host's player frame by frame.
 * Each test builds its objects and taps through HostTest.Click, so the EventSystem's own hit test
 * must land on the target. It then asserts on toggles, texts, panel positions and sent messages.
 * The Art selector is driven by its own methods and by ticket-machine messages on the Transmitter,
 * while the Puzzle selector comes from placing its activity controller. Panel motion is read from
 * moveState or anchoredPosition after a counted or polled number of frames, so those frame counts
 * are part of what the tests pin down.
 */
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.TicketMachine;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.Puzzles.V1;
using CYDAVIK.Puzzles.V1.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Art = CYDAVIK.Art.V1.UI;

public class LevelSelectorTests : HostTest
{
    /// <summary>
    /// Reads the TMP text of the child found at a slash path under root.
    /// </summary>
    static string Text(Component root, string path)
    {
        return root.transform.Find(path).GetComponent<TMP_Text>().text;
    }

    /// <summary>
    /// Maps each button to its toggle's isOn in the buttons' order, so a whole selection compares
    /// against one array such as { false, true, false }.
    /// </summary>
    static bool[] On<T>(IEnumerable<T> buttons, System.Func<T, Toggle> toggle)
    {
        return buttons.Select(b => toggle(b).isOn).ToArray();
    }

    // The puzzle from its start: the selector, its panel and the panel's buttons.
    static PuzzleLevelSelector PuzzleScene(out LevelSelectorView view, out CYDAVIK.Puzzles.V1.UI.LevelSelectButton[] buttons)
    {
        // Two frames run before any lookup, so what the controller sets up over its first frames
        // is in place for the finds below.
        Host.Place<PuzzleActivityController>();
        Player.Frames(2);
        view = Object.FindObjectOfType<LevelSelectorView>();
        // Sorting by level makes index 0 level 1 whatever the hierarchy order, and the tests index
        // the buttons that way.
        buttons = view.GetComponentsInChildren<CYDAVIK.Puzzles.V1.UI.LevelSelectButton>().OrderBy(b => b.level).ToArray();
        return Object.FindObjectOfType<PuzzleLevelSelector>();
    }

    static void Settle(LevelSelectorView view)
    {
        // Polls for up to 30 frames for either resting state, so a slide in either direction can
        // be waited out without knowing its length; the assert fails if the panel is still moving
        // after that.
        Assert.True(Player.RunUntil(() => view.moveState == LevelSelectorView.MoveState.OUT || view.moveState == LevelSelectorView.MoveState.MOVED_IN, 30));
    }

    [Fact]
    public void ArtLevelChoiceBuildsNumberedButtonsSelectsSlidesOutAndHidesForTheTicketMachine()
    {
        Art.LevelSelector selector = Art.LevelSelector.Create();
        int confirmed = 0;
        // Holds the last confirmed level; 0 means none yet, since the buttons are numbered from 1.
        selector.ConfirmLevel += level => confirmed = level;
        selector.Initialize(4);
        Assert.Same(selector, Art.LevelSelector.Find());

        Art.LevelSelectorView view = ((ActivityUILayer)UILayer.Find()).levelSelectorHolder.GetComponentInChildren<Art.LevelSelectorView>();
        Transform levels = view.transform.Find("Levels");
        // Each child reads as its TMP text, or as its name where it has none; the list pins both
        // the order and the four numbered entries between the two end entries.
        Assert.Equal(new[] { "FirstLevelText", "1", "2", "3", "4", "LastLevelText" },
            levels.Cast<Transform>().Select(t => t.GetComponentInChildren<TMP_Text>()?.text ?? t.name));
        Art.LevelSelectButton[] buttons = view.GetComponentsInChildren<Art.LevelSelectButton>();
        Assert.Equal(new[] { true, false, false, false }, On(buttons, b => b.toggle));
        // The selected level's label is white.
        Assert.Equal(Color.white, buttons[0].GetComponentInChildren<TMP_Text>().color);

        RectTransform panel = (RectTransform)view.transform;
        // RequestShow starts a slide in: one frame later x lies between the out position and zero,
        // and 15 more frames bring it to zero.
        selector.RequestShow();
        Player.Frame();
        Assert.InRange(panel.anchoredPosition.x, 1f, 999f);
        Player.Frames(15);
        Assert.Equal(Vector2.zero, panel.anchoredPosition);

        // A tap on the third button confirms level 3 at once, moves the toggle and slides the
        // panel back out to x 1000 over the same number of frames.
        Click(buttons[2].gameObject);
        Assert.Equal(3, confirmed);
        Assert.Equal(new[] { false, false, true, false }, On(buttons, b => b.toggle));
        Player.Frame();
        Assert.InRange(panel.anchoredPosition.x, 1f, 999f);
        Player.Frames(15);
        Assert.Equal(new Vector2(1000, 0), panel.anchoredPosition);

        // SetLevel takes a level number, not an index: 2 turns on buttons[1], and it raises
        // ConfirmLevel just as a tap does.
        selector.SetLevel(2);
        Assert.Equal(2, confirmed);
        Assert.Equal(new[] { false, true, false, false }, On(buttons, b => b.toggle));

        // With the panel shown, a ticket-machine Hide leaves it at zero, while a Show slides it
        // out to x 1000 within 16 frames.
        selector.RequestShow();
        Player.Frames(16);
        Transmitter.instance.Send(new TicketMachineShowModeChanged(TicketMachineShowModeChanged.ShowModeEnum.Hide));
        Player.Frames(16);
        Assert.Equal(Vector2.zero, panel.anchoredPosition);
        Transmitter.instance.Send(new TicketMachineShowModeChanged(TicketMachineShowModeChanged.ShowModeEnum.Show));
        Player.Frames(16);
        Assert.Equal(new Vector2(1000, 0), panel.anchoredPosition);
    }

    [Fact]
    public void HandednessButtonFlipsHandSpriteAndTextAndSendsTheSwap()
    {
        Art.LevelSelector.Create().Initialize(2);
        Art.HandednessButton hand = Object.FindObjectOfType<Art.HandednessButton>();
        Image image = hand.transform.Find("Hand").GetComponent<Image>();
        TMP_Text text = hand.transform.Find("HandText").GetComponent<TMP_Text>();
        // The recorder collects the SwapHandSC and views the SwapHandOC, one of each per tap, so
        // each swap is checked on both channels.
        Recorder recorder = Recorder.Create();
        OCRecorder views = new GameObject("Views").AddComponent<OCRecorder>();

        // The first tap switches to left: the text reads Left Handed, aligns bottom left and
        // becomes the first sibling, and both messages carry isLeftHand true.
        Click(hand.gameObject);
        Sprite right = image.sprite;
        Assert.NotNull(right);
        Assert.Equal("Left Handed", text.text);
        Assert.Equal(TextAlignmentOptions.BottomLeft, text.alignment);
        Assert.Equal(0, text.transform.GetSiblingIndex());
        Assert.True(recorder.received.OfType<SwapHandSC>().Single().isLeftHand);
        Assert.True(views.received.OfType<SwapHandOC>().Single().isLeftHand);

        // The second tap goes back to right, with another sprite, the text as second sibling and
        // isLeftHand false on the latest messages.
        Click(hand.gameObject);
        Assert.NotSame(right, image.sprite);
        Assert.Equal("Right Handed", text.text);
        Assert.Equal(1, text.transform.GetSiblingIndex());
        Assert.False(recorder.received.OfType<SwapHandSC>().Last().isLeftHand);
        Assert.False(views.received.OfType<SwapHandOC>().Last().isLeftHand);
    }

    [Fact]
    public void PuzzleLevelChoiceAsksForConfirmationThenAcceptsOrCancels()
    {
        PuzzleLevelSelector selector = PuzzleScene(out LevelSelectorView view, out var buttons);
        int accepted = 0;
        selector.OnLevelAccept += level => accepted = level;
        Assert.Equal(new[] { "1", "2", "3" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // At start no level is on and the panel rests out.
        Assert.Equal(new[] { false, false, false }, On(buttons, b => b.toggle));
        Assert.Equal(LevelSelectorView.MoveState.OUT, view.moveState);

        // The tool box header button opens the panel; Settle waits for the slide to end before a
        // level is tapped.
        Click(ToolBox.Find().headerButton.gameObject);
        Settle(view);
        Assert.Equal(LevelSelectorView.MoveState.MOVED_IN, view.moveState);
        // A tap on a level does not accept it: it opens a modal under the UI layer's modal canvas,
        // turns that canvas on and titles the modal with the tapped level.
        Click(buttons[1].gameObject);
        GameObject modal = LevelSelectModal.modalGo;
        Assert.Same(UILayer.Find().modalCanvas.transform, modal.transform.parent);
        Assert.True(UILayer.Find().modalCanvas.activeSelf);
        Assert.Equal("Level 2", Text(modal.transform, "Title"));
        Assert.Equal("Is this the level you want to play?", Text(modal.transform, "Message"));
        Assert.Equal("LevelSelectModal_blank", modal.transform.Find("Preview").GetComponent<Image>().sprite.name);
        Assert.True(modal.GetComponent<LevelSelectModal>().IsVisible());

        // Accept raises OnLevelAccept with 2, sets currentLevel and the toggle, and by the next
        // frame the modal object is gone and the modal canvas is off.
        Click(modal.transform.Find("AcceptButton").gameObject);
        Assert.Equal(2, accepted);
        Assert.Equal(2, selector.currentLevel);
        Assert.Equal(new[] { false, true, false }, On(buttons, b => b.toggle));
        Player.Frame();
        Assert.True(modal == null);
        Assert.False(UILayer.Find().modalCanvas.activeSelf);

        // Accepting leaves the panel in, so a second level can be tapped straight away.
        Assert.Equal(LevelSelectorView.MoveState.MOVED_IN, view.moveState);
        Click(buttons[2].gameObject);
        modal = LevelSelectModal.modalGo;
        Assert.Equal("Level 3", Text(modal.transform, "Title"));
        // Cancel keeps level 2 and its toggle, leaves the accepted value alone and starts the
        // panel sliding out.
        Click(modal.transform.Find("CancelButton").gameObject);
        Assert.Equal(2, selector.currentLevel);
        Assert.Equal(2, accepted);
        Assert.Equal(new[] { false, true, false }, On(buttons, b => b.toggle));
        Assert.Equal(LevelSelectorView.MoveState.MOVING_OUT, view.moveState);
        Settle(view);
        Assert.Equal(LevelSelectorView.MoveState.OUT, view.moveState);
    }

    [Fact]
    public void PanelSlidesInAndOutWithTweensAndHidesOnAClickOutside()
    {
        PuzzleScene(out LevelSelectorView view, out _);
        RectTransform panel = (RectTransform)view.transform;
        // Before Show the panel's world x is 2048.
        Assert.Equal(2048f, panel.position.x);

        view.Show();
        Assert.Equal(LevelSelectorView.MoveState.MOVING_IN, view.moveState);
        Player.Frame();
        // One frame into the slide, x lies strictly between the out position and zero.
        Assert.InRange(panel.anchoredPosition.x, 1f, 2047f);
        Settle(view);
        Assert.Equal(LevelSelectorView.MoveState.MOVED_IN, view.moveState);
        Assert.Equal(Vector2.zero, panel.anchoredPosition);

        view.Hide();
        Settle(view);
        Assert.Equal(LevelSelectorView.MoveState.OUT, view.moveState);
        // Once hidden, the panel rests at anchored x 1400.
        Assert.Equal(new Vector2(1400, 0), panel.anchoredPosition);

        view.Show();
        Player.Frames(3);
        // Hide during a slide in turns the panel around at once into MOVING_OUT, and it still ends
        // at 1400.
        view.Hide();
        Assert.Equal(LevelSelectorView.MoveState.MOVING_OUT, view.moveState);
        Settle(view);
        Assert.Equal(new Vector2(1400, 0), panel.anchoredPosition);

        view.Show();
        Settle(view);
        // A press at (100, 20) leaves the panel in, while a press at (100, 900), after the first
        // is released, starts it moving out.
        Player.SetMouse(new Vector3(100, 20, 0), true);
        Player.Frame();
        Assert.Equal(LevelSelectorView.MoveState.MOVED_IN, view.moveState);
        Player.SetMouse(new Vector3(100, 20, 0), false);
        Player.SetMouse(new Vector3(100, 900, 0), true);
        Player.Frame();
        Assert.Equal(LevelSelectorView.MoveState.MOVING_OUT, view.moveState);
    }

    [Fact]
    public void ModalsShowTheirTextsPlayTheirClipAndTheIndicatorItsLabel()
    {
        UILayer ui = UILayer.Find();
        bool accepted = false;
        // The modal is given only a title and an accept callback; its message text is filled in by
        // the modal, and it starts fully transparent.
        FirstTimeModal first = FirstTimeModal.Create(ui, new FirstTimeModal.Parameters { m_title = "Puzzles", m_acceptCallback = () => accepted = true });
        Assert.Equal("Puzzles", first.transform.Find("Title").GetComponent<Text>().text);
        Assert.Equal("Drag each piece to its place to finish the puzzle.", first.transform.Find("Message").GetComponent<Text>().text);
        Assert.Equal(0f, first.GetComponent<CanvasGroup>().alpha);
        ui.ShowModal(first);
        // Show grows the scale from (0, 0, 1) to one within 31 frames.
        first.Show();
        Assert.Equal(new Vector3(0, 0, 1), first.transform.localScale);
        Player.Frames(31);
        Assert.Equal(Vector3.one, first.transform.localScale);
        // The clip can play at creation only under an active modal canvas: here the first modal is open.
        AudioClip clip = AudioClip.Create("cheer", 44100, 1, 44100, false);
        // Create fills the prefab name into the parameters it is given.
        var parameters = new GameOverModal.GameOverParameters { m_audioClip = clip };
        GameOverModal over = GameOverModal.Create(ui, parameters);
        Assert.Equal("GameOverModal", parameters.m_prefabName);
        Assert.Same(ui.modalCanvas.transform, over.transform.parent);
        AudioSource audio = over.GetComponent<AudioSource>();
        Assert.Same(clip, audio.clip);
        // The clip is already playing straight from Create, before ShowModal is called.
        Assert.True(audio.isPlaying);
        Assert.Equal(0f, over.GetComponent<CanvasGroup>().alpha);
        ui.ShowModal(over);
        over.Show();

        // Accept runs the callback at once, but the modal object stays until its close finishes,
        // within 40 frames.
        Click(first.transform.Find("AcceptButton").gameObject);
        Assert.True(accepted);
        Assert.True(first != null);
        Assert.True(Player.RunUntil(() => first == null, 40));

        // A native back press leaves the game-over modal open and the modal canvas on.
        Transmitter.instance.Send(new NativeBackButtonPressedSC());
        Player.Frame();
        Assert.True(over != null);
        Assert.True(ui.modalCanvas.activeSelf);

        // The indicator writes the progress label into its child Text.
        LoadingIndicator indicator = Host.Place<LoadingIndicator>();
        indicator.SetProgressLabelText("40%");
        Assert.Equal("40%", indicator.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ToolBoxIsBuiltFoundAndHoldsItemsHeaderHintsAndInputBlocking()
    {
        // At 1334 by 750 and 326 dpi the tool box is 110 wide and the full screen height.
        Player.SetScreen(1334, 750, 326);
        ToolBox toolBox = ToolBox.Create(UILayer.Find().transform);
        Assert.Same(toolBox, ToolBox.Find());
        Assert.Equal(new Vector2(110, 750), ((RectTransform)toolBox.transform).sizeDelta);

        Transform piece = new GameObject("Piece").transform;
        // RemoveFromContainer leaves the piece with no parent at all, not under any former one.
        toolBox.AddToContainer(piece);
        Assert.Same(toolBox.GetContainer(), piece.parent);
        toolBox.RemoveFromContainer(piece);
        Assert.Null(piece.parent);

        toolBox.SetHeaderText("Level 2");
        Assert.Equal("Level 2", toolBox.headerButton.GetComponentInChildren<Text>().text);
        toolBox.ActivateHintButt(toolBox.hintButton);
        Assert.True(toolBox.hintButton.gameObject.activeSelf);
        toolBox.DeactivateHintButt(toolBox.hintButton);
        Assert.False(toolBox.hintButton.gameObject.activeSelf);

        // One list is reused for both raycasts; EventSystem.RaycastAll clears it before filling.
        var hits = new List<RaycastResult>();
        var data = new PointerEventData(EventSystem.current) { position = toolBox.headerButton.transform.position };
        // Blocking takes the header button out of a raycast at its own position, and unblocking
        // puts it back.
        toolBox.BlockToolboxFromInput();
        EventSystem.current.RaycastAll(data, hits);
        Assert.DoesNotContain(hits, h => h.gameObject == toolBox.headerButton.gameObject);
        toolBox.UnblockToolboxFromInput();
        EventSystem.current.RaycastAll(data, hits);
        Assert.Contains(hits, h => h.gameObject == toolBox.headerButton.gameObject);
    }
}
