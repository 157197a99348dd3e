/*
 * Tests BGMClipPlayer. It plays the safe-zone list track after track and keeps only one instance.
 * It also holds a pause, switches lists for danger and adventure, and restarts on a new level or a
 * respawn.
 */
using SolvoNix.Audio;
using UnityEngine;
using Xunit;

public class MusicTests : TestBase
{
    /// <summary>
    /// 44100 samples per second times the length gives a mono clip of that many seconds.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, 44100 * seconds, 1, 44100, false);

    static BGMClipPlayer Music() => Make<BGMClipPlayer>(m =>
    {
        // Play-on-awake is off, so any playback comes from the player itself.
        m.GetComponent<AudioSource>().playOnAwake = false;
        m.safezoneBGMClips.Add(Clip("Calm", 1));
        m.safezoneBGMClips.Add(Clip("Tide", 1));
        m.dangerBGMClips.Add(Clip("Alarm", 5));
        m.audioClips.Add(Clip("Voyage", 5));
    });

    [Fact]
    public void TheMusicPlayerPlaysTheSafeListTrackAfterTrackStaysSingleAndHoldsAPause()
    {
        var music = Music();
        var copy = Music();
        Engine.Frame();
        // The second player removes itself, so a destroyed object tests false.
        Assert.False(copy);
        var source = music.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, music.safezoneBGMClips);
        // After 1.5 s the first 1 s track has ended, and another safe-zone track is playing.
        Engine.Run(1.5f);
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, music.safezoneBGMClips);
        var clip = source.clip;
        music.Pause();
        Engine.Run(0.5f);
        Assert.False(source.isPlaying);
        music.Unpause();
        // Unpausing resumes the same clip instead of picking a new one.
        Assert.True(source.isPlaying && source.clip == clip);
    }

    [Fact]
    public void ZonesSwitchThePlaylistAndANewLevelOrRespawnStartsANewTrack()
    {
        var music = Music();
        var source = music.GetComponent<AudioSource>();
        Engine.Frame();
        music.ChangeBGMStateToDanger();
        Assert.Equal("Alarm", source.clip.name);
        music.ChangeBGMStateToAdventure();
        Assert.Equal("Voyage", source.clip.name);
        Engine.Run(1f);
        GameEvents.eventStartNewLevel.Invoke(2);
        // Both a new level and a respawn reset playback time to 0, and the music keeps playing.
        Assert.Equal(0f, source.time);
        Engine.Run(1f);
        GameEvents.eventLocalPlayerRespawn.Invoke(music.GetInstanceID());
        Assert.Equal(0f, source.time);
        Assert.True(source.isPlaying);
    }
}
