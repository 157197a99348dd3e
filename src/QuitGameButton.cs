/*
 * On a click, asks for confirmation in a question dialog and quits on a yes answer, first saving
 * and logging out an authenticated user. The coroutine polls the dialog each frame until it has an
 * answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class QuitGameButton : MonoBehaviour {
    public int messageFontSize = 64;
    Button button;

    void Awake () {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    public void OnButtonClick() {
        StartCoroutine(AskToQuitApplication());
    }

    IEnumerator AskToQuitApplication() {
        MessageDialog confirm = MessageDialogManager.Instance.NewMessageDialog(
            LocalizationManager.Instance.GetLocalizedText("attention", true).ToUpper(),
            LocalizationManager.Instance.GetLocalizedText("msg_gameExitConfirm", true),
            MessageDialog.DialogTypes.Question,
            "");

        confirm.MessageFontSize     = messageFontSize;

        // A negative response means no answer yet.
        while (confirm.QuestionResponse < 0) {
            yield return null;
        }

        // Only 1 quits; any other answer ends the coroutine without doing anything.
        if (confirm.QuestionResponse == 1) {
            // Saves and logs out first, as Logout does, so the session does not stay open after Quit.
            if (Combu.CombuManager.localUser.authenticated) {
                LocalGame.userManager.eventSavePlayerInfo.Invoke();
                // A real-time wait gives the save a short head start before logout and still runs
                // when timeScale is 0.
                yield return new WaitForSecondsRealtime(.335f);
                LocalGame.userManager.UserLogout();
            }

            Application.Quit();
        }
    }
}
