/*
 * Checks small device and UI scripts in a simulated player. Each test places components with Host,
 * advances frames with Player and then asserts on labels, screen state, animator flags or
 * transforms. Player.SetScreen and Player.SetPlatform set the screen size, DPI and platform the
 * scripts read. Host.Boot is called between two cases within one test, so the second case begins
 * on a new scene with the default screen.
 */
using System.Collections.Generic;
using CYDAVIK.Core.Platforms.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.Settings;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

public class DeviceAndSmallScriptsTests : HostTest
{
    [Fact]
    public void DisplaySizeLabelsTellTabletFromPhone()
    {
        // On the default screen, which the next test shows is 4:3, the script reports a 9.7 inch
        // diagonal at 264 DPI and calls that a tablet.
        TestDisplaySize tablet = Host.Place<TestDisplaySize>();
        Player.Frame();
        Assert.Equal("9.7 @264 DPI", tablet.screenSizeLabel.text);
        Assert.Equal("Tablet (or Larger)", tablet.deviceTypeLabel.text);

        Host.Boot();
        // A 1334x750 screen has a diagonal of about 1530 pixels, and 1530 / 326 is about 4.7
        // inches, which the script labels a phone.
        Player.SetScreen(1334, 750, 326);
        TestDisplaySize phone = Host.Place<TestDisplaySize>();
        Player.Frame();
        Assert.Equal("Phone", phone.deviceTypeLabel.text);
    }

    [Fact]
    public void AspectAndWideScreenFollowTheScreen()
    {
        Assert.Equal(AspectRatio.STANDARD_4_3, QualityManager.GetAspect());
        Assert.False(QualityManager.IsWideScreen());
        Player.SetScreen(1334, 750, 326);
        // 1334 / 750 is about 1.779, close to 16/9 (about 1.778), so the screen counts as wide.
        Assert.Equal(AspectRatio.WIDE_16_9, QualityManager.GetAspect());
        Assert.True(QualityManager.IsWideScreen());
        // In portrait the ratio is 750 / 1334, about 0.56, which matches no aspect, so the result
        // is UNKNOWN and not wide.
        Player.SetScreen(750, 1334, 326);
        Assert.Equal(AspectRatio.UNKNOWN, QualityManager.GetAspect());
        Assert.False(QualityManager.IsWideScreen());
    }

    [Fact]
    public void PlatformStringPerPlatform()
    {
        // Both editors report "ios" and both standalone players report "standalone"; WebGL gets an
        // empty string.
        var expected = new Dictionary<RuntimePlatform, string>
        {
            { RuntimePlatform.Android, "android" },
            { RuntimePlatform.IPhonePlayer, "ios" },
            { RuntimePlatform.OSXEditor, "ios" },
            { RuntimePlatform.WindowsEditor, "ios" },
            { RuntimePlatform.OSXPlayer, "standalone" },
            { RuntimePlatform.WindowsPlayer, "standalone" },
            { RuntimePlatform.WebGLPlayer, "" },
        };
        foreach (var pair in expected)
        {
            Player.SetPlatform(pair.Key);
            Assert.Equal(pair.Value, PlatformInfo.GetPlatformAsString());
        }
    }

    [Fact]
    public void OrientationLocksPortraitOnPhoneAndLandscapeOnTablet()
    {
        // On a phone, autorotation is limited to portrait at once, but the orientation only reads
        // Portrait after two frames.
        Player.SetScreen(1334, 750, 326);
        OrientationManager.Instance.SetInitialOrientation();
        Assert.True(Screen.autorotateToPortrait);
        Assert.False(Screen.autorotateToLandscapeLeft);
        Player.Frames(2);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

        Host.Boot();
        // Starting in portrait on the default tablet screen, the manager turns to LandscapeLeft at
        // once. Two frames later it hands back to AutoRotation with only landscape allowed.
        Screen.orientation = ScreenOrientation.Portrait;
        OrientationManager.Instance.SetInitialOrientation();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Player.Frames(2);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.True(Screen.autorotateToLandscapeRight);
        Assert.False(Screen.autorotateToPortrait);
    }

    [Fact]
    public void SecondOrientationManagerRemovesOnlyItself()
    {
        OrientationManager first = OrientationManager.Instance;
        OrientationManager second = Host.Place<OrientationManager>();
        Player.Frame();
        // The first instance stays the singleton. The newcomer compares equal to null because its
        // component was destroyed, while its GameObject still exists, so only the component was
        // removed.
        Assert.Same(first, OrientationManager.Instance);
        Assert.True(second == null);
        Assert.True(second.gameObject != null);
    }

    [Fact]
    public void LanguageButtonFlipsTheLanguage()
    {
        PickerTestManager manager = Host.Place<PickerTestManager>();
        DontClickTheButton button = Host.Place<DontClickTheButton>();
        // One click gives zh_CN and a second gives en_US again, so each click swaps between the
        // two languages.
        button.Click();
        Assert.Equal(PickerTestManager.Language.zh_CN, manager.currentLanguage);
        button.Click();
        Assert.Equal(PickerTestManager.Language.en_US, manager.currentLanguage);
    }

