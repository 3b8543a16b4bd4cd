using UnityEngine;
using Xunit;

public class N2Tests : Scene
{
    [Fact]
    public void 食人花ctrl_bites_while_the_player_touches_its_atk_collider()
    {
        var plant = Make<食人花ctrl>("plant");
        Sensor(plant.atk_collider);
        var player = Obj("新玩家", "Player");
        StandIn.Touch(plant.atk_collider, player);
        StandIn.Frame(40);
        Assert.Equal("mouth atk", State(plant.animator));
        Assert.Equal(new[] { plant.bite }, StandIn.Played(plant.audio_source));
        StandIn.Frame(38);
        Assert.True(plant.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(plant.weapon.activeSelf);
        StandIn.Frame(129);
        Assert.Equal("mouth idle", State(plant.animator));
        StandIn.Part(plant.atk_collider, player);
        StandIn.Frame(300);
        Assert.Single(StandIn.Played(plant.audio_source));
    }
}
