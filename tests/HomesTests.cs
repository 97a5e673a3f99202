/*
 * Exercises the classroom, homepage and animal page scenes. Scene builds a component on an
 * inactive object, sets its serialized fields by reflection and only then activates it, so its
 * wake-up code sees those values. Pointer events are sent straight to objects, while mouse
 * notifiers are driven through Player.SetMouse and played frames. Scene changes are read back as
 * LoadSceneSC commands from a Recorder, sounds by looking for playing AudioSources named after the
 * sound id, and saved choices through a fresh persistent data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CYDAVIK;
using CYDAVIK.Classroom.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.Utils;
using CYDAVIK.DalneTia.AnimalPages;
using CYDAVIK.DalneTia.ClassroomLinkedHomepage;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.StudentHomepage.V1;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.WebServices.V1;
using GAF.Core;
using Server;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using SaveState = CYDAVIK.Classroom.V1.ClassroomSaveState;
using Grade = CYDAVIK.Classroom.V1.Classroom.Type;
using Homepage = CYDAVIK.StudentHomepage.V1.Constants.Homepage;
using ButtonType = CYDAVIK.StudentHomepage.V1.StudentHomepageButtonType;

public class HomesTests : HostTest
{
    // A component as the scene holds it: its serialized fields set before it wakes.
    static T Scene<T>(params (string name, object value)[] fields) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        // Components added to an inactive object do not wake until it is activated, so the fields
        // written below are already set when they do.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            // Public and non-public instance fields are both searched; a misspelt name makes
            // GetField return null, and this line then throws.
            typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// Each event gets a new PointerEventData with no position set.
    /// </summary>
    static void Send<T>(Component target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler =>
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), handler);

    static void Click(Component target) => Click(target.gameObject);

    static void Tap(Component target)
    {
        // A down followed directly by an up, with nothing in between.
        Send(target, ExecuteEvents.pointerDownHandler);
        Send(target, ExecuteEvents.pointerUpHandler);
    }

    /// <summary>
    /// A new random folder under the temp path on each call, so choices saved by earlier tests are
    /// not seen.
    /// </summary>
    static void FreshPrefs() => Player.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "homes-" + Guid.NewGuid().ToString("N")));

    /// <summary>
    /// A sound counts as playing only if an AudioSource named "[~Sound2D] " followed by its id is
    /// currently playing.
    /// </summary>
    static bool Playing(string id) => Object.FindObjectsOfType<AudioSource>().Any(source => source.name == "[~Sound2D] " + id && source.isPlaying);

    static Transform Find(Component root, string path) => root.transform.Find(path);

    /// <summary>
    /// Scene names, in the order their load commands were sent.
    /// </summary>
    static IEnumerable<string> Scenes(Recorder recorder) => recorder.received.OfType<LoadSceneSC>().Select(c => c.m_scene);

    // The classroom scene opened at that level: its controller, once the asset list has its sounds.
    static ClassroomControl Classroom(string level)
    {
        // The level has to be stored before the controller is placed; four frames then pass before
        // the controller is returned.
        SceneLoader.instance.navigateParameters = new Dictionary<string, string> { { "level", level } };
        ClassroomControl classroom = Host.Place<ClassroomControl>();
        Player.Frames(4);
        return classroom;
    }

    /// <summary>
    /// The audio id defaults to null for items that have none.
    /// </summary>
    static ClassroomItem Item(string id, string json, string navigation, LinkType link, string audioId = null) =>
        Scene<ClassroomItem>(("m_id", id), ("m_jsonParams", json), ("m_navigationId", navigation), ("m_linkType", link), ("m_audioId", audioId));

    [Fact]
    public void ClassroomItemTapSendsTheSceneItsLinkLevelAndMarketGiveOrOpensItsActivityGroup()
    {
        FreshPrefs();
        ClassroomControl classroom = Classroom("05");
        Recorder recorder = Recorder.Create();
        ClassroomItem subject = Item("tk-abc-pres", "[\"T-K Classroom\",\"\",\"\",\"Unique\"]", "html5/abc/subject_pages", LinkType.UNITY);
        ClassroomItem letter = Item("alphabet", "[\"Alphabet\"]", "Basic_Alphabet", LinkType.NATIVE, "b");
        // The CN build is an international one: a "tk" id and its parameters name the language.
        Assert.Equal(("Englishtk-abc-pres", "alphabet"), (subject.id, letter.id));

        // An ACTIVITY_GROUP item opens a CategoryPopUp as a child of the classroom instead of
        // loading a scene.
        Tap(Item("tk-lib-prek", "[\"T-K Classroom\",\"\",\"\",\"Pre-k\"]", "SubjectPageMain", LinkType.ACTIVITY_GROUP));
        CategoryPopUp popup = CategoryPopUp.Find();
        Assert.Same(classroom.transform, popup.transform.parent);
        // The popup's entries only appear after the backend answers, so the test waits for entry
        // 1002. The posted arguments differ from the item's JSON: the first entry gains "
        // Libraries" and the third is "English".
        Assert.True(Player.RunUntil(() => Find(popup, "Activities/1002") != null, 20));
        Assert.Equal("[\"T-K Classroom Libraries\", \"\", \"English\", \"\"]", BackendServer.Posted("/api/activitygroup_getactivityinfo").Last()["arguments"]);
        Assert.Equal("Animal Puzzle", Find(popup, "Activities/1001").GetComponentInChildren<Text>().text);

        Tap(subject);
        // Down, exit, up on the letter item: leaving before the release cancels it, so only the
        // subject tap's load has been sent so far.
        Send(letter, ExecuteEvents.pointerDownHandler);
        Send(letter, ExecuteEvents.pointerExitHandler);
        Send(letter, ExecuteEvents.pointerUpHandler);
        Assert.Single(Scenes(recorder));
        // A proper tap on the letter, then a click on activity 1001 in the popup, add the second
        // and third loads.
        Tap(letter);
        Click(Find(popup, "Activities/1001"));
        LoadSceneSC[] sent = recorder.received.OfType<LoadSceneSC>().ToArray();
        // The letter line's query value "b" matches the audio id given to the letter item.
        Assert.Equal(new[] { "SubjectPageMain", "html5/games/letter_lines/classroom_letterline/classroom_letter_line?letter=b", "JigsawMain" }, Scenes(recorder));
        // The subject item was made with id tk-abc-pres and "Unique", yet its load carries key
        // "Englishtk-abc-kind" and JSON naming "English" and "Kindergarten".
        Assert.Equal("Englishtk-abc-kind", sent[0].m_parameters["SUBJECT_PAGE_KEY"]);
        Assert.Equal("[\"T-K Classroom\",\"\",\"English\",\"Kindergarten\"]", sent[0].m_parameters["SUBJECT_PAGE_JSON_PARAMS"]);
        // The native link's load carries no parameters, while the jigsaw load receives the
        // activity id as "cid".
        Assert.Equal((null, "1001"), (sent[1].m_parameters, sent[2].m_parameters["cid"]));
        Player.Frame();
        Assert.True(CategoryPopUp.Find() == null);
    }

    [Fact]
    public void HoldingAnItemPlaysItsRolloverSoundInsteadOfNavigating()
    {
        Classroom("TT");
        Recorder recorder = Recorder.Create();
        ClassroomItem item = Item("apple", "[\"Objects\"]", "ObjectsMain", LinkType.UNITY, "apple");
        Send(item, ExecuteEvents.pointerDownHandler);
        // After 14 held frames no sound plays yet; within the next few it does, under the item's
        // "apple" id with a "classroom_" prefix.
        Player.Frames(14);
        Assert.False(Playing("classroom_apple"));
        Assert.True(Player.RunUntil(() => Playing("classroom_apple"), 4));
        Send(item, ExecuteEvents.pointerUpHandler);
        // Releasing after the hold loads no scene.
        Assert.Empty(Scenes(recorder));
    }

    [Fact]
    public void ClassroomChoicesLastUntilAnHourInTheBackground()
    {
        FreshPrefs();
        SaveState.SaveType(Grade.FIRST_AND_SECOND_GRADE);
        SaveState.SaveDefaultType(Grade.FIRST_AND_SECOND_GRADE);
        SaveState.SaveTeacher("TEACHER_ASIAN");
        string teacher;
        // The StudentHomepage ClassroomSaveState reads back the teacher that was saved through the
        // Classroom one.
        Assert.True(CYDAVIK.StudentHomepage.V1.ClassroomSaveState.GetLastTeacher(out teacher) && teacher == "TEACHER_ASIAN");
        // The classroom opened at level 07 takes the saved type.
        Assert.Equal(Grade.FIRST_AND_SECOND_GRADE, Classroom("07").ClassroomType);

        Host.Place<ClassroomResetter>();
        Player.Frame();
        // 3000 seconds in the background leave the type and teacher in place.
        Player.Background(3000f);
        Grade type;
        Assert.True(SaveState.GetLastType(out type) && SaveState.GetLastTeacher(out teacher));
        // 3601 seconds, just past an hour, clear all three. The || would stop at the first true
        // result, so every call has to return false for the assert to pass.
        Player.Background(3601f);
        Assert.False(SaveState.GetLastType(out type) || SaveState.GetDefaultType(out type) || SaveState.GetLastTeacher(out teacher));
        // After the clearing, the type holds PRE_K and the teacher holds null.
        Assert.Equal((Grade.PRE_K, (string)null), (type, teacher));
    }

    // An object of the classroom scene that hears the mouse: a rect at that point with a collider, and its notifier.
    static MouseEventNotifier Clickable(string name, Vector3 position)
    {
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(MeshCollider));
        // Parented without keeping its world position, then moved to the given world position.
        go.transform.SetParent(ClassroomControl.ClassroomInstance.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
        go.transform.position = position;
        return go.AddComponent<MouseEventNotifier>();
    }

    // The host's mouse at that point, pressed or not, for one frame.
    static void Mouse(Vector3 position, bool pressed)
    {
        Player.SetMouse(position, pressed);
        Player.Frame();
    }

    /// <summary>
    /// Away is far to the right of the 200 by 200 clickables placed at Over.
    /// </summary>
    static readonly Vector3 Over = new Vector3(400, 400, 0), Away = new Vector3(1500, 400, 0);

    [Fact]
    public void PressingTheStudentPlaysOneOfItsSoundsUnlessACategoryPopUpIsOpen()
    {
        Classroom("01");
        MouseEventNotifier student = Clickable("Student", Over);
        // Each press plays one of the two sounds, and either one counts.
        Scene<ClassroomStudentSound>(("m_notifier", student), ("m_audioIds", new[] { "student_hi", "apple" }));
        Func<int> playing = () => new[] { "classroom_student_hi", "classroom_apple" }.Count(Playing);

        // While this popup is open, a full press and release plays nothing.
        CategoryPopUp popup = CategoryPopUp.Create(ClassroomControl.ClassroomInstance.transform);
        Mouse(Over, true);
        Mouse(Over, false);
        Assert.Equal(0, playing());
        Click(Find(popup, "CloseButton"));
        // One frame is played after the close before the student is pressed again.
        Player.Frame();
        Mouse(Over, true);
        Mouse(Over, false);
        Assert.Equal(1, playing());
    }

    [Fact]
    public void PressingAHotspotFadesItsImageInAndLeavingOrReleasingFadesItOut()
    {
        Classroom("01");
        MouseEventNotifier notifier = Clickable("Hotspot", Over);
        Image hotspot = new GameObject("Image").AddComponent<Image>();
        Scene<ButtonlessHotspot>(("m_notifier", notifier), ("m_hotspot", hotspot));

        Mouse(Over, true);
        // After one pressed frame the colour is Time.deltaTime / 0.1 of the way from clear to
        // white, a fade that takes 0.1 seconds of frame time.
        Assert.Equal(Color.Lerp(Color.clear, Color.white, Time.deltaTime / 0.1f), hotspot.color);
        Player.Frames(2);
        // Two more frames reach full white, since the lerp is clamped at 1.
        Assert.Equal(Color.white, hotspot.color);
        Mouse(Over, false);
        Player.Frames(2);
        Assert.Equal(Color.clear, hotspot.color);

        // Down, exit, up: the exit fades it out and the up is no click.
        int clicks = 0;
        notifier.OnMouseClickEvents += () => clicks++;
        Mouse(Over, true);
        Mouse(Away, true);
        Player.Frames(2);
        Assert.Equal(Color.clear, hotspot.color);
        Mouse(Away, false);
        Assert.Equal(0, clicks);
    }

    [Fact]
    public void TheTopMostNotifierUnderTheMouseRelaysItsDownUpAndClick()
    {
        Classroom("01");
        MouseEventNotifier below = Clickable("Desk", Over);
        // Both notifiers sit at the same point; only Student, created second, reports its down, up
        // and click, and Desk reports nothing.
        MouseEventNotifier notifier = Clickable("Student", Over);
        List<string> events = new List<string>();
        foreach (MouseEventNotifier n in new[] { below, notifier })
        {
            n.OnMouseDownEvents += () => events.Add(n.name + " down");
            n.OnMouseUpEvents += () => events.Add(n.name + " up");
            n.OnMouseClickEvents += () => events.Add(n.name + " click");
        }
        // Press and release are each held for two frames.
        Player.SetMouse(Over, true);
        Player.Frames(2);
        Player.SetMouse(Over, false);
        Player.Frames(2);
        Assert.Equal(new[] { "Student down", "Student up", "Student click" }, events);
    }

    [Fact]
    public void ClassroomDetailsPickTheirSpriteAndFollowTheTime()
    {
        Classroom("01");
        Image image = new GameObject("Image").AddComponent<Image>();
        Sprite[] sprites = new Sprite[2].Select(_ => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)).ToArray();
        RandomSelectSprite random = Scene<RandomSelectSprite>(("m_selectableSprites", sprites), ("m_targetImage", image));
        // The index the component reports is the one whose sprite the image shows.
        Assert.Same(sprites[random.getRandomSelectedValue()], image.sprite);

        Transform minute = Find(Host.Place<Clock>(), "m_minute");
        DateTime before = DateTime.Now;
        Player.Frame();
        // The minute hand turns -6 degrees per minute around z, so minute 15 gives -90. Both the
        // time before the frame and the time after it are accepted, in case the minute changes in
        // between.
        Assert.Contains(new[] { before, DateTime.Now }, t => minute.rotation == Quaternion.Euler(0, 0, -t.Minute * 6));
    }

    // The homepage mascot under its row, with its clip and its sequence per language.
    static GAFMovieClip Mascot()
    {
        // The tutorial is placed before the mascot is built.
        Host.Place<StudentHomepageTutorial>();
        GameObject go = new GameObject("DalneTiaGaf");
        // Kept inactive while the 60-frame asset and the two sequences are set, so they are in
        // place when it wakes.
        go.SetActive(false);
        go.transform.SetParent(new GameObject("Character").transform);
        go.transform.parent.SetParent(new GameObject("Homepage").transform);
        GAFMovieClip clip = go.AddComponent<GAFMovieClip>();
        clip.asset = ScriptableObject.CreateInstance<GAFAnimationAsset>();
        clip.asset.framesCount = 60;
        go.AddComponent<DalneTiaGaf>().m_gafSequences = new[] { "explorer_en", "explorer_zh" };
        go.SetActive(true);
        return clip;
    }

    [Fact]
    public void HomepageLevelSelectionThenFirstVisitTutorialThenTheMascotsVoiceAndAnimation()
    {
        FreshPrefs();
        new GameObject("Audio").AddComponent<UnityAudioPlayerLocalized>();
        // A pointer up alone on the CN button opens the level selection window as a popup.
        Send(new GameObject("CN").AddComponent<CNLevelSelectorButtonBehaviour>(), ExecuteEvents.pointerUpHandler);
        ELAWindow window = Object.FindObjectOfType<ELAWindow>();
        Assert.Equal("Level Selection", Find(window, "Title").GetComponent<Text>().text);
        Assert.True(WindowsManager.instance.IsThereAnyPopupOpen);

        GAFMovieClip clip = Mascot();
        // Switching it off and on again re-enables the mascot's components while the window is
        // open.
        clip.gameObject.SetActive(false);
        clip.gameObject.SetActive(true);
        GameObject cursor = Find(StudentHomepageTutorial.instance, "m_cursor").gameObject;
        // During 90 frames with the window open, the visit still counts as the first one and the
        // tutorial cursor stays hidden.
        Player.Frames(90);
        Assert.True(SHPPrefs.GetIsFirstVisit() && !cursor.activeSelf);

        // Choosing Button0 closes the window. After that the first-visit flag clears, today's
        // visit is stored, and the cursor shows before the mascot's clip or voice starts.
        Click(Find(window, "Button0"));
        Player.Frame();
        Assert.False(WindowsManager.instance.IsThereAnyPopupOpen);
        Assert.True(Player.RunUntil(() => !SHPPrefs.GetIsFirstVisit(), 35));
        Assert.True(SHPPrefs.GetVisitedToday() && SHPPrefs.GetLastDayVisited().Value.Date == DateTime.Today);
        Assert.True(Player.RunUntil(() => cursor.activeSelf, 40));
        Assert.False(clip.isPlaying() || Playing("StudentHomepage/explorermouse"));
        // The tutorial's end starts the mascot.
        Assert.True(Player.RunUntil(() => clip.isPlaying(), 70));
        Assert.True(Playing("StudentHomepage/explorermouse") && !cursor.activeSelf);
    }

    [Fact]
    public void ConstantsNameTheButtonPrefabsPerMarket()
    {
        // For the US market the classroom path is the prefix followed by the prefab name.
        Assert.Equal("Views/Button/Types/StudentHomepage/ClassroomUS", Homepage.GetButtonPrefabPathByTypeAndRegion(ButtonType.CLASSROOM, MarketLocation.US));
        // Nine names, in enum order, for the current market.
        Assert.Equal(new[] { "ClassroomINT", "MyLearningPathINT", "Zoo", "MapINT", "Farm", "WhatsNew", "FeaturedActivities", "ThingsToDoINT", "Basics" },
            Enum.GetValues(typeof(ButtonType)).Cast<ButtonType>().Select(t => Homepage.GetButtonPrefabNameByButtonTypeAndRegion(t, MarketAndLanguage.GetMarketLocation())));
        // An undefined value such as 99 yields the bare prefix and logs an error.
        Assert.Equal(Homepage.BUTTON_PATH_PREFIX, Homepage.GetButtonPrefabPathByTypeAndRegion((ButtonType)99, MarketLocation.US));
        Assert.Contains("Error: Unknown type of button/prefab", Player.log);
    }

    // The linked homepage's scene: the loader, with the start's EventSystem, or its own once a scene load took that one.
    static void LinkedHomepage()
    {
        if (EventSystem.current == null)
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
        }
        Host.Place<ClassroomLinkedHomepageLoader>();
        Player.Frames(2);
    }

    [Fact]
    public void ClassroomLinkedHomepageOpensItsPopupsAndTheirButtonsSendTheirScenes()
    {
        Recorder recorder = Recorder.Create();
        LinkedHomepage();
        // On start the shell panel is shown, with exactly one command sent for it.
        Assert.True(recorder.received.OfType<ChangeShellPanelSC>().Single().m_show);
        // Clicks the one PointerEventHandler with that name; Single throws if there are none or
        // several.
        Action<string> tap = name => Click(Object.FindObjectsOfType<PointerEventHandler>().Single(h => h.name == name));
        // Adds up every whole-number word in the gate's message, splitting on spaces and '?'. For
        // example, "What is 3 + 4?" gives "7".
        Func<string> sum = () => Find(Object.FindObjectOfType<ELAWindow>(), "Message").GetComponent<Text>().text
            .Split(' ', '?').Where(s => int.TryParse(s, out _)).Sum(int.Parse).ToString();
        // Clicks the first button whose label equals the sum when right is true, or the first one
        // that does not when it is false.
        Action<bool> answer = right => Click(Object.FindObjectOfType<ELAWindow>().GetComponentsInChildren<Button>()
            .First(b => (b.GetComponentInChildren<Text>().text == sum()) == right));

        // On an iPhone the subscription page is behind the grown-ups' gate.
        Player.SetPlatform(RuntimePlatform.IPhonePlayer);
        tap("ButtonClassroom");
        tap("ConfirmButton");
        // A wrong answer closes the gate window and sends no scene.
        answer(false);
        Player.Frame();
        Assert.Null(Object.FindObjectOfType<ELAWindow>());
        Assert.Empty(Scenes(recorder));
        tap("CloseButton");
        Assert.Null(GameObject.Find("ClassroomLinkedAccount_ClassroomPopup(Clone)"));
        tap("ButtonClassroom");
        tap("ConfirmButton");
        answer(true);
        Player.Frame();
        // A right answer on iPhone makes SubscriptionPage the active scene.
        Assert.Equal("SubscriptionPage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Player.SetPlatform(RuntimePlatform.Android);
        LinkedHomepage();
        tap("ButtonLearningPath");
        tap("ConfirmButton");
        Player.Frame();
        LinkedHomepage();
        tap("ButtonMyLessons");
        Assert.Equal(new[] { "SubscriptionPage", "SubscriptionPage", "MyLessons" }, Scenes(recorder));
        // None of the scene loads is added to the action stack.
        Assert.All(recorder.received.OfType<LoadSceneSC>(), c => Assert.False(c.m_addToActionStack));
    }

    [Fact]
    public void AnimalPagePlaysItsFactsAndChangesAnimalOnTheCommand()
    {
        ELAMWSDataCache cache = (ELAMWSDataCache)MWSDataCache.instance;
        // The lion's info has to be in the cache before the page is opened with that id.
        Assert.True(Player.RunUntil(() => cache.GetAnimalInfo("lion") != null, 10));
        SceneLoader.instance.navigateParameters = new Dictionary<string, string> { { "id", "lion" } };
        Host.Place<AnimalPageLoader>();
        Assert.True(Player.RunUntil(() => Playing("animal_fact_lion0"), 20));
        AnimalPage page = Object.FindObjectOfType<AnimalPage>();
        TMP_Text text = Find(page, "FactsPlayer/Text").GetComponent<TMP_Text>();
        Image play = Find(page, "FactsPlayer/Play").GetComponent<Image>();
        GameObject glow = Find(page, "FactsButton/Glow").gameObject;
        Assert.Equal("Lions live in groups called prides.", text.text);
        // The pause sprite is the 48-pixel one.
        Assert.True(play.sprite.rect.width == 48 && glow.activeSelf && Find(page, "lion_additional_json(Clone)") != null);
        Assert.Equal(1f, page.GetComponentInChildren<CanvasGroup>().alpha);

        // After the first fact, the more-facts prompt plays and the play image shows the 64-pixel
        // sprite; the glow then turns off and back on.
        Assert.True(Player.RunUntil(() => Playing("animal_pages_lionmore_facts"), 30));
        Assert.Equal(64, play.sprite.rect.width);
        Assert.True(Player.RunUntil(() => !glow.activeSelf, 30) && Player.RunUntil(() => glow.activeSelf, 30));
        Transform facts = Find(page, "FactsButton");
        // A click moves to the next fact and plays it.
        Click(facts);
        Assert.Equal("A lion's roar can be heard five miles away.", text.text);
        Assert.True(Player.RunUntil(() => Playing("animal_fact_lion1"), 10));
        // Holding the facts button plays the facts sound, and releasing it leaves the second
        // fact's audio stopped.
        Send(facts, ExecuteEvents.pointerDownHandler);
        Assert.True(Player.RunUntil(() => Playing("animal_pages_lionfacts"), 20));
        Send(facts, ExecuteEvents.pointerUpHandler);
        Assert.False(Playing("animal_fact_lion1"));

        // The change command switches the page to the cow: its first fact plays, and the lion's
        // extra object is replaced by the cow's.
        Transmitter.instance.Send(new ChangeAnimalPageSC(new Dictionary<string, string> { { "id", "cow" } }));
        Assert.True(Player.RunUntil(() => Playing("animal_fact_cow0"), 20));
        Assert.Equal("Cows have four stomachs.", text.text);
        Assert.True(Find(page, "lion_additional_json(Clone)") == null && Find(page, "cow_additional_json(Clone)") != null);

        // An unknown id logs an error, leaves the cow's text in place and raises no exception.
        Transmitter.instance.Send(new ChangeAnimalPageSC(new Dictionary<string, string> { { "id", "unicorn" } }));
        Player.Frames(3);
        Assert.Contains("Error: Cannot load animal page without animal info", Player.log);
        Assert.Equal("Cows have four stomachs.", text.text);
        Assert.Empty(Player.exceptions);
    }
}
