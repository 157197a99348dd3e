/*
 * When the sibling Toggle changes, stores its on state in the player's music setting and passes
 * the same value to ToggleMusic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Combu;
using Combu.AccountManagement.Enums;
using Combu.Extensions;
using Combu.LeaderBoards;
using Combu.LeaderBoards.Enums;

public class Music_Play : MonoBehaviour {
    public void OnToggleChange() {
        LocalGame.playerManager.playerInfo.enableMusic = GetComponent<Toggle>().isOn;
        LocalGame.playerManager.playerInfo.ToggleMusic(GetComponent<Toggle>().isOn);
    }
}
