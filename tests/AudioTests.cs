/*
 * Tests the audio layer against a stepped engine loop. Each test rebuilds the game with Setup and
 * advances time with Wait or EngineLoop.Step. It then inspects live AudioSource components found
 * through P and Music. Because every assertion reads engine state only after frames have run, the
 * order of play calls, steps and checks matters. Coverage includes 2D, 3D, point and clip
 * playback, following a target, reuse of finished sources, music fades, pause and mute
 * preferences, master volume steps, and the MySoundPlay and SoundPlayer trigger components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    /// <summary>
    /// Resets the game, reads the config and creates the head. It steps one frame so start-up code
    /// has run before the manager is returned, which means every test starts from a fresh game.
    /// </summary>
    static AudioManager Setup()
    {
        Game.Reset();
        GlobalConfig.Read();
        Game.Head();
        EngineLoop.Step(HostScript.FrameTime);
        return AudioManager.Instance;
    }

    static void Wait(float seconds)
    {
        // Rounds seconds / FrameTime to a whole frame count, so the real wait can be shorter than
        // asked. For example, a frame time of 0.05 s turns Wait(0.12f) into round(2.4) = 2 frames.
        for (int i = 0; i < (int)System.Math.Round(seconds / HostScript.FrameTime); i++)
            EngineLoop.Step(HostScript.FrameTime);
    }

    // The playing source of that clip (null if none).
    static AudioSource P(string clip) => EngineLoop.FindComponents<AudioPrefab>()
        .Where(a => a.gameObject.activeInHierarchy && a.clip != null && a.clip.name == clip)
        .Select(a => a.GetComponent<AudioSource>()).SingleOrDefault(s => s.isPlaying);

    /// <summary>
    /// Single throws unless exactly one active music AudioPrefab exists, so reading Music also
    /// checks that starting a new track left only one music source active.
    /// </summary>
    static AudioSource Music => EngineLoop.FindComponents<AudioPrefab>().Single(a => a.gameObject.activeInHierarchy && a.audioType == AudioType.MUSIC).GetComponent<AudioSource>();

    /// <summary>
    /// Loads from Resources/Sounds. The tests then find a clip played this way by its bare name,
    /// such as "GetItem", while clips played by path are found as "Sounds/…".
    /// </summary>
    static AudioClip Clip(string name) => Resources.Load<AudioClip>("Sounds/" + name);

    [Fact]
    public void SoundsPlayIn2DIn3DAtAPointAndByClip()
    {
        var am = Setup();
        // Play2DSound returns the played object, which is expected to sit under the manager's
        // transform.
        Assert.Same(am.transform, am.Play2DSound("Sounds/Shot_jiqiang").transform.parent);
        // A 2D sound has spatialBlend 0. The value 0.5 is the volume this clip is expected to get
        // when no volume is passed.
        Assert.Equal((0f, 0.5f), (P("Sounds/Shot_jiqiang").spatialBlend, P("Sounds/Shot_jiqiang").volume));
        // With isUnique set, the call returns null instead of starting a second copy while the
        // clip is still playing.
        Assert.Null(am.PlayAudio("Sounds/Shot_jiqiang", isUnique: true));
        var enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(1, 2, 3);
        // With a target GameObject the sound is fully 3D at the target's position. The Vector3
        // overload places it at a fixed point, and the clip overload takes its explicit volume of
        // 0.3.
        am.PlayAudio("Sounds/E01", false, AudioType.SOUND, enemy);
        am.PlayAudio("Sounds/Hit", new Vector3(0, 0, 9));
        am.PlayAudio(Clip("GetItem"), AudioType.SOUND, null, false, 0.3f);
        Assert.Equal((1f, new Vector3(1, 2, 3), 1f, new Vector3(0, 0, 9), 0.3f),
            (P("Sounds/E01").spatialBlend, P("Sounds/E01").transform.position, P("Sounds/Hit").spatialBlend, P("Sounds/Hit").transform.position, P("GetItem").volume));
        // An unknown path must leave no object of that name after a frame. NoScriptErrors then
        // checks that nothing logged an error.
        am.Play2DSound("Sounds/NoSuchClip");
        EngineLoop.Step(HostScript.FrameTime);
        Assert.Null(EngineLoop.FindObject("Sounds/NoSuchClip"));
        Game.NoScriptErrors();
    }

    [Fact]
    public void A3DSoundFollowsItsTarget()
    {
        var am = Setup();
        var enemy = new GameObject("Enemy");
        // The final true makes the sound follow its target, so one frame after the enemy moves,
        // the source is at the new position.
        am.PlayAudio("Sounds/Vocoder_Countdown05", false, AudioType.SOUND, enemy, false, 1f, true);
        enemy.transform.position = new Vector3(0, 5, 0);
        EngineLoop.Step(HostScript.FrameTime);
        Assert.Equal(new Vector3(0, 5, 0), P("Sounds/Vocoder_Countdown05").transform.position);
    }

    [Fact]
    public void FinishedOrStoppedSoundsAreCachedAndReused()
    {
        var am = Setup();
        // The short clip has finished within 0.2 s. Its object is deactivated rather than
        // destroyed, and the next request for the same clip gets that same object back.
        var hit = am.Play2DSound("Sounds/Hit");
        Wait(0.2f);
        Assert.False(hit.gameObject.activeSelf);
        // The true argument loops the sound, so it is still playing 0.2 s later until StopSound
        // deactivates it.
        Assert.Same(hit, am.Play2DSound("Sounds/Hit", true));
        Wait(0.2f);
        Assert.NotNull(P("Sounds/Hit"));
        am.StopSound("Sounds/Hit");
        Assert.False(hit.gameObject.activeSelf);

        // VolumeDownByTime(1, 0) fades to zero over one second. Halfway through, the volume is in
        // a middle band, and just after the end the music object is deactivated.
        GlobalVariable.PlayBgMusic("NamcoSounds");
        var menuMusic = Music;
        menuMusic.GetComponent<AudioPrefab>().VolumeDownByTime(1f, 0f);
        Wait(0.5f);
        Assert.InRange(menuMusic.volume, 0.3f, 0.7f);
        Wait(0.6f);
        Assert.False(menuMusic.gameObject.activeSelf);
    }

    [Fact]
    public void OneBackgroundMusicFadesPausesAndFollowsTheMuteSettings()
    {
        var am = Setup();
        // A second background track replaces the first, so Music finds the single Space01 source,
        // which loops and is 2D.
        GlobalVariable.PlayBgMusic("NamcoSounds");
        GlobalVariable.PlayBgMusic("Space01");
        var music = Music;
        Assert.Equal(("Sounds/Space01", true, 0f), (music.clip.name, music.loop, music.spatialBlend));
        // The music eases towards half volume over about a second. The ranges allow for the frame
        // grid: around 0.75 at 0.5 s, and 0.5 or just under it after 1.1 s.
        am.MusicDownToPercent("Sounds/Space01", 0.5f);
        Wait(0.5f);
        Assert.InRange(music.volume, 0.65f, 0.85f);
        Wait(0.6f);
        Assert.InRange(music.volume, 0.45f, 0.5f);
        // Pause and resume act on the same source; neither replaces it.
        am.PauseMusic();
        Assert.False(music.isPlaying);
        am.ResumMusic();
        Assert.True(music.isPlaying);

        // Mute flags are read from PlayerPrefs when playback starts, so setting both before
        // starting the music and two sounds mutes all three.
        PlayerPrefs.SetInt("MuteMusic", 1);
        PlayerPrefs.SetInt("MuteSound", 1);
        GlobalVariable.PlayBgMusic("music_01");
        var engine = am.Play2DSound("Sounds/Fly_01", true).GetComponent<AudioSource>();
        var click = am.Play2DSound("Sounds/interface").GetComponent<AudioSource>();
        Assert.Equal((true, true, true), (Music.mute, engine.mute, click.mute));
        // OpenMusic and OpenSound unmute what is playing. SetLoopSound re-applies MuteSound to the
        // looping engine sound, so the engine stays muted while the preference is still 1.
        am.OpenMusic();
        am.OpenSound();
        am.SetLoopSound();
        Assert.Equal((false, true, false), (Music.mute, engine.mute, click.mute));
        // Once the preference is cleared, SetLoopSound unmutes the loop, and MuteMusic affects
        // only the music.
        PlayerPrefs.SetInt("MuteSound", 0);
        am.SetLoopSound();
        am.MuteMusic();
        Assert.Equal((true, false), (Music.mute, engine.mute));

        // VolumeUp caps the master volume at 1, so 0.95 becomes 1. Two VolumeDown calls then give
        // 0.8, matching steps of 0.1, compared to three decimals to absorb float rounding.
        AudioListener.volume = 0.95f;
        am.VolumeUp();
        Assert.Equal(1f, AudioListener.volume);
        am.VolumeDown();
        am.VolumeDown();
        Assert.Equal(0.8f, AudioListener.volume, 3);
    }

    [Fact]
    public void MySoundPlayAndSoundPlayerPlayOnTheirTriggers()
    {
        Setup();
        // The object stays inactive while its fields are filled. That way the trigger, clip, delay
        // and loop flag are already set when activation runs the component's enable code.
        MySoundPlay Make(MySoundPlay.Trigger trigger, string clip, float delay = 0)
        {
            var go = new GameObject(clip);
            go.SetActive(false);
            var m = go.AddComponent<MySoundPlay>();
            (m.trigger, m.audioClip, m.delay, m.isLoop) = (trigger, Clip(clip), delay, true);
            go.SetActive(true);
            return m;
        }
        // The OnEnable trigger plays at activation, before any frame is stepped.
        var onEnable = Make(MySoundPlay.Trigger.OnEnable, "Hit2");
        Assert.NotNull(P("Hit2"));
        Make(MySoundPlay.Trigger.OnStart, "Hit");
        Make(MySoundPlay.Trigger.OnDelay, "Hit1", 0.3f);
        // SendMessage stands in for UI callbacks. OnHover(false) counts as the pointer leaving, so
        // only the OnMouseOut sound should play, not the OnMouseOver one.
        Make(MySoundPlay.Trigger.OnClick, "E01").SendMessage("OnClick");
        Make(MySoundPlay.Trigger.OnMouseOut, "E02").SendMessage("OnHover", false);
        Make(MySoundPlay.Trigger.OnMouseOver, "E03").SendMessage("OnHover", false);
        EngineLoop.Step(HostScript.FrameTime);
        // After one frame, Start has run, so the OnStart, OnClick and mouse-out clips are playing.
        // The mouse-over clip and the clip delayed by 0.3 s are not.
        Assert.Equal("True True True False False", string.Join(" ", new[] { "Hit", "E01", "E02", "E03", "Hit1" }.Select(c => P(c) != null)));
        // 0.35 s covers the 0.3 s delay.
        Wait(0.35f);
        Assert.NotNull(P("Hit1"));
        // Deactivating the object stops its looping OnEnable sound.
        onEnable.gameObject.SetActive(false);
        EngineLoop.Step(HostScript.FrameTime);
        Assert.Null(P("Hit2"));

        // The collider sits on the forward axis at z = 5, so the gaze hits it. One frame plays the
        // touch clip, and after about 0.12 s of gazing the press clip plays at the component's
        // volume of 0.4.
        var button = new GameObject("Button");
        button.transform.position = new Vector3(0, 0, 5);
        button.AddComponent<BoxCollider>();
        var sp = button.AddComponent<SoundPlayer>();
        (sp.touchAudio, sp.PressAudio, sp.removeAudio, sp.volume) = (Clip("interface"), Clip("GetItem"), Clip("RollOut"), 0.4f);
        EngineLoop.Step(HostScript.FrameTime);
        Assert.Equal((true, false), (P("interface") != null, P("GetItem") != null));
        Wait(0.12f);
        Assert.Equal(0.4f, P("GetItem").volume);
        // Turning the camera around takes the gaze off the collider, which plays the remove clip.
        Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
        EngineLoop.Step(HostScript.FrameTime);
        Assert.NotNull(P("RollOut"));
        Game.NoScriptErrors();
    }
}
