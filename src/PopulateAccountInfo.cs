/*
 * Fills the user manager's account form from the local Combu user and sets which fields and the
 * update button can be edited. The last Awake stores its own object in Instance, so callers reach
 * the newest copy. A guest gets a read-only form; any other account gets an editable one.
 */
using UnityEngine;
using UnityEngine.UI;
using Combu;
using Combu.AccountManagement.Enums;
using Combu.Extensions;
using Combu.LeaderBoards;
using Combu.LeaderBoards.Enums;

using TMPro;

public class PopulateAccountInfo : MonoBehaviour {

    public static PopulateAccountInfo Instance;

    [SerializeField]
    private Button updateAccountButton;

    private void Awake() {
        Instance = this;
    }

    public void Populate() {
        string _tempScreenname = "";

        // The username is written first because the screen name may fall back to this text.
        LocalGame.userManager.AccountUsername.text = Combu.CombuManager.localUser.userName.ToString();
        LocalGame.userManager.AccountUsername.interactable = true;

        // The password field shows a localized hint rather than a stored password.
        LocalGame.userManager.AccountPasswordInfo.text = LocalizationManager.Instance.GetLocalizedText("hint_passwordNormal", true);
        LocalGame.userManager.AccountPassword.interactable = true;
        LocalGame.userManager.AccountPasswordConfirm.interactable = true;
        // A null screenName falls back to the username already written into the form.
        if (Combu.CombuManager.localUser.customData["screenName"] != null) {
            _tempScreenname = Combu.CombuManager.localUser.customData["screenName"].ToString();
        } else {
            _tempScreenname = LocalGame.userManager.AccountUsername.text;
        }

        LocalGame.userManager.AccountScreenname.text = _tempScreenname;
        LocalGame.userManager.AccountEmail.text = Combu.CombuManager.localUser.email;

        // Case is ignored, so "GUEST" locks the form too; this block sets every interactable flag
        // again, overriding the earlier settings.
        if (Combu.CombuManager.localUser.userName.ToLower() == "guest") {
            LocalGame.userManager.AccountUsername.interactable     = false;
            LocalGame.userManager.AccountScreenname.interactable   = false;
            LocalGame.userManager.AccountPassword.interactable     = false;
            LocalGame.userManager.AccountPasswordConfirm.interactable = false;
            LocalGame.userManager.AccountEmail.interactable        = false;
            updateAccountButton.interactable = false;
        } else {
            LocalGame.userManager.AccountUsername.interactable     = true;
            LocalGame.userManager.AccountScreenname.interactable   = true;
            LocalGame.userManager.AccountPassword.interactable     = true;
            LocalGame.userManager.AccountPasswordConfirm.interactable = true;
            LocalGame.userManager.AccountEmail.interactable        = true;
            updateAccountButton.interactable = true;
        }
    }
}
