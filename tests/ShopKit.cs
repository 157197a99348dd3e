// Shared set-up of the shop's tests: the menu reached as the player reaches it, its buttons pressed and the
// store's item buttons clicked.
using SolvoNix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public abstract class ShopTest : TestBase
{
    protected static UIManager Menu()
    {
        LogInAsGuest();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 5f));
        Engine.Run(0.1f);
        return LocalGame.uiManager;
    }

    /// <summary>Presses the button at <paramref name="path"/> (as GameObject.Find takes it) and runs a frame.</summary>
    protected static void Press(string path)
    {
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>Signs in; the menu opens with its store.</summary>
    protected static PlayerStore Store()
    {
        Menu();
        return LocalGame.playerStore;
    }

    protected static InventoryItemButton ButtonOf(string item) =>
        LocalGame.playerStore.contentContainer.Find(item.ToUpper()).GetComponent<InventoryItemButton>();

    protected static void Click(InventoryItemButton button)
    {
        button.GetComponentInChildren<Button>().onClick.Invoke();
        Engine.Frame();
    }
}
