using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    static AudioManager Setup()
    {
        Game.Reset();
        GlobalConfig.Read();
        Game.Head();
        var am = AudioManager.Instance;
        EngineLoop.Step(0.02f);
        return am;
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++)
            EngineLoop.Step(0.02f);
    }

    static AudioSource Playing(string clip) => EngineLoop.FindComponents<AudioPrefab>()
        .Where(a => a.gameObject.activeInHierarchy && a.clip != null && a.clip.name == clip)
        .Select(a => a.GetComponent<AudioSource>()).SingleOrDefault(s => s.isPlaying);

    static AudioPrefab Music => EngineLoop.FindComponents<AudioPrefab>().Single(a => a.gameObject.activeInHierarchy && a.audioType == AudioType.MUSIC);

    [Fact]
    public void J21_SoundsPlayIn2DIn3DAtAPointAndByClip()
    {
        var am = Setup();
        var gun = am.Play2DSound("Sounds/Shot_jiqiang");
        Assert.Same(am.transform, gun.transform.parent);
        Assert.Equal((0f, 0.5f), (Playing("Sounds/Shot_jiqiang").spatialBlend, Playing("Sounds/Shot_jiqiang").volume));
        Assert.Null(am.PlayAudio("Sounds/Shot_jiqiang", isUnique: true));

        var enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(1, 2, 3);
        am.PlayAudio("Sounds/E01", false, AudioType.SOUND, enemy);
        Assert.Equal((1f, new Vector3(1, 2, 3)), (Playing("Sounds/E01").spatialBlend, Playing("Sounds/E01").transform.position));

        am.PlayAudio(Resources.Load<AudioClip>("Sounds/GetItem"), AudioType.SOUND, null, false, 0.3f);
        Assert.Equal(0.3f, Playing("GetItem").volume);

        am.PlayAudio("Sounds/Hit", new Vector3(0, 0, 9));
        Assert.Equal((1f, new Vector3(0, 0, 9)), (Playing("Sounds/Hit").spatialBlend, Playing("Sounds/Hit").transform.position));
        am.Play2DSound("Sounds/NoSuchClip");
        EngineLoop.Step(0.02f);
        Assert.Null(EngineLoop.FindObject("Sounds/NoSuchClip"));
        Game.NoScriptErrors();
    }

    [Fact]
    public void J21_SoundsNotInTheSoundTablePlayAtTheGivenVolumeAndFollowTheirTarget()
    {
        var am = Setup();
        var enemy = new GameObject("Enemy");
        am.PlayAudio("Sounds/Vocoder_Countdown05", false, AudioType.SOUND, enemy, false, 1f, true);
        am.PlayAudio("Sounds/Impact_01", new Vector3(0, 0, 9));
        Assert.Equal((1f, 1f), (Playing("Sounds/Vocoder_Countdown05").volume, Playing("Sounds/Impact_01").volume));
        enemy.transform.position = new Vector3(0, 5, 0);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(0, 5, 0), Playing("Sounds/Vocoder_Countdown05").transform.position);
    }

    [Fact]
    public void J21_FinishedOrStoppedSoundsAreCachedAndReusedOnce()
    {
        var am = Setup();
        var hit = am.Play2DSound("Sounds/Hit");
        Wait(0.2f);
        Assert.False(hit.gameObject.activeSelf);
        Assert.Same(hit, am.Play2DSound("Sounds/Hit", true));
        Wait(0.2f);
        Assert.NotNull(Playing("Sounds/Hit"));
        am.StopSound("Sounds/Hit");
        Assert.False(hit.gameObject.activeSelf);

        GlobalVariable.PlayBgMusic("NamcoSounds");
        var menuMusic = Music;
        menuMusic.VolumeDownByTime(1f, 0f);
        Wait(0.5f);
        Assert.InRange(menuMusic.GetComponent<AudioSource>().volume, 0.3f, 0.7f);
        Wait(0.6f);
        Assert.False(menuMusic.gameObject.activeSelf);
        GlobalVariable.PlayBgMusic("Space01");
        Assert.NotSame(am.Play2DSound("Sounds/NamcoSounds"), am.Play2DSound("Sounds/NamcoSounds"));
    }

    [Fact]
    public void J21_OneBackgroundMusicFadesPausesAndFollowsTheMuteSettings()
    {
        var am = Setup();
        GlobalVariable.PlayBgMusic("NamcoSounds");
        GlobalVariable.PlayBgMusic("Space01");
        var music = Music.GetComponent<AudioSource>();
        Assert.Equal(("Sounds/Space01", true, 0f), (music.clip.name, music.loop, music.spatialBlend));

        am.MusicDownToPercent("Sounds/Space01", 0.5f);
        Wait(0.5f);
        Assert.InRange(music.volume, 0.65f, 0.85f);
        Wait(0.6f);
        Assert.InRange(music.volume, 0.45f, 0.5f);
        am.MusicUpToPercent("Sounds/Space01", 1f);
        Wait(0.5f);
        Assert.InRange(music.volume, 0.65f, 0.85f);

        am.PauseMusic();
        Assert.False(music.isPlaying);
        am.ResumMusic();
        Assert.True(music.isPlaying);

        PlayerPrefs.SetInt("MuteMusic", 1);
        PlayerPrefs.SetInt("MuteSound", 1);
        GlobalVariable.PlayBgMusic("music_01");
        var engine = am.Play2DSound("Sounds/Fly_01", true).GetComponent<AudioSource>();
        var click = am.Play2DSound("Sounds/interface").GetComponent<AudioSource>();
        Assert.Equal((true, true, true), (Music.GetComponent<AudioSource>().mute, engine.mute, click.mute));
        am.OpenMusic();
        am.OpenSound();
        am.SetLoopSound();
        Assert.Equal((false, true, false), (Music.GetComponent<AudioSource>().mute, engine.mute, click.mute));
        PlayerPrefs.SetInt("MuteSound", 0);
        am.SetLoopSound();
        am.MuteMusic();
        Assert.Equal((true, false), (Music.GetComponent<AudioSource>().mute, engine.mute));

        AudioListener.volume = 0.95f;
        am.VolumeUp();
        Assert.Equal(1f, AudioListener.volume);
        am.VolumeDown();
        am.VolumeDown();
        Assert.Equal(0.8f, AudioListener.volume, 3);
    }

    [Fact]
    public void J21_MusicPlayedByClipIsMusic()
    {
        var am = Setup();
        am.PlayAudio(Resources.Load<AudioClip>("Sounds/music_02"), AudioType.MUSIC, null, false, 1f, true);
        am.MuteMusic();
        Assert.True(Playing("music_02").mute);
    }

    [Fact]
    public void J21_MySoundPlayAndSoundPlayerPlayOnTheirTriggers()
    {
        Setup();
        MySoundPlay Make(MySoundPlay.Trigger trigger, string clip, float delay = 0)
        {
            var go = new GameObject(trigger.ToString());
            go.SetActive(false);
            var m = go.AddComponent<MySoundPlay>();
            (m.trigger, m.audioClip, m.delay, m.isLoop) = (trigger, Resources.Load<AudioClip>("Sounds/" + clip), delay, true);
            go.SetActive(true);
            return m;
        }
        var onEnable = Make(MySoundPlay.Trigger.OnEnable, "Hit2");
        Assert.NotNull(Playing("Hit2"));
        Make(MySoundPlay.Trigger.OnStart, "Hit");
        Make(MySoundPlay.Trigger.OnDelay, "Hit1", 0.3f);
        Make(MySoundPlay.Trigger.OnClick, "E01").SendMessage("OnClick");
        Make(MySoundPlay.Trigger.OnMouseOut, "E02").SendMessage("OnHover", false);
        Make(MySoundPlay.Trigger.OnMouseOver, "E03").SendMessage("OnHover", false);
        EngineLoop.Step(0.02f);
        Assert.Equal((true, true, true, false, false), (Playing("Hit") != null, Playing("E01") != null, Playing("E02") != null, Playing("E03") != null, Playing("Hit1") != null));
        Wait(0.35f);
        Assert.NotNull(Playing("Hit1"));
        onEnable.gameObject.SetActive(false);
        EngineLoop.Step(0.02f);
        Assert.Null(Playing("Hit2"));

        var button = new GameObject("Button");
        button.transform.position = new Vector3(0, 0, 5);
        button.AddComponent<BoxCollider>();
        var sp = button.AddComponent<SoundPlayer>();
        (sp.touchAudio, sp.PressAudio, sp.removeAudio, sp.volume) = (Resources.Load<AudioClip>("Sounds/interface"), Resources.Load<AudioClip>("Sounds/GetItem"), Resources.Load<AudioClip>("Sounds/RollOut"), 0.4f);
        EngineLoop.Step(0.02f);
        Assert.NotNull(Playing("interface"));
        Assert.Null(Playing("GetItem"));
        Wait(0.12f);
        Assert.Equal(0.4f, Playing("GetItem").volume);
        Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
        EngineLoop.Step(0.02f);
        Assert.NotNull(Playing("RollOut"));
        Game.NoScriptErrors();
    }
}
