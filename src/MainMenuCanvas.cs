/*
 * Keeps one canvas per scene as a static singleton and gives the user manager this canvas's
 * leaderboard loading text.
 */
using UnityEngine;

public class MainMenuCanvas : MonoBehaviour {
    public static MainMenuCanvas instance;
    public GameObject leaderboardLoadingText;

    void Awake () {
        if (!instance) {
            instance = this;
        } else {
            Destroy(this.gameObject);
        }

        // Runs even on a duplicate, because Destroy is deferred, so the newest Awake sets the
        // text.
        LocalGame.userManager.loadingText = leaderboardLoadingText;
    }

    public void ShowLeaderboard(int delay) {
        LocalGame.userManager.loadingText = leaderboardLoadingText;
        LocalGame.userManager.GetLeaderboardsScores(delay);
    }
}
