/*
 * Tests the app's web-service layer against a local backend and then reads back what the backend
 * received through BackendServer.Posted. Each test drives the app through its own calls, Synapse
 * commands, scene loads or UI events. It pumps frames with Player so that asynchronous work can
 * finish. Call turns callback-style requests into a blocking call that returns the answer. Several
 * tests read the last or only post on a path, because posts from other tests may already be
 * recorded. Some tests also change global state, such as the Facebook app id or the loaded scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYDAVIK.Analytics.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.DalneTia.Activities.V1;
using CYDAVIK.DalneTia.Debugger.V1;
using CYDAVIK.DalneTia.Facebook;
using CYDAVIK.StudentHomepage.V1;
using CYDAVIK.Test.V1;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class WebServicesTests : HostTest
{
    /// <summary>
    /// The callback stores the answer and raises done, and RunUntil pumps frames until done is set
    /// or the limit of 10 runs out. The assert fails the test if a request never calls back. A null
    /// answer passed to the callback comes back as null, and the null-answer asserts below depend
    /// on that.
    /// </summary>
    static T Call<T>(System.Action<System.Action<T>> request) where T : class
    {
        T answer = null;
        bool done = false;
        request(r => { answer = r; done = true; });
        Assert.True(Player.RunUntil(() => done, 10));
        return answer;
    }

    [Fact]
    public void StartUpEnumeratesDomainsAndKillSwitch()
    {
        Player.RunUntil(() => WebServicesWrapper.instance.resourceEnumerateData != null, 10);
        WebServicesWrapper wrapper = WebServicesWrapper.instance;
        string root = (string)JObject.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, WebServicesWrapper.SETTINGS_FILE)))["root_url"];
        Assert.Equal(root + "cdn/", wrapper.GetDomainWithKey(WebServicesWrapper.DomainKey.CdnContentRootUrl));
        Assert.Equal("https://www.dalnetia.com/", wrapper.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl));
        // Single also checks that there is exactly one informative kill-switch prompt.
        var prompt = wrapper.resourceEnumerateData.m_actionData.killSwitchData.informative.Single();
        Assert.Equal("android", prompt.m_device);
        Assert.Equal(1f, prompt.m_apiVersion);
        Assert.Empty(wrapper.resourceEnumerateData.m_actionData.killSwitchData.restrictive);
    }

    [Fact]
    public void ActivityCallsSendTheirArgumentsAndGetTypedAnswers()
    {
        ActivityApiHandler api = new ActivityApiHandler();
        // The arguments checked below show how the request is rewritten. Only the first
        // comma-separated part of cid, "1001", is sent. The non-numeric lessonid "x" is sent as
        // lesson_id 0, and level "3" is sent as the integer 3.
        var start = Call<CYDAVIKWebServicesResponse<StartPuzzleActivityPayload<JigsawLevel>>>(cb =>
            api.StartActivity(new Dictionary<string, string> { { "cid", "1001,4,5" }, { "lessonid", "x" }, { "level", "3" } }, cb));
        Assert.True(start.m_success);
        Assert.Equal("jigsaw", start.m_payload.m_engineInfo.m_activityInfo.m_type);
        // Last takes the newest post, because earlier tests may have posted to the same path.
        var sent = BackendServer.Posted("/api/user_start_activity").Last();
        Assert.Equal("android", sent["Platform"]);
        JObject arguments = JObject.Parse(sent["arguments"]);
        Assert.Equal("1001", (string)arguments["cid"]);
        Assert.Equal(0, (int)arguments["lesson_id"]);
        Assert.Equal(3, (int)arguments["level"]);

        var art = Call<CYDAVIKWebServicesResponse<JObject>>(cb =>
            api.StartFreeDrawFromUserArt(new Dictionary<string, string> { { "imgurl", "/pic.png" } }, cb));
        Assert.Equal("/pic.png", (string)art.m_payload["engine_info"]["content_info"]["background_image_path"]);
        var jigsaw = Call<CYDAVIKWebServicesResponse<JObject>>(cb => api.StartJigsawFromUserArt(new Dictionary<string, string>(), cb));
        Assert.Equal("jigsaw", (string)jigsaw.m_payload["engine_info"]["activity_info"]["type"]);

        // The game result id from the start answer identifies the activity to end and to cancel.
        long game = start.m_payload.m_gameResultId;
        // The keys are renamed and the values turned into numbers: custom_Points "7" is sent as
        // custom_points 7, and teachers_lessons_id "3" as teacher_lesson_id 3.
        var end = Call<CYDAVIKWebServicesResponse<JObject>>(cb =>
            api.EndActivity(game, new Dictionary<string, string> { { "custom_Points", "7" }, { "teachers_lessons_id", "3" } }, cb));
        Assert.True(end.m_success);
        JObject ended = JObject.Parse(BackendServer.Posted("/api/user_end_activity").Last()["arguments"]);
        Assert.Equal(7, (int)ended["custom_points"]);
        Assert.Equal(3, (int)ended["teacher_lesson_id"]);

        var cancel = Call<CYDAVIKWebServicesResponse<JObject>>(cb => api.CancelActivity(game, new Dictionary<string, string>(), cb));
        Assert.False(cancel.m_success);

        // Without a category id or any parameters nothing is sent, and the answer is null as for a failed request.
        int posted = BackendServer.Posted("/api/user_start_activity").Count + BackendServer.Posted("/api/user_end_activity").Count + BackendServer.Posted("/api/user_cancel_activity").Count;
        Assert.Null(Call<CYDAVIKWebServicesResponse<JObject>>(cb => api.StartActivity(new Dictionary<string, string> { { "level", "2" } }, cb)));
        Assert.Null(Call<CYDAVIKWebServicesResponse<JObject>>(cb => api.EndActivity(game, null, cb)));
        Assert.Null(Call<CYDAVIKWebServicesResponse<JObject>>(cb => api.CancelActivity(game, null, cb)));
        // The summed post count across all three endpoints must be the same as before the three
        // null-answer calls.
        Assert.Equal(posted, BackendServer.Posted("/api/user_start_activity").Count + BackendServer.Posted("/api/user_end_activity").Count + BackendServer.Posted("/api/user_cancel_activity").Count);
    }

    [Fact]
    public void AnalyticsEventsCarryThePageOfTheSceneLoaded()
    {
        // Before any scene is loaded, area and page hold only their prefixes, with nothing after
        // them.
        BaseEventLogPayload before = AnalyticsTranslator.instance.GetBaseEventLogPayloadForActivities(new Dictionary<string, string>());
        Assert.Equal(new[] { "native ", "html5 member::" }, new[] { before.m_area, before.m_page });

        // The frame lets the scene requested through the Synapse command finish loading before the
        // button is pressed.
        Transmitter.instance.Send(new LoadSceneSC("StudentHomepageMain"));
        Player.Frame();
        // A pointer-up on a new level-selector button queues an analytics event, which is not
        // posted yet.
        ExecuteEvents.Execute(new GameObject("CN").AddComponent<CNLevelSelectorButtonBehaviour>().gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        // Starting an activity sends the waiting events first.
        Call<CYDAVIKWebServicesResponse<JObject>>(cb => new ActivityApiHandler().StartActivity(new Dictionary<string, string> { { "cid", "1001" } }, cb));
        // Single checks that the batch held only the one queued event.
        JObject sent = (JObject)JArray.Parse(BackendServer.Posted("/api/analytics_log_events").Last()["events"]).Single();
        Assert.Equal("@cnLevelSelect:openPopup:manual", (string)sent["parameters"]["event"]);
        Assert.Equal("native StudentHomepageMain", (string)sent["area"]);
        Assert.Equal("html5 member::StudentHomepageMain", (string)sent["page"]);

        // Each row gives a scene name, then the expected area, then the expected page. For "native
        // member::home", the area keeps what follows "::" after "native ", giving "native home".
        // The page appends the scene name without its leading "native", giving "html5 member::
        // member::home".
        var rewritten = new[]
        {
            new[] { "native member::home", "native home", "html5 member:: member::home" },
            new[] { "native non-member::games", "native games", "html5 member:: non-member::games" },
        };
        foreach (string[] row in rewritten)
        {
            // Loading through SceneManager skips the Synapse command. The frame lets the load take
            // effect before the payload is read.
            SceneManager.LoadScene(row[0]);
            Player.Frame();
            BaseEventLogPayload payload = AnalyticsTranslator.instance.GetBaseEventLogPayloadForActivities(new Dictionary<string, string>());
            Assert.Equal(row[1], payload.m_area);
            Assert.Equal(row[2], payload.m_page);
        }
    }

    [Fact]
    public void FacebookEventIsPostedToTheGraphOnlyWithAnAppId()
    {
        // The baseline count lets the assert check that an empty app id causes no new post.
        int before = BackendServer.Posted("/activities").Count;
        AppData.FacebookAppID = "";
        FacebookManager.LogEventOnlyName("Rated");
        Player.Frames(2);
        Assert.Equal(before, BackendServer.Posted("/activities").Count);
        // The finally block puts back the empty app id, so later tests do not post to the graph.
        try
        {
            AppData.FacebookAppID = "4242";
            FacebookManager.LogEventOnlyName("Rated");
            Player.Frames(2);
        }
        finally
        {
            AppData.FacebookAppID = "";
        }
        Assert.Contains("Request sent successfully", string.Join("\n", Player.log));
        // The post path carries the app id, and the event name "Rated" is sent as fb_mobile_rate.
        var post = BackendServer.Posted("/v2.1/4242/activities").Single();
        Assert.Equal("CUSTOM_APP_EVENTS", post["event"]);
        Assert.Equal("com.example.app", post["bundle_id"]);
        Assert.Equal("fb_mobile_rate", (string)JArray.Parse(post["custom_events"])[0]["_eventName"]);
    }

    [Fact]
    public void TypedCategoryIdLoadsItsActivityScene()
    {
        // The recorder must exist before the click so that it captures the LoadSceneSC command.
        Recorder recorder = Recorder.Create();
        TestActivityCidCatch qa = TestActivityCidCatch.Create();
        qa.EnableButton();
        GameObject enter = qa.transform.Find("EnterButton").gameObject;
        qa.transform.Find("CidField").GetComponent<InputField>().text = "1001";
        Click(enter);
        Player.Frames(3);
        // Single checks that one click sends exactly one scene load.
        LoadSceneSC load = recorder.received.OfType<LoadSceneSC>().Single();
        Assert.Equal("JigsawMain", load.m_scene);
        Assert.Equal("1001", load.m_parameters["cid"]);
        // The typed category id is saved in PlayerPrefs, and the new instance created below shows
        // it again.
        Assert.Equal("1001", PlayerPrefs.GetString("TestActivityCidCatch.m_cidField"));

        // The loaded scene holds its own EventSystem.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        qa = TestActivityCidCatch.Create();
        qa.EnableButton();
        Assert.Equal("1001", qa.transform.Find("CidField").GetComponent<InputField>().text);
        // An empty category id loads nothing: the recorder still holds one load, and an error
        // naming type none is logged.
        qa.transform.Find("CidField").GetComponent<InputField>().text = "";
        Click(qa.transform.Find("EnterButton").gameObject);
        Player.Frames(3);
        Assert.Single(recorder.received.OfType<LoadSceneSC>());
        Assert.Contains("Error: Wrong response or unknown activity type=none", Player.log);
    }

    [Fact]
    public void DebuggerLoadsAndOpensOnAShake()
    {
        // Placing the wrapper also adds the shake handler. The panel is hidden first so the test
        // starts with it closed.
        GameObject wrapper = Host.Place<SRDebuggerWrapper>().gameObject;
        SRDebug.Instance.HideDebugPanel();
        Assert.NotNull(wrapper.GetComponent<OpenSRDebugOnShake>());
        // Two frames with no acceleration set must leave the panel closed.
        Player.Frames(2);
        Assert.False(SRDebug.Instance.IsDebugPanelVisible);
        // This reading has a magnitude of about 2.74, the square root of 6.25 + 0.25 + 1. One
        // frame at this reading opens the panel.
        Player.SetAcceleration(new Vector3(2.5f, 0.5f, -1f));
        Player.Frame();
        Assert.True(SRDebug.Instance.IsDebugPanelVisible);
    }
}
