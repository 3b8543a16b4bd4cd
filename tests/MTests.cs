using System.IO;
using UnityEngine;
using Xunit;

public class MTests : Scene
{
    [Fact]
    public void 语言切换_saves_the_chosen_language_and_reads_it_back()
    {
        var menu = Make<语言切换>("language", m => m.button = m.gameObject);
        StandIn.Frame(1);
        menu.change_CN();
        Assert.True(File.Exists(Application.persistentDataPath + "/Language_data.txt"));
        Object.Destroy(menu.gameObject);
        StandIn.Frame(1);
        var again = Make<语言切换>("language", m => { m.button = m.gameObject; m.language = ""; });
        StandIn.Frame(1);
        Assert.Equal("Chinese", again.language);
    }
}
