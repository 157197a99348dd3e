/*
 * Hides the main menu, resets credits to the guest amount when the local user is a guest, then
 * requests the configured scene load.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Combu;
using Combu.AccountManagement.Enums;
using Combu.Extensions;
using Combu.LeaderBoards;
using Combu.LeaderBoards.Enums;

public class NewGameButton : MonoBehaviour {
    public int loadSceneIndex;

    public void OnClick() {
        CombuDemoUser user = (CombuDemoUser)Combu.CombuManager.localUser         ;

        FindObjectOfType<MainMenu>().HideMainMenu();

        // The comparison ignores case, so "Guest" also counts.
        if (user.userName.ToLower() == "guest") {
            LocalGame.playerManager.playerInfo.SetCredits(LocalGame.playerManager.playerInfo.guestCredits);
        }

        GameEvents.eventLoadNextScene.Invoke(loadSceneIndex);
    }
}
