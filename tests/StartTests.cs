/*
 * Loads the declared boot scene and checks that the main camera has moved into the scene kept
 * across loads.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : TestBase
{
    [Fact]
    public void BootSceneLoadsWithItsCameraKeptAcrossLoads()
    {
        Scenes.Declare();
        SceneManager.LoadScene(Scenes.Boot);
        Engine.Frame();
        Assert.Equal("Boot", SceneManager.GetActiveScene().name);
        Assert.Equal("DontDestroyOnLoad", Camera.main.gameObject.scene.name);
    }
}
