/// <summary>
/// Plays a farmer animation in step with a voice clip on a landing page. Awake caches the GAF movie
/// clip under the farmer path, and OnDisable rewinds it to frame 0. Every sound load result hides
/// the progress indicator. A successful load of "farm_landing_farmer_vo" stops content audio and
/// plays that clip, but only while the parent is active and the page is available. When playback
/// starts, the animation restarts from frame 0. The stop callback, attached only to the farmer_vo
/// sound config, halts the animation. OnDestroy drops texture references and unloads the clip's
/// shared materials.
/// </summary>
public class FarmLandingPage : CYDAVIK.Pages.V1.BasePageWithParameters
{
    private const string AUDIO_PREFIX = "farm_landing_";
    private const string FARMER_VO = "farmer_vo";

    private GAF.Core.GAFMovieClip k_keeperGafClip;

    public FarmLandingPage()
    {

    }

    protected override void Awake()
    {
        base.Awake();

        k_keeperGafClip = transform.FindChild("Buttons/AnimationButtonWithParameters/Farmer/Farmer").gameObject.GetComponentInChildren<GAF.Core.GAFMovieClip>();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (k_keeperGafClip != null)
        {
            k_keeperGafClip.gotoAndStop(0);  
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnSoundLoaded(bool succes, string id)
    {
        CYDAVIK.UI.V1.LoadingIndicatorHandler.instance.ShowProgressIndicator(false, null);

        if (succes)
        {
            if (id == AUDIO_PREFIX + FARMER_VO)
            {
                ReplayKeeperAnimation();
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning("Failed loading: " + id);
        }
    }

    protected override void ModifyParamsOnSoundConfig(ref CYDAVIK.UnityAudio.V1.SoundConfigParamObject paramObject, System.Collections.Generic.KeyValuePair<string, string> kvp)
    {
        if (kvp.Key == FARMER_VO)
        {
            paramObject.m_stoppedPlayingCallback = OnKeeperVoStopped;
        }
    }

    void OnKeeperVoStopped(string uniqueId)
    {
        if (k_keeperGafClip.isPlaying())
        {
            k_keeperGafClip.stop();
        }
    }

    private void ReplayKeeperAnimation()
    {
        if (!gameObject.transform.parent.gameObject.activeInHierarchy || !available)
        {
            return;
        }

        CYDAVIK.UnityAudio.V1.UnityAudioPlayerController.instance.StopAllSounds(CYDAVIK.UnityAudio.V1.AudioGroupType.CONTENT_AUDIO);
        CYDAVIK.UnityAudio.V1.UnityAudioPlayerController.instance.PlaySoundById(AUDIO_PREFIX + FARMER_VO, OnKeeperAudioStartPlay);
    }

    void OnAnimationStopped(GAFInternal.Core.IGAFMovieClip clip)
    {
        k_keeperGafClip.on_stop_play -= OnAnimationStopped;
    }

    void OnKeeperAudioStartPlay(string uniqueId)
    {
        if (!gameObject.transform.parent.gameObject.activeInHierarchy || !available)
        {
            return;
        }

        k_keeperGafClip.stop();
        k_keeperGafClip.on_stop_play += OnAnimationStopped;
        k_keeperGafClip.gotoAndPlay(0);
    }

    private void OnDestroy()
    {
        k_keeperGafClip.asset.dropLoadedTexturesReferences();
        var t_materials = k_keeperGafClip.getSharedMaterials();
        foreach (var item in t_materials)
        {
            UnityEngine.Resources.UnloadAsset(item.Value);
        }
        t_materials.Clear();
        t_materials = null;
        k_keeperGafClip = null;
    }
}
