// Stand-in for Unity's WaitForSecondsRealtime: a coroutine wait on Time.realtimeSinceStartup, which Time.timeScale does not slow.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            m_waitUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_waitUntil; }
        }
    }
}