    [Fact]
    public void BirthdayPanelTogglesOnlyFromSettledStates()
    {
        PickerTestManager manager = Host.Place<PickerTestManager>();
        Animator animator = manager.UserProfileAnimator;
        // While Opening plays, the toggle changes nothing. From StayClose it always sets IsOpen,
        // so a repeat does not close the panel; only a toggle from StayOpen clears the flag.
        animator.Play("Opening");
        manager.ToggleBirthdayButton();
        Assert.False(animator.GetBool("IsOpen"));
        animator.Play("StayClose");
        manager.ToggleBirthdayButton();
        Assert.True(animator.GetBool("IsOpen"));
        manager.ToggleBirthdayButton();
        Assert.True(animator.GetBool("IsOpen"));
        animator.Play("StayOpen");
        manager.ToggleBirthdayButton();
        Assert.False(animator.GetBool("IsOpen"));
    }

    [Fact]
    public void GizmoTurnsAboutZAsThePointerMovesAround()
    {
        TestGizmo gizmo = Host.Place<TestGizmo>();
        Player.Frame();
        // A drag that starts above the object turns it by the angle swept, as one from its right would.
        PointerEventData data = new PointerEventData(null) { position = new Vector2(0, 100) };
        ExecuteEvents.Execute(gizmo.gameObject, data, ExecuteEvents.beginDragHandler);
        data.position = new Vector2(-100, 0);
        ExecuteEvents.Execute(gizmo.gameObject, data, ExecuteEvents.dragHandler);
        Assert.Equal(90f, gizmo.transform.eulerAngles.z, 3);
        Assert.Equal(0f, gizmo.transform.eulerAngles.x, 3);
        ExecuteEvents.Execute(gizmo.gameObject, data, ExecuteEvents.endDragHandler);
    }

    [Fact]
    public void ModalBlockerTakesItsGrandparentsRect()
    {
        // Canvas sits between Layer and Blocker with its rect left at the default. Matching
        // Layer's 800x600 size and (400, 300) position shows the scaler reads two levels up, not
        // its parent.
        GameObject layer = new GameObject("Layer", typeof(RectTransform));
        RectTransform layerRect = (RectTransform)layer.transform;
        layerRect.sizeDelta = new Vector2(800, 600);
        layerRect.position = new Vector3(400, 300, 0);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.transform.SetParent(layer.transform, false);
        GameObject blocker = new GameObject("Blocker", typeof(RectTransform));
        blocker.transform.SetParent(canvas.transform, false);
        blocker.AddComponent<ModalBlockerScaler>();
        Player.Frame();
        RectTransform rect = (RectTransform)blocker.transform;
        Assert.Equal(new Vector2(800, 600), rect.sizeDelta);
        Assert.Equal(new Vector3(400, 300, 0), rect.position);
    }

    [Fact]
    public void MovieButtonsReadFromTheCommentsJson()
    {
        // The JSON keys are snake_case (activity_ids, activity_info, icontext), while the asserts
        // read activityIds, activityInfo and iconText, so this checks the name mapping.
        string json = "{\"activity_ids\":[\"0\",\"1\",\"2\",\"3\"],\"activity_info\":{"
            + "\"0\":{\"icon\":\"180_pause_0\",\"icontext\":\"180_pause_0_icontext\",\"url\":\"\",\"type\":\"Toggle\",\"sound\":\"\"},"
            + "\"1\":{\"icon\":\"180_pause_1\",\"icontext\":\"180_pause_1_icontext\",\"url\":\"\",\"type\":\"Rewind\",\"sound\":\"\"},"
            + "\"2\":{\"icon\":\"180_pause_2\",\"icontext\":\"180_pause_2_icontext\",\"url\":\"\",\"type\":\"Close\",\"sound\":\"\"},"
            + "\"3\":{\"icon\":\"180_pause_3\",\"icontext\":\"180_pause_3_icontext\",\"url\":\"\",\"type\":\"FullScreen\",\"sound\":\"\"}},"
            + "\"default_text_color\":\"A70063\"}";
        ButtonsInfo info = JsonConvert.DeserializeObject<ButtonsInfo>(json);
        Assert.Equal(4, info.activityIds.Count);
        Assert.Equal("180_pause_2_icontext", info.activityInfo["2"].iconText);
        Assert.Equal("FullScreen", info.activityInfo["3"].type);
        // Two calls return the same object, so MovieImages is built once and shared.
        Assert.Same(MovieImages.Get(), MovieImages.Get());
    }

    [Fact]
    public void PersistentSceneRecordsEachEnable()
    {
        PersistentScene scene = Host.Place<PersistentScene>();
        // The field is private and is read by reflection, so its name here must match
        // PersistentScene.
        var field = typeof(PersistentScene).GetField("m_lastEnabledTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // Right after placement the field reads 0.
        Assert.Equal(0f, (float)field.GetValue(scene));
        Player.Frames(30);
        scene.gameObject.SetActive(false);
        scene.gameObject.SetActive(true);
        // After 30 frames Time.time is past 0.9 s, so a value equal to Time.time proves the
        // re-enable wrote a new time and did not keep the initial 0.
        Assert.Equal(Time.time, (float)field.GetValue(scene));
        Assert.True(Time.time > 0.9f);
    }
}
