/*
 * Settings panel that applies the MuteMusic and MuteSound preferences to pairs of on/off
 * progress-bar widgets and to AudioManager. A value of 1 means muted and any other value means on.
 * Entering reapplies both stored settings, which also writes the same values back, and leaving
 * saves PlayerPrefs to disk. MenuReturn turns back to panel 1 clockwise.
 */
using UnityEngine;

public class MenuOption : Menu
{
    private VRProgressBar musicOn;
    private VRProgressBar musicOff;
    private VRProgressBar soundOn;
    private VRProgressBar soundOff;
    void Awake()
    {
        // All four names have to exist as children of this panel.
        musicOn = transform.Find("MusicOn").GetComponent<VRProgressBar>();
        musicOff =  transform.Find("MusicOff").GetComponent<VRProgressBar>();
        soundOn =  transform.Find("SoundOn").GetComponent<VRProgressBar>();
        soundOff =  transform.Find("SoundOff").GetComponent<VRProgressBar>();

    }

    public override void OnEnter()
    {
        base.OnEnter();
        LoadMusicSetting();
        LoadSoundSetting();
    }

    public override void OnExit()
    {
        PlayerPrefs.Save();
        base.OnExit();
    }

    public void MenuReturn()
    {
        Manager.RotateManiMenu(true);
    }

    void LoadMusicSetting()
    {
        // A missing key reads 0, so music starts on.
        if(PlayerPrefs.GetInt("MuteMusic",0)==1)
        {
            TurnMusicOff();
        }else
        {
            TurnMusicOn() ;
        }
    }

    void LoadSoundSetting()
    {
        if (PlayerPrefs.GetInt("MuteSound", 0) == 1)
        {
            TurnSoundOff();
        }
        else
        {
            TurnSoundOn();
        }
    }

    /// <summary>
    /// Each of the four Turn methods leaves exactly one widget of its pair on. It also keeps the
    /// preference in line with the audio state that MenuManager.OnDisable reads later.
    /// </summary>
    public void TurnMusicOn()
    {
        PlayerPrefs.SetInt("MuteMusic", 0);
        AudioManager.Instance.OpenMusic();
        musicOn.TurnOn();
        musicOff.TurnOff();
    }

    public void TurnMusicOff()
    {
        PlayerPrefs.SetInt("MuteMusic", 1);
        AudioManager.Instance.MuteMusic();
        musicOn.TurnOff();
        musicOff.TurnOn();
    }

    public void TurnSoundOn()
    {
        PlayerPrefs.SetInt("MuteSound", 0);
        AudioManager.Instance.OpenSound();
        soundOn.TurnOn();
        soundOff.TurnOff();
    }

    public void TurnSoundOff()
    {
        PlayerPrefs.SetInt("MuteSound", 1);
        AudioManager.Instance.MuteSound();
        soundOn.TurnOff();
        soundOff.TurnOn();
    }
}
