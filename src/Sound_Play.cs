/*
 * When the sibling Toggle changes, stores its state in the player's action-sound setting and
 * passes the same value to ToggleActionSound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Combu;
using Combu.AccountManagement.Enums;
using Combu.Extensions;
using Combu.LeaderBoards;
using Combu.LeaderBoards.Enums;

public class Sound_Play : MonoBehaviour {
    public void OnToggleChange() {
        LocalGame.playerManager.playerInfo.enableActionSound = GetComponent<Toggle>().isOn;
        LocalGame.playerManager.playerInfo.ToggleActionSound(GetComponent<Toggle>().isOn);
    }
}
