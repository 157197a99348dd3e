using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BetWatcher : MonoBehaviour
{
    //NOTE: Doesnt care if multiple toggles are active. It just cares that one toggle is on.
    public ToggleGroup betsToggleGroup;

    [HideInInspector]
    public Button button;

    public virtual void Start()
    {
        // A Button on this object is required. Subclasses that override Start must call the base
        // method.
        button = GetComponent<Button>();
    }

    void Update()
    {
        WatchToggles();
    }

    void WatchToggles()
    {
        // Interactable follows the toggle group every frame and turns off as soon as no toggle is
        // on.
        if(betsToggleGroup.AnyTogglesOn())
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
        }
    }

    public virtual void SetCasinoBet(ToggleGroup toggleGroup)
    {
        LocalGame.playerManager.CacheBet(toggleGroup);
    }
}
