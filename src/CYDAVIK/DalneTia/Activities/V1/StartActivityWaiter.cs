/*
 * Starts a coroutine on a given MonoBehaviour that waits until a view's command queue is empty and
 * its last command has finished playing, then sends ArtActivityStartedSC through Transmitter. The
 * custom yield instruction rechecks that condition each frame. If the holder is destroyed or
 * deactivated first, Unity stops the coroutine and nothing is sent.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.Synapse.V1;
using System.Collections;
using UnityEngine;

namespace CYDAVIK.DalneTia.Activities.V1
{
    public class ArtActivityStartingSC : SynapseCommand {}

    public class ArtActivityStartedSC : SynapseCommand { }

    internal static class StartActivityWaiter
    {
        public static void BeginWait(MonoBehaviour holder, View view)
        {
            holder.StartCoroutine(WaitFor(view));
        }

        private class WaitForViewCommandQueueEmpty : CustomYieldInstruction
        {
            View m_view;
            public WaitForViewCommandQueueEmpty(View view)
            {
                m_view = view;
            }

            public override bool keepWaiting
            {
                get
                {
                    return !m_view.IsCommandQueueEmptyAndLastCommandFinishPlay();
                }
            }
        }

        static IEnumerator WaitFor(View view)
        {
            yield return new WaitForViewCommandQueueEmpty(view);
            Transmitter.instance.Send(new ArtActivityStartedSC());
        }
    }
}
