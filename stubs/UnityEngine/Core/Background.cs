// Stand-in host API (not Unity API): the app going to the background and back, as the device does it.
namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        // The app is in the background for that many seconds of real time, and no frame runs: the active behaviours hear OnApplicationFocus(false) and OnApplicationPause(true), then OnApplicationPause(false) and OnApplicationFocus(true).
        public static void Background(float seconds)
        {
            Broadcast("OnApplicationFocus", false);
            Broadcast("OnApplicationPause", true);
            Time.s_realtime += seconds;
            Broadcast("OnApplicationPause", false);
            Broadcast("OnApplicationFocus", true);
        }

        static void Broadcast(string message, bool value)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.gameObject.activeInHierarchy && Messages.Find(mb.GetType(), message, 1) != null)
                {
                    Messages.Send(mb, message, value);
                }
            }
        }
    }
}
