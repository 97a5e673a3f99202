/*
 * Turns loose string dictionaries of activity parameters into typed start, user-art, cancel and
 * end argument objects through their builders, and sends them to the web service. Each typed
 * request method serializes its argument to JSON under the single "arguments" key, calls
 * AnalyticsReporter.ForceSend, and passes the dictionary to WebClientBridge.Instance.SendRequest
 * with its endpoint name, whose callback gets the typed response. The dictionary overloads for
 * start, cancel and end hand null to the callback without sending when the builder step gives
 * null. GetActivityType forwards its dictionary as it is.
 */
using CYDAVIK.Analytics.V1;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CYDAVIK.DalneTia.Activities.V1
{
    public class ActivityApiHandler
    {
        /// <summary>
        /// Returns through the overload below; if args is null or lacks "cid", nothing is sent and
        /// the callback gets null, as for a failed request.
        /// </summary>
        public void StartActivity<T>(Dictionary<string, string> args, Action<T> callback) where T : WebServicesResponse
        {
            StartActivityArgument arg = BuildStartActivityArgs(args);
            if (arg == null)
            {
                callback(null);
                return;
            }
            StartActivity<T>(arg, callback);
        }

        /// <summary>
        /// Also adds a "Platform" key fixed to "android" beside "arguments", which the user-art,
        /// cancel and end requests do not add.
        /// </summary>
        public void StartActivity<T>(StartActivityArgument args, Action<T> callback) where T : WebServicesResponse
        {
            var parameters = new Dictionary<string, string>();
            parameters["arguments"] = args.ToJSONString();
            UnityEngine.Debug.LogWarning("Start Activity BI: " + parameters["arguments"]);
            String platform = "android";
            parameters["Platform"] = platform;
            // The _AnalyticsDone step runs straight after ForceSend returns; it does not wait on
            // any callback from it.
            AnalyticsReporter.instance.ForceSend();
            StartActivity_AnalyticsDone(parameters, callback);
        }

        void StartActivity_AnalyticsDone<T>(Dictionary<string, string> dict, Action<T> callback) where T : WebServicesResponse
        {
            WebClientBridge.Instance.SendRequest(WebClientBridge.USER_START_ACTIVITY, dict, callback);
        }

        /// <summary>
        /// The two user-art entry points differ only in the activity type given to the builder;
        /// neither checks for null, since BuildStartUserArtActivityArgs always returns a built
        /// argument.
        /// </summary>
        public void StartJigsawFromUserArt<T>(Dictionary<string, string> args, Action<T> callback) where T : WebServicesResponse
        {
            StartUserArtArgument arg = BuildStartUserArtActivityArgs(args, StartUserArtArgument.StartUserArtActivityType.jigsaw);
            StartUserArtActivity<T>(arg, callback);
        }

        public void StartFreeDrawFromUserArt<T>(Dictionary<string, string> args, Action<T> callback) where T : WebServicesResponse
        {
            StartUserArtArgument arg = BuildStartUserArtActivityArgs(args, StartUserArtArgument.StartUserArtActivityType.freedraw);
            StartUserArtActivity<T>(arg, callback);
        }

        public void StartUserArtActivity<T>(StartUserArtArgument args, Action<T> callback) where T : WebServicesResponse
        {
            var parameters = new Dictionary<string, string>();
            parameters["arguments"] = args.ToJSONString();
            UnityEngine.Debug.Log ("StartUserArtActivity args: " + parameters ["arguments"]);
            AnalyticsReporter.instance.ForceSend();
            StartUserArtActivity_AnalyticsDone(parameters, callback);
        }

        void StartUserArtActivity_AnalyticsDone<T>(Dictionary<string, string> dict, Action<T> callback) where T : WebServicesResponse
        {
            WebClientBridge.Instance.SendRequest(WebClientBridge.USER_START_USER_ART_ACTIVITY, dict, callback);
        }

        public void CancelActivity<T>(long gameResultId, Dictionary<string, string> parameters, Action<T> callback) where T : WebServicesResponse
        {
            CancelActivityArgument arg = BuildCancelActivityArgs(gameResultId, parameters);
            // Without parameters nothing is sent and the callback gets null.
            if (arg == null)
            {
                callback(null);
                return;
            }
            CancelActivity<T>(arg, callback);
        }

        public void CancelActivity<T>(CancelActivityArgument args, Action<T> callback) where T : WebServicesResponse
        {
            var parameters = new Dictionary<string, string>();
            parameters["arguments"] = args.ToJSONString();
            UnityEngine.Debug.LogWarning("Cancel Activity BI: " + parameters["arguments"]);
            AnalyticsReporter.instance.ForceSend();
            CancelActivity_AnalyticsDone(parameters, callback);
        }

        void CancelActivity_AnalyticsDone<T>(Dictionary<string, string> dict, Action<T> callback) where T : WebServicesResponse
        {
            WebClientBridge.Instance.SendRequest(WebClientBridge.USER_CANCEL_ACTIVITY, dict, callback);
        }

        public void EndActivity<T>(long gameResultId, Dictionary<string, string> args, Action<T> callback) where T : WebServicesResponse
        {
            EndActivityArgument arg = BuildEndActivityArgs(gameResultId, args);
            // Without parameters nothing is sent and the callback gets null.
            if (arg == null)
            {
                callback(null);
                return;
            }
            EndActivity<T>(arg, callback);
        }

        public void EndActivity<T>(EndActivityArgument args, Action<T> callback) where T : WebServicesResponse
        {
            var parameters = new Dictionary<string, string>();
            parameters["arguments"] = args.ToJSONString();
            UnityEngine.Debug.LogWarning("End Activity BI: " + parameters["arguments"]);
            AnalyticsReporter.instance.ForceSend();
            EndActivity_AnalyticsDone(parameters, callback);
        }

        void EndActivity_AnalyticsDone<T>(Dictionary<string, string> dict, Action<T> callback) where T : WebServicesResponse
        {
            WebClientBridge.Instance.SendRequest(WebClientBridge.USER_END_ACTIVITY, dict, callback);
        }

        /// <summary>
        /// Unlike the other requests, the dictionary is sent without an "arguments" wrapper,
        /// without a summary log and without ForceSend.
        /// </summary>
        public void GetActivityType<T>(Dictionary<string, string> dict, Action<T> callback) where T : WebServicesResponse
        {
            WebClientBridge.Instance.SendRequest(WebClientBridge.ACTIVITY_GET_TYPE, dict, callback);
        }

        // ---------- HELPER FUNCTIONS ----------
        private StartActivityArgument BuildStartActivityArgs(Dictionary<string, string> parameters)
        {
            if (parameters == null || !parameters.ContainsKey("cid"))
            {
                // So far everything must include Category ID
                return null;
            }

            // Defaults for keys left out: pathid and lessonid become 0 and level becomes 1; Cid is
            // always overwritten, because the guard above requires "cid".
            var Cid = "0";
            var PathId = "0";
            var LessonId = "0";
            var Level = "1";

            if (parameters.ContainsKey("cid"))
            {
                Cid = parameters["cid"];
            }

            //Since we now have units and skills added to Cid and have to split them - we will ignore unit and skill and use only cid. 
            if (Cid.Contains(","))
            {
                // For "12,3,7" IndexOf gives 2, so Cid becomes "12".
                Cid = Cid.Substring(0, Cid.IndexOf(","));
            }

            if (parameters.ContainsKey("pathid"))
            {
                PathId = parameters["pathid"];
            }

            if (parameters.ContainsKey("lessonid"))
            {
                LessonId = parameters["lessonid"];
            }

            if (parameters.ContainsKey("level"))
            {
                Level = parameters["level"];
            }

            BaseEventLogPayload analyticsInfo = BuildAnalyticsInfo(parameters);

            Dictionary<string, string> optionalInfo = new Dictionary<string, string>();
            // Separate from the request's "Platform" key added in StartActivity; both come out as
            // "android".
            optionalInfo.Add("platform", PlatformHelper.PlatformName);

            var builder = new StartActivityArgument.StartActivityArgumentsBuilder(Cid);

            // Each value that does not parse, such as "abc" or "1.5", is sent as 0, so a
            // non-numeric level gives 0 while a missing level gives 1.
            int LessonIdInt = 0;
            if (int.TryParse(LessonId, out LessonIdInt))
            {
                builder.lessonId(LessonIdInt);
            }
            else
            {
                builder.lessonId(0);
            }

            int PathIdInt = 0;
            if (int.TryParse(PathId, out PathIdInt))
            {
                builder.pathId(PathIdInt);
            }
            else
            {
                builder.pathId(0);
            }

            int LevelInt = 0;
            if (int.TryParse(Level, out LevelInt))
            {
                builder.level(LevelInt);
            }
            else
            {
                builder.level(0);
            }

            builder.analyticsInfo(analyticsInfo);

            builder.optionalInfo(optionalInfo);

            return builder.Build();
        }

        private StartUserArtArgument BuildStartUserArtActivityArgs(Dictionary<string, string> parameters, StartUserArtArgument.StartUserArtActivityType activityType)
        {
            // Called before the null check; BuildAnalyticsInfo returns null for null parameters.
            var analyticsInfo = BuildAnalyticsInfo(parameters);

            var builder = new StartUserArtArgument.StartUserArtArgumentBuilder(activityType);

            // Null parameters still yield an argument carrying only the activity type, so the
            // request is sent, unlike the start, cancel and end paths, which return null.
            if (parameters == null)
            {
                UnityEngine.Debug.LogError("No Parameters found to construct StartUserArtArgument");
                return builder.Build();
            }

            var imagePath = string.Empty;
            var PathId = "0";
            var LessonId = "0";
            var Level = "1";
            // TryGetValue writes null for a missing key, replacing the initial strings;
            // int.TryParse then fails on null, so the matching builder setter below is skipped.
            parameters.TryGetValue("imgurl", out imagePath);
            parameters.TryGetValue("pathid", out PathId);
            parameters.TryGetValue("lessonid", out LessonId);
            parameters.TryGetValue("level", out Level);


            builder.imagePath(imagePath);

            int LessonIdInt = 0;
            // Only integers reach the builder; for missing or non-numeric values the builder keeps
            // its own values, rather than getting 0 as in BuildStartActivityArgs.
            if (int.TryParse(LessonId, out LessonIdInt))
            {
                builder.lessonId(LessonIdInt);
            }

            int PathIdInt = 0;
            if (int.TryParse(PathId, out PathIdInt))
            {
                builder.pathId(PathIdInt);
            }

            int LevelInt = 0;
            if (int.TryParse(Level, out LevelInt))
            {
                builder.activityLevel(LevelInt);
            }

            //answer the BI questions
            builder.analyticsInfo(analyticsInfo);

            return builder.Build();


        }

        private CancelActivityArgument BuildCancelActivityArgs(long gameResultId, Dictionary<string, string> parameters)
        {
            // Only null parameters are refused; an empty dictionary still builds an argument with
            // its analytics info.
            if (parameters == null)
            {
                return null;
            }
            var builder = new CancelActivityArgument.CancelActivityArgumentsBuilder(gameResultId);
            return builder.AnalyticsInfo(BuildAnalyticsInfo(parameters)).Build();
        }

        private EndActivityArgument BuildEndActivityArgs(long gameResultId, Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                UnityEngine.Debug.LogError("No parameter found to construct EndActivity!");
                return null;
            }
            // Keys left out keep teachers_lessons_id, member_lesson_id and bid at "0" and custom
            // points at -1.
            var customPoint = -1;
            var teacherLesssonId = "0";
            var memberLessonId = "0";
            var blockId = "0";

            if (parameters.ContainsKey("teachers_lessons_id"))
            {
                teacherLesssonId = parameters["teachers_lessons_id"];
            }

            if (parameters.ContainsKey("bid"))
            {
                blockId = parameters["bid"];
            }

            if (parameters.ContainsKey("member_lesson_id"))
            {
                memberLessonId = parameters["member_lesson_id"];
            }

            // A value that is not an integer is sent as no points, -1.
            if (parameters.ContainsKey("custom_Points") && !int.TryParse(parameters["custom_Points"], out customPoint))
            {
                customPoint = -1;
            }

            var analyticsInfo = BuildAnalyticsInfo(parameters);

            var builder = new EndActivityArgument.EndActivityArgumentsBuilder(gameResultId, 0, customPoint, 0, 0, 0);
            // A teachers_lessons_id that is not an integer is sent as 0, its default, while bid and
            // member_lesson_id pass through as strings.
            int teacherLessonIdInt;
            int.TryParse(teacherLesssonId, out teacherLessonIdInt);
            // gameResultId and customPoint go through the builder's constructor, the rest through
            // chained setters before Build.
            return builder.TeacherLessonId(teacherLessonIdInt).AnalyticsInfo(analyticsInfo).BlockId(blockId).MemberLessonId(memberLessonId).Build();
        }

        /// <summary>
        /// Used by every builder; null args give null analytics info without calling the
        /// translator.
        /// </summary>
        private BaseEventLogPayload BuildAnalyticsInfo(Dictionary<string, string> args)
        {
            if (args == null)
            {
                return null;
            }

            return AnalyticsTranslator.instance.GetBaseEventLogPayloadForActivities(args);
        }
    }
}
