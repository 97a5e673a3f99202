// The start: boots what the app's first scene would hold, adds the entry component its argument names, runs frames and prints.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using CYDAVIK.Analytics.V1;
using CYDAVIK.DalneTia.Facebook;
using ELA.Analytics;
using Newtonsoft.Json.Linq;
using Server;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.DalneTia.Scenes;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;

public static class Host
{
    // The server stand-in, at the root URL of the app's settings; the Graph host is mapped to it.
    static void StartServer()
    {
        string settings = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, WebServicesWrapper.SETTINGS_FILE));
        Uri root = new Uri((string)JObject.Parse(settings)["root_url"]);
        BackendServer.Start(root.ToString());
        Player.MapHost("graph.facebook.com", root.Authority);
    }

    // What the first scene holds: a camera, an EventSystem, the UILayer and the app's singletons.
    public static void Boot()
    {
        StartServer();
        Player.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject uiLayer = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UILayer"));
        uiLayer.GetComponent<Canvas>().worldCamera = camera.GetComponent<Camera>();
        new GameObject("SceneLoader").AddComponent<ELASceneLoader>();
        new GameObject("SceneChecker").AddComponent<ELASceneChecker>();
        new GameObject("AnalyticsTranslator").AddComponent<ELAAnalyticsTranslator>();
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
        new GameObject("MWSDataCache").AddComponent<ELAMWSDataCache>();
        // Each scene holds an OrientationManager beside these; this one stays for all of them.
        GameObject orientation = new GameObject("OrientationManager");
        orientation.AddComponent<OrientationManager>();
        UnityEngine.Object.DontDestroyOnLoad(orientation);
        _ = LoadingIndicatorHandler.instance;
        _ = WindowsManager.instance;
        _ = UserDataManager.instance;
        _ = UnityWebviewController.instance;
        _ = WebServicesWrapper.instance;
        _ = AnalyticsReporter.instance;
    }

    public static Type FindType(string name)
    {
        Assembly app = typeof(ModalBlockerScaler).Assembly;
        return app.GetType(name) ?? app.GetTypes().FirstOrDefault(t => t.Name == name);
    }

    // Adds the component to a new object as the scene would have it: each unset serialized component field gets a child holding one.
    public static Component Place(Type type)
    {
        GameObject go = new GameObject(type.Name);
        go.SetActive(false);
        Component component = go.AddComponent(type);
        for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                if (serialized && typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.GetValue(component) == null)
                {
                    GameObject child = new GameObject(field.Name);
                    child.transform.SetParent(go.transform, false);
                    field.SetValue(component, field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
                }
            }
        }
        go.SetActive(true);
        return component;
    }

    public static T Place<T>() where T : Component
    {
        return (T)Place(typeof(T));
    }

    // Runs frames until the active objects, their texts and the log stay the same for a few frames.
    public static void Settle(int maxFrames = 600)
    {
        string last = null;
        int same = 0;
        for (int i = 0; i < maxFrames && same < 3; i++)
        {
            Player.Frame();
            string now = Describe() + Player.log.Count;
            same = now == last ? same + 1 : 0;
            last = now;
        }
    }

    // The active objects, indented by depth, with the texts they show.
    public static string Describe()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
        {
            Describe(root.transform, 0, text);
        }
        return text.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        text.Append(new string(' ', depth * 2)).Append(t.name);
        foreach (UnityEngine.UI.Text label in t.GetComponents<UnityEngine.UI.Text>())
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        foreach (TMPro.TMP_Text label in t.GetComponents<TMPro.TMP_Text>())
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        text.AppendLine();
        foreach (Transform child in t)
        {
            Describe(child, depth + 1, text);
        }
    }

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- <EntryComponent>");
            return 2;
        }
        Boot();
        Type type = FindType(args[0]);
        if (type == null)
        {
            Console.WriteLine("No component named " + args[0]);
            return 2;
        }
        Place(type);
        Settle();
        Console.WriteLine("== log");
        foreach (string line in Player.log)
        {
            Console.WriteLine(line);
        }
        Console.WriteLine("== active objects");
        Console.Write(Describe());
        return 0;
    }
}
