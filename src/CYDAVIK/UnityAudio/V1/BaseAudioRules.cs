/*
 * Answers per-group audio rules keyed by AudioGroupType: which groups prevent a group, which
 * groups a group stops, how far its volume drops while certain groups are current, and whether it
 * loops. BaseAudioRules declares the queries. DefaultAudioRules answers them from four
 * dictionaries filled once in its constructor. A group with no entry gets the neutral answer: not
 * prevented, nothing stopped, full volume, not looped.
 */
using System.Collections.Generic;

namespace CYDAVIK.UnityAudio.V1
{
    public abstract class BaseAudioRules
    {
        //  ----------------------------------------------
        //  R U L E S     C O N F I G U R A T I O N S
        //  ----------------------------------------------
        protected abstract float GetReducedAudio(AudioGroupType groupType);

        //  ----------------------------------------------
        //  R U L E S   v2  -----------  N E W  ---------
        //  ----------------------------------------------
        internal abstract bool GetPreventedBy(AudioGroupType type, out List<AudioGroupType> preventByList);
        internal abstract List<AudioGroupType> GetStoppedGroups(AudioGroupType type);
        internal abstract float GetVolumeReduction(List<AudioGroupType> currentAudioGroups, AudioGroupType audioGroup);
        internal abstract bool GetIsLooped(AudioGroupType type);

        /// <summary>
        /// Uses the runtime type's full name, so each subclass reports its own name.
        /// </summary>
        internal string RulesNames
        {
            get { return GetType().ToString(); }
        }
    }

    public class DefaultAudioRules : BaseAudioRules
    {
        /// <summary>
        /// The volume factor that GetReducedAudio gives EFFECT_AUDIO. Every other group stays at
        /// DEFAULT_VOLUME.
        /// </summary>
        public const float DEFAULT_REDUCED_VOLUME = 0.5f;
        public const float DEFAULT_VOLUME = 1f;

        /// <summary>
        /// Each dictionary is keyed by the group being asked about. Its values list the other
        /// groups the rule names.
        /// </summary>
        Dictionary<AudioGroupType, List<AudioGroupType>> m_preventedBy;
        Dictionary<AudioGroupType, List<AudioGroupType>> m_stops;
        Dictionary<AudioGroupType, List<AudioGroupType>> m_volumeReduced;
        Dictionary<AudioGroupType, bool> m_loops;

        public DefaultAudioRules()
        {
            //
            //  M A P     O F    P R E V E N T I O N :     -- PAUSE AND CHANNEL --
            //
            m_preventedBy = new Dictionary<AudioGroupType, List<AudioGroupType>>();
            // ROLLOVER_AUDIO is listed as prevented by its own group as well as by CONTENT_AUDIO.
            m_preventedBy.Add(AudioGroupType.ROLLOVER_AUDIO, new List<AudioGroupType>() { AudioGroupType.CONTENT_AUDIO, AudioGroupType.ROLLOVER_AUDIO });
            m_preventedBy.Add(AudioGroupType.EFFECT_AUDIO, new List<AudioGroupType>() { AudioGroupType.VIDEO_AUDIO });



            //
            //  M A P    O F    S T O P S :     -- STOP --
            //
            m_stops = new Dictionary<AudioGroupType, List<AudioGroupType>>();
            // CONTENT_AUDIO stops its own group and ROLLOVER_AUDIO. BACKGROUND_AUDIO and
            // ROLLOVER_AUDIO each stop only their own group.
            m_stops.Add(AudioGroupType.CONTENT_AUDIO, new List<AudioGroupType>() { AudioGroupType.CONTENT_AUDIO, AudioGroupType.ROLLOVER_AUDIO });
            m_stops.Add(AudioGroupType.BACKGROUND_AUDIO, new List<AudioGroupType>() { AudioGroupType.BACKGROUND_AUDIO });
            m_stops.Add(AudioGroupType.ROLLOVER_AUDIO, new List<AudioGroupType>() { AudioGroupType.ROLLOVER_AUDIO });



            //
            //  M A P    O F   V O L U M E    R E D U C T I O N    :     -- VOLUME --
            //
            m_volumeReduced = new Dictionary<AudioGroupType, List<AudioGroupType>>();
            // EFFECT_AUDIO is reduced while CONTENT_AUDIO or ROLLOVER_AUDIO is among the current
            // groups.
            m_volumeReduced.Add(AudioGroupType.EFFECT_AUDIO, new List<AudioGroupType>() { AudioGroupType.CONTENT_AUDIO, AudioGroupType.ROLLOVER_AUDIO });



            //
            //  M A P    O F    L O O P I N G     :     -- LOOP --
            //
            m_loops = new Dictionary<AudioGroupType, bool>();
            // Only BACKGROUND_AUDIO loops. GetIsLooped reads a missing key as false.
            m_loops.Add(AudioGroupType.BACKGROUND_AUDIO, true);
        }

        protected override float GetReducedAudio(AudioGroupType groupType)
        {
            float vol = DEFAULT_VOLUME;
            switch (groupType)
            {
                case AudioGroupType.EFFECT_AUDIO:
                    vol = DEFAULT_REDUCED_VOLUME;
                    break;
                default:
                    break;
            }
            return vol;
        }

        internal override bool GetPreventedBy(AudioGroupType type, out List<AudioGroupType> preventByList)
        {
            // On a miss the out list is null and the result is false, so callers must check the
            // bool before using the list.
            bool containsKey = m_preventedBy.ContainsKey(type);
            if (containsKey)
            {
                preventByList = m_preventedBy[type];
            }
            else
            {
                preventByList = null;
            }

            return containsKey;
        }

        internal override List<AudioGroupType> GetStoppedGroups(AudioGroupType type)
        {
            List<AudioGroupType> listForRemoval = null;
            if (m_stops.ContainsKey(type))
            {
                // Returns the stored list itself, not a copy. Editing it changes the rule for
                // every later call.
                listForRemoval = m_stops[type];
            }
            return listForRemoval;
        }

        internal override float GetVolumeReduction(List<AudioGroupType> currentAudioGroups, AudioGroupType audioGroup)
        {
            float vol = DEFAULT_VOLUME;
            // Example: EFFECT_AUDIO with current groups [BACKGROUND_AUDIO, CONTENT_AUDIO] matches
            // CONTENT_AUDIO and gets 0.5. With [BACKGROUND_AUDIO], or with a null list, it gets 1.
            if (currentAudioGroups != null && m_volumeReduced.ContainsKey(audioGroup))
            {
                for (int i = 0; i < currentAudioGroups.Count; i++)
                {
                    bool contains = m_volumeReduced[audioGroup].Contains(currentAudioGroups[i]);
                    if (contains)
                    {
                        // One match is enough. Reductions do not stack, so the loop stops at the
                        // first match.
                        vol = GetReducedAudio(audioGroup);
                        break;
                    }
                }
            }
            return vol;
        }

        internal override bool GetIsLooped(AudioGroupType type)
        {
            bool isLooped = false;

            if (m_loops.ContainsKey(type) && m_loops[type])
            {
                isLooped = true;
            }

            return isLooped;
        }
    }
}
