/*
 * Drives the parent area's pages through the host player and checks what each one shows, sends and
 * loads: the dashboard's introduction, its buttons, the idle password gate on a phone-sized
 * screen, the farm page's farmer, the time-left popup and font loading. The helpers near the top
 * are shared steps. Opening the dashboard waits for the introduction, and continuing waits until
 * the server has recorded one more popup response. The gate helpers load the gate under its
 * container and submit a password through its field. Tests read results from frames run by the
 * player, calls posted to the server, messages the recorder received and URLs the application
 * opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Fonts.V1;
using CYDAVIK.ParentDashboard.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.UnityAudio.V1;
using GAF.Core;
using Newtonsoft.Json.Linq;
using Server;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PagesTests : HostTest
{
    // The parent password the server stand-in accepts, from its data.
    static readonly string Password = (string)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Server", "Data", "parent.json")))["password"];

    // A tappable part of the page, by name.
    static GameObject Handler(string name)
    {
        // First throws if no handler has the name, so a renamed or missing button fails at the
        // lookup rather than at a later assertion.
        return Object.FindObjectsOfType<CYDAVIK.PointerEventHandler>().First(h => h.name == name).gameObject;
    }

    static void OpenDashboardAtItsIntroduction()
    {
        // Placing the home loader is the only step taken; the second argument to RunUntil bounds
        // how long the wait may go on.
        Host.Place<ParentDashboardHomeLoader>();
        Assert.True(Player.RunUntil(() => Object.FindObjectOfType<ParentIntroduction>() != null, 60));
    }

    // The parent taps the introduction's continue button; the server hears of it before the test goes on.
    static void ContinueFromIntroduction()
    {
        // The count is taken before the click and the wait needs it to grow, so responses posted
        // by earlier visits cannot satisfy the check.
        int responded = BackendServer.Posted("/api/popup_respond").Count;
        Click(Object.FindObjectOfType<ParentIntroduction>().transform.Find("Content/ContinueButton").gameObject);
        Player.Frame();
        Assert.True(Player.RunUntil(() => BackendServer.Posted("/api/popup_respond").Count > responded, 10));
    }

    // The gate as the parent area's scene holds it, under its container.
    static ParentDashboardPassword LoadPasswordGate()
    {
        // The container must exist before the loader runs; the assertion below checks that the
        // gate ended up parented under an object with this name.
        new GameObject("ParentDashboardPasswordContainer");
        Host.Place<ParentDashboardPasswordLoader>();
        Player.Frame();
        Assert.Equal("ParentDashboardPasswordContainer", ParentDashboardPassword.instance.transform.parent.name);
        return ParentDashboardPassword.instance;
    }

    static GameObject ErrorMessage(ParentDashboardPassword gate)
    {
        // The error message's GameObject is returned so callers can read its activeSelf, which is
        // what shows or hides it.
        return gate.GetComponentByName<TextMeshProUGUI>("ErrorMessage").gameObject;
    }

    static void Continue(ParentDashboardPassword gate, string password)
    {
        InputField field = gate.GetComponentByName<InputField>("PasswordInputField");
        // Typing sets the field directly. The assertions after the click expect the gate to empty
        // the field on submit and to show the loading indicator while the server answers.
        field.text = password;
        Click(gate.GetComponentByName<Button>("ContinueButton").gameObject);
        Assert.Equal(string.Empty, field.text);
        Assert.True(LoadingIndicatorHandler.instance.transform.Find(LoadingIndicatorHandler.INDICATOR_NAME).gameObject.activeSelf);
    }

    [Fact]
    public void DashboardShowsItsIntroductionOnceThenTheHome()
    {
        OpenDashboardAtItsIntroduction();
        ParentIntroduction intro = Object.FindObjectOfType<ParentIntroduction>();
        LocalizedGraphicsReferencer graphics = Object.FindObjectOfType<LocalizedGraphicsReferencer>();
        // The introduction's picture must be the referencer's second asset, as an override sprite,
        // not its first.
        Assert.Same(graphics.assets[1], intro.transform.Find("Content/Picture").GetComponent<Image>().overrideSprite);
        Assert.Null(Object.FindObjectOfType<ParentDashboardHome>());
        Assert.Null(GameObject.Find("ParentDashboardHomeAdditionalContent(Clone)"));

        ContinueFromIntroduction();
        // Unity's overloaded == reports destroyed objects as null, so this checks that both the
        // introduction and the graphics referencer were destroyed by continuing.
        Assert.True(intro == null && graphics == null);
        Assert.NotNull(Object.FindObjectOfType<ParentDashboardHome>());
        Assert.NotNull(GameObject.Find("ParentDashboardHomeAdditionalContent(Clone)"));
        // The last popup_respond call carries its arguments as a JSON string, so it is parsed
        // again to read which popup was answered.
        Assert.Equal("parent_announcement", (string)JObject.Parse(BackendServer.Posted("/api/popup_respond").Last()["arguments"])["popup"]);

        // The next visit: the scene's loader starts again.
        Host.Place<ParentDashboardHomeLoader>();
        // The first home is still there, so a second loader run yields two homes; no introduction
        // appears this time, so it is shown only on the first visit.
        Assert.True(Player.RunUntil(() => Object.FindObjectsOfType<ParentDashboardHome>().Length == 2, 10));
        Assert.Null(Object.FindObjectOfType<ParentIntroduction>());
        Assert.Empty(Player.exceptions);
    }

    [Fact]
    public void DashboardButtonsGoWhereTheirCodeSendsThem()
    {
        OpenDashboardAtItsIntroduction();
        ContinueFromIntroduction();
        Recorder recorder = Recorder.Create();
        // The first child of Viewport is expected to be 350 high at the default screen; on the
        // phone screen the same child is 640.
        Assert.Equal(350f, ((RectTransform)GameObject.Find("Viewport").transform.GetChild(0)).sizeDelta.y);

        Click(Handler("LanguageToggle"));
        Player.Frames(2);
        // One tap switches the current language to zh_CN. The loading indicator stays hidden, and
        // the toggle's target graphic becomes its EN background while the CN one is inactive.
        Assert.Equal(Language.zh_CN, TranslationManager.instance.currentLanguage);
        Assert.False(LoadingIndicatorHandler.instance.transform.Find(LoadingIndicatorHandler.INDICATOR_NAME).gameObject.activeSelf);
        Button toggle = Handler("LanguageToggle").GetComponentInChildren<Button>();
        Assert.Same(toggle.transform.Find("ImageBG_EN").GetComponent<Image>(), toggle.targetGraphic);
        Assert.False(toggle.transform.Find("ImageBG_CN").gameObject.activeSelf);

        // Each tuple holds the handler to tap, the page suffix expected on the webview URL and the
        // header colour expected on the popup.
        var popups = new[] { ("ProgressTracker", "progress_tracking", new Color32(0xfa, 0xb0, 0x00, 255)), ("TutorIQ", "tutoriq", new Color32(0x00, 0xa7, 0xfe, 255)),
            ("TermsAndConditions", "terms_and_conditions", new Color32(0x4d, 0x99, 0xe0, 255)), ("PrivacyPolicy", "privacy_policy", new Color32(0x4d, 0x99, 0xe0, 255)) };
        foreach (var (button, page, colour) in popups)
        {
            Click(Handler(button));
            GameObject popup = GameObject.Find("ParentWebviewPopup(Clone)");
            Assert.Equal(colour, (Color32)popup.transform.Find("Header").GetComponent<Image>().color);
            Assert.Equal("https://www.dalnetia.com/html5/parents/" + page, UnityWebviewController.instance.m_Webview.url);
            // DestroyImmediate removes the popup now. A deferred Destroy would leave it findable,
            // and the next Find could return the previous popup instead of the new one.
            Object.DestroyImmediate(popup);
        }

        Click(Handler("WeChat"));
        Assert.NotNull(GameObject.Find("WeChatPage(Clone)"));
        Click(Handler("Weibo"));
        Click(Handler("Videos"));
        // Two of the handlers open external URLs in tap order; a third only instantiates a page
        // and opens nothing.
        Assert.Equal(new[] { "http://www.weibo.com/exampleaccount", "http://i.youku.com/i/EXAMPLECHANNEL" }, Application.openedUrls);
        Click(Handler("Settings"));
        Click(Handler("BackButton"));
        // Settings and BackButton each send a LoadSceneSC, and the recorder keeps them in the
        // order sent.
        Assert.Equal(new[] { "ParentSettings", "StudentHomepageMain" }, recorder.received.OfType<LoadSceneSC>().Select(c => c.m_scene));
    }

    [Fact]
    public void OnThePhoneTheGateLocksTheHomeAfterTenIdleMinutesAndOpensOnTheRightPassword()
    {
        // A 1334 by 750 screen at 326 dpi is what selects the _phone prefabs checked by name
        // below.
        Player.SetScreen(1334, 750, 326);
        ParentDashboardPassword gate = LoadPasswordGate();
        Assert.Equal("Password_phone(Clone)", gate.name);
        OpenDashboardAtItsIntroduction();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal("ParentsIntroduction_phone(Clone)", Object.FindObjectOfType<ParentIntroduction>().name);
        ContinueFromIntroduction();
        Assert.Equal("ParentsHome_phone(Clone)", Object.FindObjectOfType<ParentDashboardHome>().name);
        Assert.Equal(640f, ((RectTransform)GameObject.Find("Viewport").transform.GetChild(0)).sizeDelta.y);
        Recorder recorder = Recorder.Create();
        // Forty-five frames of ordinary use leave the gate hidden, with its canvas disabled.
        Player.Frames(45);
        Assert.False(gate.IsPopupActive || gate.GetComponent<Canvas>().enabled);

        // Moving the last focus time ten minutes back makes the idle period reached, so the gate
        // opens within the wait's bound.
        ParentDashboardPassword.m_lastFocusTime = DateTime.Now.AddMinutes(-10);
        Assert.True(Player.RunUntil(() => gate.IsPopupActive, 40));
        Assert.True(gate.GetComponent<Canvas>().enabled && gate.GetComponent<GraphicRaycaster>().enabled);
        // The webview is disabled while the gate shows; after the right password it is enabled
        // again.
        Assert.False(UnityWebviewController.instance.m_Webview.enabled);
        // While it shows, the gate takes the taps meant for the home.
        Assert.All(new[] { "Videos", "ProgressTracker" }, name => Assert.Same(gate.transform.Find("Panel").gameObject, HitAt(ScreenRect(Handler(name).transform).center)));

        // An empty field is sent as it is, and the server does not take it; nor a wrong password.
        GameObject indicator = LoadingIndicatorHandler.instance.transform.Find(LoadingIndicatorHandler.INDICATOR_NAME).gameObject;
        Continue(gate, string.Empty);
        // An empty password is still submitted, and the reply shows the error message.
        Assert.True(Player.RunUntil(() => ErrorMessage(gate).activeSelf, 10));
        Continue(gate, Password + "x");
        // For a wrong password the check is that the indicator clears and the gate stays up.
        Assert.True(Player.RunUntil(() => !indicator.activeSelf, 10));
        Assert.True(gate.IsPopupActive);

        Continue(gate, Password);
        Assert.True(Player.RunUntil(() => !gate.IsPopupActive, 10));
        Assert.True(ParentDashboardPassword.m_isUserLoggedAndActive);
        Assert.False(ErrorMessage(gate).activeSelf || gate.GetComponent<Canvas>().enabled || indicator.activeSelf);
        Assert.True(UnityWebviewController.instance.m_Webview.enabled);
        Click(Handler("Videos"));
        // Only one URL is listed, since the earlier hit tests did not tap and this is the first
        // Videos tap in this test.
        Assert.Equal(new[] { "http://i.youku.com/i/EXAMPLECHANNEL" }, Application.openedUrls);

        ParentDashboardPassword.m_lastFocusTime = DateTime.Now.AddMinutes(-10);
        // Going idle again reopens the gate after a successful login.
        Assert.True(Player.RunUntil(() => gate.IsPopupActive, 40));
        Click(gate.GetComponentByName<Button>("BackButton").gameObject);
        // Single requires exactly one scene load, the gate's back button, since the recorder was
        // created after the dashboard opened.
        Assert.Equal("StudentHomepageMain", recorder.received.OfType<LoadSceneSC>().Single().m_scene);
        Assert.Empty(Player.exceptions);
    }

    // The farm page as its bundle gives it.
    static GameObject FarmPage()
    {
        GameObject farm = null;
        // The farm is read straight after the call, so the callback must already have run by then;
        // otherwise the caller gets null.
        BundleStorage.instance.GetInstantiatedGameObject("FarmLandingPage", (ok, obj, request) => farm = obj, null, null);
        return farm;
    }

    [Fact]
    public void FarmPageStartsTheFarmerWithItsVoiceAndRewindsWhenDisabled()
    {
        GameObject farm = FarmPage();
        GAFMovieClip farmer = farm.GetComponentInChildren<GAFMovieClip>();
        // The farmer does not start at once; he starts together with his voice sound within the
        // bound.
        Assert.False(farmer.isPlaying());
        Assert.True(Player.RunUntil(() => farmer.isPlaying(), 30));
        Assert.True(GameObject.Find("[~Sound2D] farm_landing_farmer_vo").GetComponent<AudioSource>().isPlaying);
        Player.Frames(5);
        // Five more frames advance the clip to frame 5 or later while it plays.
        Assert.True(farmer.isPlaying() && farmer.getCurrentFrameNumber() >= 5);

        UnityAudioPlayerController.instance.StopSound("farm_landing_farmer_vo");
        // Stopping the voice halts the farmer at his current frame. Deactivating the page then
        // rewinds him to frame 0.
        Assert.False(farmer.isPlaying());
        Assert.NotEqual(0u, farmer.getCurrentFrameNumber());
        farm.transform.Find("Page").gameObject.SetActive(false);
        Assert.Equal(0u, farmer.getCurrentFrameNumber());
    }

    [Fact]
    public void FarmerGoesOnWhenAnotherContentSoundPlaysAfterHisVoiceEnded()
    {
        GAFMovieClip farmer = FarmPage().GetComponentInChildren<GAFMovieClip>();
        Assert.True(Player.RunUntil(() => farmer.isPlaying(), 30));
        AudioSource voice = GameObject.Find("[~Sound2D] farm_landing_farmer_vo").GetComponent<AudioSource>();
        // The voice is left to end by itself; the farmer keeps playing after it.
        Assert.True(Player.RunUntil(() => !voice.isPlaying, 40));
        Assert.True(farmer.isPlaying());

        // The sound is preloaded and given a frame before it plays; it is a CONTENT_AUDIO sound,
        // like the voice, and must not stop the farmer.
        UnityAudioPlayerController.instance.PreloadSound(AudioTests.Config("moo", AudioGroupType.CONTENT_AUDIO, 1f));
        Player.Frame();
        UnityAudioPlayerController.instance.PlaySoundById("moo");
        Player.Frame();
        Assert.True(farmer.isPlaying());
    }

    [Fact]
    public void TimeLeftPopupShowsTheTimeAndItsButtonsAskForThePassword()
    {
        Recorder recorder = Recorder.Create();
        // The shell opens the popup with its readable labels, then sends the minutes left.
        Func<UserTimeLimitTimeLeftPopup> open = () =>
        {
            GameObject prefab = (GameObject)Resources.Load("Popups/UserTimeLimitTimeLeftPopup");
            var window = Object.Instantiate(prefab, UILayer.Find().transform, false).GetComponent<UserTimeLimitTimeLeftPopup>();
            // The three labels are for the adjust, turn-off and forgot-password buttons; the first
            // is checked on the adjust button below.
            window.InitAndShowWidow("Time Left", "Time left today", string.Empty, null, new List<string> { "Adjust", "Turn off", "Forgot password?" }, null);
            return window;
        };
        Func<Component, string, GameObject> child = (window, path) => window.transform.Find("Content/UIPanel/" + path).gameObject;

        UserTimeLimitTimeLeftPopup popup = open();
        // Opening the popup sends exactly one request for the time left.
        Assert.Single(recorder.received.OfType<RequestUserTimeLeftSC>());
        Assert.Equal("Adjust", child(popup, "Footer/AdjustTimeLimitButton").GetComponentInChildren<Text>().text);
        TMP_Text time = child(popup, "SectionText").GetComponent<TMP_Text>();
        Transmitter.instance.Send(new ResponseUserTimeLeftSC(65));
        // 65 minutes is shown as 60 + 5, i.e. "1 hr 5 min"; 30 stays in minutes only.
        Assert.Equal("1 hr 5 min", time.text);
        Transmitter.instance.Send(new UserTimeLimitTimeLeftSC(30));
        Assert.Equal("30 min", time.text);
        TranslationManager.instance.ToggleLanguage_parent_dashboard();
        // Toggling to the parent dashboard's other language rewrites the same 30 minutes in
        // Chinese without a new message.
        Assert.Equal("30分钟", time.text);

        InputField field = child(popup, "PasswordInputField").GetComponent<InputField>();
        // The footer blocker covers the buttons while the field is empty and hides once any text
        // is typed.
        Assert.True(child(popup, "Footer/Blocker").activeSelf);
        field.text = "wrong";
        Assert.False(child(popup, "Footer/Blocker").activeSelf);
        Click(child(popup, "Footer/AdjustTimeLimitButton"));
        Assert.True(Player.RunUntil(() => child(popup, "ErrorText").activeSelf, 10));
        // The wrong password is posted as typed to the validate endpoint, and the popup shows its
        // error text.
        Assert.Equal("wrong", (string)JObject.Parse(BackendServer.Posted("/api/parent_validate_password").Last()["arguments"])["password"]);
        Click(child(popup, "ForgotPasswordButton"));
        Assert.Equal(new[] { "https://www.dalnetia.cn/reset-password" }, Application.openedUrls);

        field.text = Password;
        Click(child(popup, "Footer/AdjustTimeLimitButton"));
        // The right password closes this popup and opens the extend-time popup.
        Assert.True(Player.RunUntil(() => popup == null, 10));
        Assert.NotNull(Object.FindObjectOfType<UserTimeLimitExtendTimePopup>());

        popup = open();
        child(popup, "PasswordInputField").GetComponent<InputField>().text = Password;
        Click(child(popup, "Footer/DisableTimeLimitButton"));
        Assert.True(Player.RunUntil(() => popup == null, 10));
        // The disable button opens the confirmation popup, which records this popup's type as its
        // caller.
        Assert.Equal(typeof(UserTimeLimitTimeLeftPopup), Object.FindObjectOfType<UserTimeLimitDisableTimeLimitConfirmationPopup>().callerType);
    }

    [Fact]
    public void FontHolderLoadsTheFontBundleAndMarksAFailedLoad()
    {
        FontHolder fonts = new FontHolder("DefaultFonts", "Fonts");
        // Every flag is checked right after the call, so the load completes synchronously here.
        fonts.PreloadFont();
        Assert.True(fonts.m_isFontLoaded && !fonts.m_isLoading && !fonts.m_isLoadingFailed);
        // Keys come back in this order; TMP font assets are keyed with an " SDF" suffix.
        Assert.Equal(new[] { "Arial", "NotoSansSC" }, fonts.fontsDict.Keys);
        Assert.Same(Object.FindObjectOfType<FontContainer>().m_fonts[0], fonts.fontsDict["Arial"]);
        Assert.Equal(new[] { "Arial SDF", "NotoSansSC SDF" }, fonts.fontAssetsDict.Keys);

        FontHolder missing = new FontHolder("Missing", "Fonts");
        missing.PreloadFont();
        // A bundle that cannot be found ends with only the failed flag set and no font dictionary.
        Assert.True(missing.m_isLoadingFailed);
        Assert.False(missing.m_isFontLoaded || missing.m_isLoading);
        Assert.Null(missing.fontsDict);
    }
}
