using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class N3Tests : Scene
{
    [Fact]
    public void 结束detect8_ends_the_level_once_dickman_is_beaten()
    {
        var player = NewPlayer();
        var boss = Make<dickman_ctrl>("dickman", tag: "dickman");
        var end = Make<结束detect8>("end", e => e.boss = boss.gameObject);
        var sword = Obj("weapon", "player_weapon", trigger: true);
        StandIn.Frame(900);
        Assert.False(end.mubu.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("level_lock"));
        Assert.Equal("level", SceneManager.GetActiveScene().name);
        player.atk_damage = 90;
        StandIn.Touch(boss.gameObject, sword);
        StandIn.Part(boss.gameObject, sword);
        Assert.Equal(90, boss.hp);
        StandIn.Touch(boss.gameObject, sword);
        StandIn.Frame(1);
        Assert.Equal(0, boss.hp);
        Assert.Equal(7, PlayerPrefs.GetInt("level_lock"));
        StandIn.Frame(498);
        Assert.False(end.mubu.activeSelf);
        StandIn.Frame(1);
        Assert.True(end.mubu.activeSelf);
        StandIn.Frame(300);
        Assert.Equal("base2", SceneManager.GetActiveScene().name);
    }
}
