// Stand-in for the app's web backend and the Facebook Graph endpoint: an HttpListener on this machine that answers each call from its request and its data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class BackendServer
    {
        static HttpListener s_listener;
        static long s_nextGameResultId = 1000;
        static readonly HashSet<long> s_openGames = new HashSet<long>();
        // The announcements the parent has responded to; a new run of the player starts with none.
        static readonly HashSet<string> s_respondedPopups = new HashSet<string>();

        // What the app posted: each request's path and form fields, in order.
        static readonly List<KeyValuePair<string, Dictionary<string, string>>> requests = new List<KeyValuePair<string, Dictionary<string, string>>>();

        static string DataFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Server", "Data"); }
        }

        // Starts listening at the root URL (for example "http://127.0.0.1:8765/") once; later calls do nothing.
        public static void Start(string rootUrl)
        {
            if (s_listener != null)
            {
                return;
            }
            UnityEngine.StandIn.Player.ResetHook += () =>
            {
                lock (s_respondedPopups)
                {
                    s_respondedPopups.Clear();
                }
            };
            s_listener = new HttpListener();
            s_listener.Prefixes.Add(rootUrl);
            s_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static List<Dictionary<string, string>> Posted(string pathEnd)
        {
            lock (requests)
            {
                return requests.Where(r => r.Key.EndsWith(pathEnd)).Select(r => r.Value).ToList();
            }
        }

        static void Serve()
        {
            while (s_listener.IsListening)
            {
                HttpListenerContext context = s_listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    Write(context, Encoding.UTF8.GetBytes(e.Message), "text/plain");
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string root = "http://" + context.Request.Url.Authority + "/";
            if (context.Request.HttpMethod == "GET")
            {
                string file = Path.Combine(DataFolder, Uri.UnescapeDataString(path.TrimStart('/')));
                if (!File.Exists(file))
                {
                    context.Response.StatusCode = 404;
                    Write(context, new byte[0], "text/plain");
                    return;
                }
                Write(context, File.ReadAllBytes(file), "application/octet-stream");
                return;
            }
            Dictionary<string, string> form = ReadForm(context.Request);
            lock (requests)
            {
                requests.Add(new KeyValuePair<string, Dictionary<string, string>>(path, form));
            }
            object answer;
            if (path == "/")
            {
                answer = Enumerate(root, form);
            }
            else if (path.StartsWith("/api/"))
            {
                answer = Api(path.Substring(5), form);
            }
            else if (path.EndsWith("/activities"))
            {
                answer = new { success = true };
            }
            else
            {
                context.Response.StatusCode = 404;
                answer = new { success = false };
            }
            Write(context, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer)), "application/json");
        }

        static void Write(HttpListenerContext context, byte[] body, string type)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                form[Uri.UnescapeDataString(parts[0].Replace('+', ' '))] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : string.Empty;
            }
            return form;
        }

        static JObject Data(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(DataFolder, name)));
        }

        // The resource list: this server's endpoints and domains, and the kill-switch prompts for the device that asks.
        static object Enumerate(string root, Dictionary<string, string> form)
        {
            string device;
            form.TryGetValue("device", out device);
            JObject killSwitch = Data("killswitch.json");
            Func<string, JArray> prompts = key => new JArray(((JArray)killSwitch[key]).Where(p => (string)p["device"] == device));
            string[] endpoints = { "user_start_activity", "user_end_activity", "user_start_user_art_activity", "user_cancel_activity", "activity_get_type", "analytics_log_events",
                "parent_validate_password", "homepage_build_parent", "popup_respond", "unity_get_assets", "activitygroup_getactivityinfo", "animal_get_info" };
            return new
            {
                success = true,
                payload = new
                {
                    token = Guid.NewGuid().ToString("N"),
                    content_hash = "",
                    server_timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    api_endpoints = endpoints.ToDictionary(e => e, e => root + "api/" + e),
                    api_domains = new Dictionary<string, string>
                    {
                        { "cdn_content_root_url", root + "cdn/" },
                        { "userart_root_url", root + "userart" }
                    },
                    action = new { message = new { inform = prompts("inform"), restrict = prompts("restrict") } },
                    store = new Dictionary<string, string>(),
                    tracker_cookie = new { name = "tracker", value = device ?? "", expire = 0, path = "/", domain = "", secure = false }
                },
                layout = new object[0]
            };
        }

        static object Fail(string error)
        {
            return new { success = false, error = error };
        }

        // The activity, parent, classroom, animal and asset calls: each reads its "arguments" JSON.
        static object Api(string endpoint, Dictionary<string, string> form)
        {
            string argumentsJson;
            if (!form.TryGetValue("arguments", out argumentsJson))
            {
                return endpoint == "analytics_log_events" ? new { success = true } : Fail("no arguments");
            }
            JToken arguments = JToken.Parse(argumentsJson);
            JObject catalogue = Data("activities.json");
            JObject parent = Data("parent.json");
            switch (endpoint)
            {
                case "parent_validate_password":
                    return new { success = true, payload = new { valid = (string)arguments["password"] == (string)parent["password"] } };
                case "homepage_build_parent":
                    lock (s_respondedPopups)
                    {
                        return new { success = true, payload = new { show_dashboard_intro = parent["announcements"].Any(a => !s_respondedPopups.Contains((string)a)) } };
                    }
                case "popup_respond":
                    lock (s_respondedPopups)
                    {
                        s_respondedPopups.Add((string)arguments["popup"]);
                    }
                    return new { success = true, payload = new { } };
                case "unity_get_assets":
                    JObject assets = Data("assets.json");
                    return new { success = true, payload = new { assets = arguments[0].Where(k => assets[(string)k] != null).ToDictionary(k => (string)k, k => assets[(string)k]) } };
                case "activitygroup_getactivityinfo":
                    // The arguments are the classroom item's: the group first, then "", the language and the grade.
                    JToken activities = Data("activitygroups.json")[(string)arguments[0] ?? ""];
                    if (activities == null)
                    {
                        return Fail("unknown activity group");
                    }
                    return new { success = true, payload = new { activities = activities } };
                case "animal_get_info":
                    return new { success = true, payload = Data("animals.json") };
                case "user_start_activity":
                case "activity_get_type":
                    string cid = (string)arguments["cid"];
                    if (string.IsNullOrEmpty(cid) || catalogue[cid] == null)
                    {
                        return Fail("unknown category id");
                    }
                    return new { success = true, payload = new { game_result_id = OpenGame(), engine_info = new { activity_info = new { type = (string)catalogue[cid], cid = cid } } } };
                case "user_start_user_art_activity":
                    string imagePath = (string)arguments["image_path"] ?? "";
                    if (imagePath != "" && !File.Exists(Path.Combine(DataFolder, "userart", imagePath.TrimStart('/'))))
                    {
                        return Fail("no such picture");
                    }
                    return new
                    {
                        success = true,
                        payload = new
                        {
                            game_result_id = OpenGame(),
                            engine_info = new
                            {
                                activity_info = new { type = (string)arguments["activity_type"] },
                                content_info = new { background_image_path = imagePath, background_music_paths = new string[0] }
                            }
                        }
                    };
                case "user_cancel_activity":
                case "user_end_activity":
                    long id = (long)arguments["game_result_id"];
                    lock (s_openGames)
                    {
                        if (!s_openGames.Remove(id))
                        {
                            return Fail("no such game");
                        }
                    }
                    return new { success = true, payload = new { game_result_id = id } };
            }
            return Fail("unknown endpoint");
        }

        static long OpenGame()
        {
            long id = Interlocked.Increment(ref s_nextGameResultId);
            lock (s_openGames)
            {
                s_openGames.Add(id);
            }
            return id;
        }
    }
}
