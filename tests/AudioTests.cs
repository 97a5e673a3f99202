using System.Collections.Generic;
using CYDAVIK.Core.V1.Audio;
using CYDAVIK.UnityAudio.V1;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AudioTests : HostTest
{
    static UnityAudioPlayerController Audio
    {
        get { return UnityAudioPlayerController.instance; }
    }

    // A sound of that group whose clip is a blank clip of that many seconds at 44.1 kHz.
    internal static SoundConfigParamObject Config(string id, AudioGroupType group, float seconds)
    {
        return new SoundConfigParamObject
        {
            m_uniqueId = id,
            m_groupType = group,
            m_pathToClip = "Audio/" + id,
            m_clip = AudioClip.Create(id, (int)(seconds * 44100), 1, 44100, false)
        };
    }

    static AudioSource Source(string id)
    {
        return GameObject.Find("[~Sound2D] " + id).GetComponent<AudioSource>();
    }

    [Fact]
    public void PlayByIdFollowsTheGroupRules()
    {
        var started = new List<string>();
        Audio.PreloadSound(Config("rollover", AudioGroupType.ROLLOVER_AUDIO, 2f));
        Audio.PreloadSound(Config("content", AudioGroupType.CONTENT_AUDIO, 2f));
        Audio.PreloadSound(Config("effect", AudioGroupType.EFFECT_AUDIO, 2f));
        Audio.PreloadSound(Config("music", AudioGroupType.BACKGROUND_AUDIO, 1f));
        Player.Frame();

        // Content audio stops a rollover that is playing.
        Audio.PlaySoundById("rollover", started.Add);
        Assert.True(Source("rollover").isPlaying);
        Audio.PlaySoundById("content", started.Add);
        Assert.True(Source("content").isPlaying);
        Assert.False(Source("rollover").isPlaying);

        // A rollover is not started while content plays, and its callback does not fire.
        Audio.PlaySoundById("rollover", started.Add);
        Assert.False(Source("rollover").isPlaying);
        Assert.Equal(new[] { "rollover", "content" }, started);

        // An effect plays at half volume while content or a rollover plays, else at full volume.
        Audio.PlaySoundById("effect");
        Assert.Equal(0.5f, Source("effect").volume);
        Audio.StopAllSounds(AudioGroupType.CONTENT_AUDIO);
        Audio.PlaySoundById("rollover");
        Audio.StopSound("effect");
        Audio.PlaySoundById("effect");
        Assert.Equal(0.5f, Source("effect").volume);
        Audio.StopSound("rollover");
        Audio.StopSound("effect");
        Audio.PlaySoundById("effect");
        Assert.Equal(1f, Source("effect").volume);

        // Background audio loops: it still plays well past its 1 s clip.
        Audio.PlaySoundById("music");
        Player.Frames(100);
        Assert.True(Source("music").isPlaying);
        Assert.False(Source("effect").isPlaying);
    }

    [Fact]
    public void ARolloverIsNotPlayedBesideContentThatWaitsForItsStart()
    {
        SoundConfigParamObject content = Config("content", AudioGroupType.CONTENT_AUDIO, 2f);
        content.m_isPlayOnLoad = true;
        Audio.PreloadSound(content);
        Audio.PreloadSound(Config("rollover", AudioGroupType.ROLLOVER_AUDIO, 2f));
        Audio.PlaySoundById("rollover");
        Player.Frame();
        Assert.True(Source("content").isPlaying);
        Assert.False(Source("rollover").isPlaying);
    }

    [Fact]
    public void PreloadOfAMissingClipReportsFailure()
    {
        var loaded = new List<bool>();
        Audio.PreloadSound(new SoundConfigParamObject { m_uniqueId = "gone", m_pathToClip = "Audio/none" }, (ok, id) => loaded.Add(ok));
        Player.Frame();
        Assert.Equal(new[] { false }, loaded);
        Assert.Null(GameObject.Find("[~Sound2D] gone"));
    }

    [Fact]
    public void FinishedSoundCallsBackAndIsRemoved()
    {
        var finished = new List<string>();
        SoundConfigParamObject config = Config("fact", AudioGroupType.CONTENT_AUDIO, 0.5f);
        config.m_finishedPlayingCallback = finished.Add;
        config.m_destroyAfterPlaying = true;
        Audio.PreloadSound(config);
        // Asked before the sound's Start, the play waits for it.
        Audio.PlaySoundById("fact");
        Player.Frames(10);
        Assert.Empty(finished);
        Assert.True(Source("fact").isPlaying);

        Assert.True(Player.RunUntil(() => finished.Count > 0, 30));
        Assert.Equal(new[] { "fact" }, finished);
        Assert.Null(GameObject.Find("[~Sound2D] fact"));
    }

    [Fact]
    public void StopPauseMuteAndSeek()
    {
        var stopped = new List<string>();
        var finished = new List<string>();
        SoundConfigParamObject content = Config("content", AudioGroupType.CONTENT_AUDIO, 2f);
        SoundConfigParamObject music = Config("music", AudioGroupType.BACKGROUND_AUDIO, 2f);
        SoundConfigParamObject idle = Config("idle", AudioGroupType.CONTENT_AUDIO, 2f);
        content.m_stoppedPlayingCallback = music.m_stoppedPlayingCallback = idle.m_stoppedPlayingCallback = stopped.Add;
        music.m_finishedPlayingCallback = finished.Add;
        Audio.PreloadSound(content);
        Audio.PreloadSound(music);
        Player.Frame();
        Audio.PlaySoundById("content");
        Audio.PlaySoundById("music");
        Audio.PreloadSound(idle);

        // Stopping a group stops only what plays in that group and calls its stopped callbacks;
        // a sound that never played reports nothing.
        Audio.StopAllSounds(AudioGroupType.CONTENT_AUDIO);
        Assert.Equal(new[] { "content" }, stopped);
        Assert.False(Source("content").isPlaying);
        Assert.True(Source("music").isPlaying);

        // A pause keeps the position and is not a finish; playing again resumes from there.
        Player.Frames(15);
        Audio.PauseSound("music");
        float at = Source("music").time;
        Player.Frames(15);
        Assert.False(Source("music").isPlaying);
        Assert.Equal(at, Source("music").time);
        Assert.Empty(finished);
        Audio.PlaySoundById("music");
        Assert.True(Source("music").isPlaying);
        Assert.Equal(at, Source("music").time);

        Sound2D sound = GameObject.Find("[~Sound2D] music").GetComponent<Sound2D>();
        sound.Mute(true);
        Assert.True(Source("music").mute);

        // A paused sound is stopped with its group.
        Audio.PauseSound("music");
        Audio.StopAllSounds(AudioGroupType.BACKGROUND_AUDIO);
        Assert.Equal(new[] { "content", "music" }, stopped);

        // Sample 22050 of the 2 s clip's 88200 is 0.5 s; the seek starts a stopped sound there.
        sound.SetCurrentPositionAsSamples(22050);
        Assert.True(sound.isPlaying);
        Assert.Equal(22050, sound.timeAsSample);
        // Without forcePlay a seek leaves a stopped sound stopped.
        sound.Stop();
        sound.SetCurrentPosition(1.5f, false);
        Assert.False(sound.isPlaying);
        Assert.Equal(1.5f, sound.timeAsSeconds);

        // A play waiting out its delay does not start after a stop, a pause or its group's stop.
        SoundConfigParamObject late = Config("late", AudioGroupType.CONTENT_AUDIO, 2f);
        late.m_delay = 0.5f;
        Audio.PreloadSound(late);
        Player.Frame();
        foreach (System.Action halt in new System.Action[] { () => Audio.StopSound("late"), () => Audio.PauseSound("late"), () => Audio.StopAllSounds(AudioGroupType.CONTENT_AUDIO) })
        {
            Audio.PlaySoundById("late");
            halt();
            Player.Frames(30);
            Assert.False(Source("late").isPlaying);
        }
    }

    [Fact]
    public void AudioStoreCreatorLogsItsStoreAsJson()
    {
        AudioStoreCreator creator = Host.Place<AudioStoreCreator>();
        creator.m_audioStorefile = new AudioStorefile();
        Player.Frame();
        Assert.Contains("{}", Player.log);
    }
}
