/*
 * Routes a Button's clicks through two UnityEvents. The account event asks GameEvents to show the
 * account screen, and the back event hides the user manager's account panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MyAccountButton : MonoBehaviour {
    [Header("Settings")]
    public bool autoListenForClick = true;
    public bool isBackButton = false;
    public Button button { get; protected set; }

    [Header("Custom Events")]
    public UnityEvent EventOnAccountButtonClick;
    public UnityEvent EventOnBackButtonClick;

    void Awake () {
        // With auto-listening off, button stays null and clicks must be wired by hand to
        // OnButtonClick or OnBackButtonClick.
        if (autoListenForClick) {
            button = GetComponent<Button>();

            if (!isBackButton) {
                button.onClick.AddListener(OnButtonClick);
            } else {
                button.onClick.AddListener(OnBackButtonClick);
            }
        }

        EventOnAccountButtonClick.AddListener(OnEventOnAccountButtonClick);
        EventOnBackButtonClick.AddListener(OnEventOnBackButtonClick);
    }

    public void OnButtonClick() {
        // The registration covers only the Invoke, so every handler runs while this button is
        // registered with the user manager.
        LocalGame.userManager.RegisterForMyAccountScreenEvent(this);
        EventOnAccountButtonClick.Invoke();
        LocalGame.userManager.UnregisterForMyAccountScreenEvent(this);
    }

    public void OnBackButtonClick() {
        EventOnBackButtonClick.Invoke();
    }

    void OnEventOnAccountButtonClick() {
        GameEvents.eventShowAccountScreen.Invoke();
    }

    void OnEventOnBackButtonClick() {
        LocalGame.userManager.accountPanel.SetActive(false);
    }
}
