using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one after another.
public class JobTests
{
    public JobTests()
    {
        Time.timeScale = 1;
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 2)]
    [InlineData(2, 3)]
    public void CategorySelectSetsModeAndLoadsLevelsAfterADelay(int choice, int mode)
    {
        Engine.Load(1);
        GameObject o = new GameObject("SelectMode");
        selectMode select = o.AddComponent<selectMode>();
        select.playSound = o.AddComponent<AudioSource>();
        Engine.Frame(0.05f);
        new System.Action[] { select.OnButtonClickone, select.OnButtonClicktwo, select.OnButtonClickthree }[choice]();
        Engine.Frame(0.05f);
        Assert.Equal(mode, GameConstantsLocal.mode);
        Assert.True(select.playSound.isPlaying);
        Assert.Equal(1, Engine.scene);
        Engine.Frame(0.06f);
        Assert.Equal(2, Engine.scene);
    }

    [Fact]
    public void CategorySelectBackLoadsMainMenu()
    {
        Engine.Load(1);
        GameObject o = new GameObject("SelectMode");
        selectMode select = o.AddComponent<selectMode>();
        select.playSound = o.AddComponent<AudioSource>();
        Engine.Frame(0.05f);
        select.OnClickBack();
        Engine.Frame(0.11f);
        Assert.Equal(0, Engine.scene);
    }
}
