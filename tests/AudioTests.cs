/*
 * Checks the audio helpers: one-shot objects that play and then remove themselves, playlists that
 * pick clips, the actor's audio wrapper, a snapshot fade followed by a callback, and the
 * volume-percent mapping on a mixer. The timing asserts depend on the 1.03 s clips from Clip,
 * which Playlist plays at a fixed pitch.
 */
using System.Collections.Generic;
using BranoTia.Extensions;
using SolvoNix;
using SolvoNix.Actors;
using SolvoNix.Audio;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class AudioTests : TestBase
{
    // 1.03 s: the last 10 ms of the clip fall between two frames.
    static AudioClip Clip(string name) => AudioClip.Create(name, 45423, 1, 44100, false);

    static AudioClipPlaylist Playlist(int count)
    {
        var p = ScriptableObject.CreateInstance<AudioClipPlaylist>();
        p.clips = new List<AudioClip>();
        for (int i = 0; i < count; i++) p.clips.Add(Clip("clip" + i));
        p.volume = new RangedFloat(0.5f, 1f);
        // Pitch 1 keeps playback at the clip's own length, since any other pitch would stretch or
        // shrink it and move every end time the tests wait for.
        p.pitch = new RangedFloat(1f, 1f);
        return p;
    }

    [Fact]
    public void OneShotAudioPlaysARandomClipAndGoesWhenItEnds()
    {
        var playlist = Playlist(2);
        var prefab = Engine.Prefab("Shot", g => { g.AddComponent<OneShotAudio>().audioClipPlaylist = playlist; g.GetComponent<OneShotAudio>().destroyOnFinish = true; });
        var shot = Object.Instantiate(prefab);
        Engine.Run(0.5f);
        var source = shot.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, playlist.clips);
        // A 0.5 s run plus up to 0.6 s more reaches 1.1 s, which is past the 1.03 s end of the
        // clip.
        Assert.True(Engine.RunUntil(() => shot == null, 0.6f));
    }

    [Fact]
    public void PlaylistPlaysAClipOnlyWhenFreeOrInterruptingAndNeverTheSameTwice()
    {
        var playlist = Playlist(3);
        var source = new GameObject("Speaker").AddComponent<AudioSource>();
        int first = playlist.PlayRandomClip(source);
        Assert.True(source.isPlaying);
        Assert.Same(playlist.clips[first], source.clip);
        // Expected to return -1 while the source is still playing and no interruption is asked
        // for.
        Assert.Equal(-1, playlist.PlayRandomClip(source));
        int second = playlist.PlayRandomClip(source, true);
        Assert.NotEqual(first, second);
        Assert.Same(playlist.clips[second], source.clip);
    }

    [Fact]
    public void PlaylistOneShotsPlayLikeTheReferenceAndGoWhenTheirClipsEnd()
    {
        var reference = Make<LucidAudio>().audioSource;
        reference.spatialBlend = 1f;
        reference.maxDistance = 40f;
        var playlist = Playlist(2);
        for (int i = 0; i < 3; i++) playlist.PlayRandomOneShot(reference.gameObject, reference);
        // Index 0 is the reference's own source and each of the three calls adds one more, so
        // index 3 is the last one added.
        var added = reference.GetComponents<AudioSource>()[3];
        Assert.True(added.isPlaying);
        Assert.Equal(1f, added.spatialBlend);
        Assert.Equal(40f, added.maxDistance);
        Engine.Run(1.1f);
        // At 1.1 s all three added clips have ended, which leaves only the reference.
        Assert.Single(reference.GetComponents<AudioSource>());
    }

    [Fact]
    public void LucidAudioPlaysFromAListAndSkipsAMissingOne()
    {
        var audio = Make<LucidAudio>();
        var playlist = Playlist(2);
        int index = audio.PlayRandomSoundFromList(playlist);
        Assert.Same(playlist.clips[index], audio.audioSource.clip);
        Assert.True(audio.IsPlaying);
        // A null playlist gives -1 instead of throwing.
        Assert.Equal(-1, audio.PlayRandomSoundFromList(null));
    }

    [Fact]
    public void SnapshotFadesTheMixerThenTheCallbackKillsTheMusic()
    {
        var mixer = new AudioMixer();
        mixer.SetFloat("Music Volume", 0f);
        var quiet = new AudioMixerSnapshot(mixer);
        quiet.SetFloat("Music Volume", -80f);
        // Nothing here wires this object up; the test expects the KillBGM callback to have
        // destroyed it by the end.
        var music = new GameObject("BGMPlayer");
        var watcher = Make<BGMWatcher>();
        Make<AudioSnapshotTransition>(t =>
        {
            t.fadeSnapshot = quiet;
            t.postTransitionActions.Add(new CallbackTrigger { targetBehavior = watcher, callbackMethod = "KillBGM" });
        });
        // The mixer starts at 0 and the snapshot holds -80, so at 1.5 s the value should be part
        // way, between -45 and -35, with the music still there; by 2.1 s it should be fully at -80
        // with the music gone.
        Engine.Run(1.5f);
        mixer.GetFloat("Music Volume", out float half);
        Assert.InRange(half, -45f, -35f);
        Assert.True(music != null);
        Engine.Run(0.6f);
        mixer.GetFloat("Music Volume", out float end);
        Assert.Equal(-80f, end);
        Assert.True(music == null);
    }

    [Fact]
    public void VolumePercentMapsToTheMixerOnANaturalLog()
    {
        var mixer = new AudioMixer();
        mixer.SetVolumePercent("Action Volume", 0.5f);
        mixer.SetVolumePercent("Music Volume", 0f);
        mixer.GetFloat("Action Volume", out float half);
        mixer.GetFloat("Music Volume", out float off);
        // Compared to one decimal place.
        Assert.Equal(6.1f, half, 1);
        Assert.Equal(-118.2f, off, 1);
    }
}
