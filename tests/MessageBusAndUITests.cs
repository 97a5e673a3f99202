/*
 * Drives scene loading, modals and drag-and-drop UI through the host's player. Requests go as
 * messages on the shared Transmitter, and results are read from the active scene, the loader's
 * navigateParameters or what a Recorder collected. A scene change lands a frame after the send, so
 * tests assert the old state, advance a frame, then assert the new one. UIObject builds plain
 * Image rects under the UI layer to serve as zones, items and lists. Drag fires begin, drag and
 * end on one object directly, without the EventSystem hit test that Click relies on.
 */
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.DalneTia.Scenes;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Scaffolding;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class MessageBusAndUITests : HostTest
{
    static bool IndicatorShown()
    {
        // True while the loader's indicator child is active.
        return LoadingIndicatorHandler.instance.transform.Find(LoadingIndicatorHandler.INDICATOR_NAME).gameObject.activeSelf;
    }

    /// <summary>
    /// The world position is set after parenting, so it holds in screen space whatever the parent's
    /// layout.
    /// </summary>
    static GameObject UIObject(string name, Transform parent, Vector2 size, Vector3 position)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = size;
        go.transform.position = position;
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// Begin sees the start point, drag and end see the end point, and delta holds the whole move,
    /// which the scroll-list item below reads as the drag's direction.
    /// </summary>
    static void Drag(GameObject target, Vector2 from, Vector2 to)
    {
        PointerEventData data = new PointerEventData(EventSystem.current) { position = from, delta = to - from };
        ExecuteEvents.Execute(target, data, ExecuteEvents.beginDragHandler);
        data.position = to;
        ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(target, data, ExecuteEvents.endDragHandler);
    }

    [Fact]
    public void LoadSceneReachesTheLoaderAndChangesSceneNextFrame()
    {
        // The send shows the indicator but keeps the scene until the next frame, and the given
        // parameters end up in navigateParameters.
        Transmitter.instance.Send(new LoadSceneSC("Classroom", new Dictionary<string, string> { { "cid", "7" } }));
        Assert.NotEqual("Classroom", SceneManager.GetActiveScene().name);
        Assert.True(IndicatorShown());
        Player.Frame();
        Assert.Equal("Classroom", SceneManager.GetActiveScene().name);
        Assert.Equal("7", SceneLoader.instance.navigateParameters["cid"]);
    }

    [Fact]
    public void PasswordScenesNeedTheValidatedKey()
    {
        Recorder recorder = Recorder.Create();
        // Without the validated key, ParentHomepage is refused and the very same LoadSceneSC comes
        // back inside LoadSceneRequiresPasswordSC.
        LoadSceneSC refused = new LoadSceneSC("ParentHomepage");
        Transmitter.instance.Send(refused);
        Player.Frame();
        Assert.NotEqual("ParentHomepage", SceneManager.GetActiveScene().name);
        Assert.Same(refused, recorder.received.OfType<LoadSceneRequiresPasswordSC>().Single().command);

        // With the key set the scene loads, and the key is removed from the caller's own
        // dictionary.
        var parameters = new Dictionary<string, string> { { ELASceneChecker.PASSWORD_VALIDATED_KEY, "1" } };
        Transmitter.instance.Send(new LoadSceneSC("ParentHomepage", parameters));
        Player.Frame();
        Assert.Equal("ParentHomepage", SceneManager.GetActiveScene().name);
        Assert.False(parameters.ContainsKey(ELASceneChecker.PASSWORD_VALIDATED_KEY));
    }

    [Fact]
    public void AssessmentsAreRefusedOnPhonesAndTheWindowLeadsToParentHomepage()
    {
        // On this phone-sized screen the verification fails within the send itself, and the scene
        // never changes.
        Player.SetScreen(1334, 750, 326);
        Recorder recorder = Recorder.Create();
        Transmitter.instance.Send(new LoadSceneSC("AssessmentsMain"));
        Assert.False(recorder.received.OfType<SceneVerifiedSC>().Single().isVerified);
        Player.Frames(3);
        Assert.NotEqual("AssessmentsMain", SceneManager.GetActiveScene().name);
        // The window's button asks for ParentHomepage and shows the shell panel.
        ELAWindow window = Object.FindObjectOfType<ELAWindow>();
        Button ok = window.GetComponentInChildren<Button>();
        Click(ok.gameObject);
        Assert.Equal("ParentHomepage", recorder.received.OfType<LoadSceneSC>().Last().m_scene);
        Assert.True(recorder.received.OfType<ChangeShellPanelSC>().Single().m_show);
    }

    [Fact]
    public void CookiesJoinTheNavigationParametersAndAreCleared()
    {
        string site = WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl);
        var webview = UnityWebviewController.instance.m_Webview;
        // Traced here: cookie pathid 12 is taken into the parameters and its cookie emptied;
        // member_lesson_id 0 and the empty lessonid are left out, and their cookies keep their
        // values; the caller's teachers_lessons_id 9 wins over cookie 5, which is kept.
        webview.SetCookie(site, "pathid", "12", ".dalnetia.com");
        webview.SetCookie(site, "member_lesson_id", "0", ".dalnetia.com");
        webview.SetCookie(site, "lessonid", "", ".dalnetia.com");
        webview.SetCookie(site, "teachers_lessons_id", "5", ".dalnetia.com");
        Transmitter.instance.Send(new LoadSceneSC("Lesson", new Dictionary<string, string> { { "teachers_lessons_id", "9" } }));
        var parameters = SceneLoader.instance.navigateParameters;
        Assert.Equal("12", parameters["pathid"]);
        Assert.Equal("9", parameters["teachers_lessons_id"]);
        Assert.False(parameters.ContainsKey("member_lesson_id"));
        Assert.False(parameters.ContainsKey("lessonid"));
        Assert.Equal("", webview.GetCookie(site, "pathid"));
        Assert.Equal("0", webview.GetCookie(site, "member_lesson_id"));
        Assert.Equal("5", webview.GetCookie(site, "teachers_lessons_id"));
    }

    [Fact]
    public void UILayerCountsModalsAndSwitchesScenes()
    {
        UILayer layer = UILayer.Find();
        Modal first = new GameObject("First").AddComponent<Modal>();
        Modal second = new GameObject("Second").AddComponent<Modal>();
        second.gameObject.SetActive(false);
        layer.ShowModal(first);
        // The second modal is inactive and shown with a delay of 1: it is still off after 20
        // frames and on after 40.
        layer.ShowModal(second, 1f);
        Assert.True(layer.modalCanvas.activeSelf);
        Player.Frames(20);
        Assert.False(second.gameObject.activeSelf);
        Player.Frames(20);
        Assert.True(second.gameObject.activeSelf);
        // The modal canvas stays on after the first modal closes and goes off when the second
        // does.
        first.Close();
        Assert.True(layer.modalCanvas.activeSelf);
        second.Close();
        Assert.False(layer.modalCanvas.activeSelf);

        Texture2D texture = new Texture2D(8, 4);
        Button back = layer.transform.Find("BackButton").GetComponent<Button>();
        Sprite asset = back.image.sprite;
        // The new sprite wraps the texture and is named backbuttonsprite; the old asset sprite and
        // its texture still exist a frame later.
        layer.SetBackButtonTexture(texture);
        Assert.Same(texture, back.image.sprite.texture);
        Assert.Equal("backbuttonsprite", back.image.sprite.name);
        Player.Frame();
        Assert.True(asset && asset.texture);

        // The back button loads build index 1 by the next frame.
        Click(back.gameObject);
        Player.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DragItemDropsOnItsZoneOrFailsAndComesBack()
    {
        Transform layer = UILayer.Find().transform;
        GameObject zone = UIObject("Zone", layer, new Vector2(200, 200), new Vector3(800, 800, 0));
        GameObject item = UIObject("Item", layer, new Vector2(100, 100), new Vector3(200, 200, 0));
        GameObject icon = UIObject("Icon", item.transform, new Vector2(100, 100), new Vector3(200, 200, 0));
        icon.AddComponent<CanvasGroup>();
        DragItem drag = item.AddComponent<DragItem>();
        drag.m_dragIcon = icon;
        drag.m_itemType = DragItem.ItemType.Offset;
        drag.dragItemParent = layer;
        drag.Initialize(zone, null);
        int success = 0, fail = 0;
        drag.DropSuccess += e => success++;
        drag.DropFail += e => fail++;

        // The 200-square zone centred at (800, 800) spans 700 to 900 on both axes, so a drop at
        // (900, 810) counts as inside and one at (1500, 200) fails.
        Drag(item, new Vector2(200, 200), new Vector2(900, 810));
        Assert.Equal(1, success);
        Drag(item, new Vector2(200, 200), new Vector2(1500, 200));
        // After a failed drop the image is enabled again and the icon is back under the item at
        // the item's position.
        Assert.Equal(1, fail);
        Assert.True(drag.image.enabled);
        Assert.Same(item.transform, icon.transform.parent);
        Assert.Equal(item.transform.position, icon.transform.position);

        // On a canvas with no world camera, screen pixels are the positions.
        layer.GetComponent<Canvas>().worldCamera = null;
        // The same drop succeeds with no camera, reading the pointer as screen pixels.
        Drag(item, new Vector2(200, 200), new Vector2(900, 810));
        Assert.Equal(2, success);

        // In a scroll list, a drag along the list scrolls it and one the item's way takes the item.
        GameObject list = UIObject("List", layer, new Vector2(400, 200), new Vector3(1200, 200, 0));
        ScrollRect scroll = list.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)UIObject("Content", list.transform, new Vector2(800, 200), new Vector3(1200, 200, 0)).transform;
        DragItem listed = UIObject("Listed", scroll.content, new Vector2(100, 100), new Vector3(1200, 200, 0)).AddComponent<DragItem>();
        listed.m_ScrollElement = true;
        // With take direction UP, a move of (-100, 10), mostly along the list, scrolls the content
        // by exactly that and starts no drag; a move of (10, 200), mostly upward, starts the
        // item's drag.
        listed.m_takeDirection = DragItem.TakeDirection.UP;
        listed.Initialize(zone, null);
        int started = 0;
        listed.StartDrag += e => started++;
        Drag(listed.gameObject, new Vector2(1200, 200), new Vector2(1100, 210));
        Assert.Equal(0, started);
        Assert.Equal(new Vector2(-100, 10), scroll.content.anchoredPosition);
        Drag(listed.gameObject, new Vector2(1200, 200), new Vector2(1210, 400));
        Assert.Equal(1, started);
    }

    [Fact]
    public void DragMeshDropsOnItsZone()
    {
        Transform layer = UILayer.Find().transform;
        GameObject zone = UIObject("Zone", layer, new Vector2(200, 200), new Vector3(800, 800, 0));
        GameObject item = new GameObject("Mesh", typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider));
        DragMesh drag = item.AddComponent<DragMesh>();
        drag.Initialize(zone, null);
        int success = 0, fail = 0;
        drag.DropSuccess += e => success++;
        drag.DropFail += e => fail++;
        // The mesh follows the pointer to (850, 750), inside the zone's 700 to 900 span, and a
        // drop at (100, 100) outside it fails.
        Drag(item, new Vector2(0, 0), new Vector2(850, 750));
        Assert.Equal(new Vector3(850, 750, 0), item.transform.position);
        Drag(item, new Vector2(0, 0), new Vector2(100, 100));
        Assert.Equal(1, success);
        Assert.Equal(1, fail);
    }

    [Fact]
    public void DraggableItemMovesIntoAnEmptySlotOnly()
    {
        Transform layer = UILayer.Find().transform;
        GameObject home = UIObject("Home", layer, new Vector2(100, 100), new Vector3(100, 100, 0));
        GameObject slot = UIObject("Slot", layer, new Vector2(100, 100), new Vector3(500, 500, 0));
        DroppableItem droppable = slot.AddComponent<DroppableItem>();
        bool dropped = false;
        droppable.onDrop.AddListener((ok, t) => dropped = ok && t.name == "Item");
        GameObject item = UIObject("Item", home.transform, new Vector2(50, 50), new Vector3(100, 100, 0));
        item.AddComponent<CanvasGroup>();
        item.AddComponent<DraggableItem>();

        // A drag of something else, such as a scroll view, released over the slot leaves it empty.
        PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(100, 100) };
        ExecuteEvents.Execute(slot, data, ExecuteEvents.dropHandler);
        Assert.Null(droppable.item);
        // The drop reaches the slot by hand between drag and end, in the order the EventSystem
        // delivers them.
        ExecuteEvents.Execute(item, data, ExecuteEvents.beginDragHandler);
        Assert.False(item.GetComponent<CanvasGroup>().blocksRaycasts);
        data.position = new Vector2(500, 500);
        ExecuteEvents.Execute(item, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(slot, data, ExecuteEvents.dropHandler);
        ExecuteEvents.Execute(item, data, ExecuteEvents.endDragHandler);
        Assert.True(dropped);
        // The item ends as the slot's child at local zero, centred on the slot.
        Assert.Same(slot.transform, item.transform.parent);
        Assert.Equal(Vector3.zero, item.transform.localPosition);

        // A second item dropped on the now full slot stays under home, and its blocksRaycasts is
        // back on once its drag ends.
        GameObject other = UIObject("Other", home.transform, new Vector2(50, 50), new Vector3(100, 100, 0));
        other.AddComponent<CanvasGroup>();
        other.AddComponent<DraggableItem>();
        ExecuteEvents.Execute(other, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(slot, data, ExecuteEvents.dropHandler);
        ExecuteEvents.Execute(other, data, ExecuteEvents.endDragHandler);
        Assert.Same(home.transform, other.transform.parent);
        Assert.True(other.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void ToggleGroupReportsAndSelectsByNameAndTextButtonSetsBothLabels()
    {
        GameObject group = new GameObject("Group");
        // The group stays inactive until the private m_toggles list is set through reflection;
        // activation and one frame follow before any tap.
        group.SetActive(false);
        ToggleGroupController controller = group.AddComponent<ToggleGroupController>();
        var toggles = new List<Toggle>();
        foreach (string name in new[] { "Red", "Blue" })
        {
            Toggle toggle = UIObject(name, group.transform, new Vector2(100, 100), new Vector3(toggles.Count * 200, 0, 0)).AddComponent<Toggle>();
            toggles.Add(toggle);
        }
        typeof(ToggleGroupController).GetField("m_toggles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(controller, toggles);
        group.SetActive(true);
        Player.Frame();
        Toggle reported = null;
        controller.OnChange += t => reported = t;
        Click(toggles[1].gameObject);
        Assert.Same(toggles[1], reported);
        Assert.Same(toggles[1], controller.GetFirstActiveToggle());

        // An unknown name returns false, while a match returns true and, after a frame, shows in
        // both GetFirstActiveToggle and OnChange.
        Assert.False(controller.SelectValueByName("Green"));
        Assert.True(controller.SelectValueByName("Red"));
        Player.Frame();
        Assert.Same(toggles[0], controller.GetFirstActiveToggle());
        Assert.Same(toggles[0], reported);

        GameObject buttonObject = new GameObject("Button", typeof(Button));
        new GameObject("Label", typeof(Text)).transform.SetParent(buttonObject.transform);
        new GameObject("LabelPro", typeof(TMPro.TextMeshProUGUI)).transform.SetParent(buttonObject.transform);
        TextButton textButton = buttonObject.AddComponent<TextButton>();
        // SetText writes both the Text and the TextMeshProUGUI child, and baseButton is the Button
        // on the same object.
        textButton.SetText("Play");
        Assert.Equal("Play", buttonObject.GetComponentInChildren<Text>().text);
        Assert.Equal("Play", buttonObject.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.Same(buttonObject.GetComponent<Button>(), textButton.baseButton);
    }

    [Fact]
    public void NavigationPageBuildsLinkButtonsThatLoadTheirScene()
    {
        Transform page = UIObject("Page", UILayer.Find().transform, new Vector2(800, 600), Vector3.zero).transform;
        new GameObject("Header", typeof(Text)).transform.SetParent(page);
        // The page's links sit in a row, as the scene lays them out.
        GameObject links = new GameObject("Links", typeof(RectTransform), typeof(HorizontalLayoutGroup));
        // The page name and links are set while the object is inactive, and one frame after
        // activation the page has filled them in.
        links.SetActive(false);
        links.transform.SetParent(page);
        NavigationPage navigation = links.AddComponent<NavigationPage>();
        navigation.pageName = "Home";
        navigation.links = new List<Link> { new Link { name = "Classroom" }, new Link { name = "Farm", isWebview = true } };
        links.SetActive(true);
        Recorder recorder = Recorder.Create();
        Player.Frame();
        Assert.Equal("Home", page.Find("Header").GetComponent<Text>().text);
        Button[] buttons = links.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Classroom", "Farm" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // The page name goes into the sibling Header, and each link becomes a button labelled with
        // its name in list order; Farm, marked isWebview, still sends a LoadSceneSC for its own
        // name.
        Click(buttons[1].gameObject);
        Assert.Equal("Farm", recorder.received.OfType<LoadSceneSC>().Single().m_scene);
    }
}
