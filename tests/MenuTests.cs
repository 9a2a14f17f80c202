using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void J1_StartOpensMainMenuWithVersionAndMusic()
    {
        Game.Start(null, "wait 2");
        Assert.Contains("panel PanelMain: VER=VER: 1.0.3", Game.Print());
        Assert.True(GlobalConfig.isRead);
        Assert.False(Game.Find("Select").transform.Find("SelectLevel").gameObject.activeSelf);
        var music = EngineLoop.FindComponents<AudioPrefab>().Single(a => a.audioType == AudioType.MUSIC);
        Assert.Equal("Sounds/NamcoSounds", music.clip.name);
        Game.NoScriptErrors();
    }
}
