/*
 * Shows the final score and wires the play-again and main-menu buttons. On wake it jumps to the
 * main camera's position and takes on the player's current rigidbody velocity.
 */
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using BranoTia.Extensions;
using BranoTia.Utility;
    
[RequireComponent(typeof(Rigidbody))]
public class GameOverScreen : MonoBehaviour {
    [SerializeField] private TMP_Text _score;

    private Rigidbody _body;
    private void Awake() {
        _body = GetComponent<Rigidbody>();
        transform.position = Camera.main.transform.position;
        _body.velocity = Player.Instance.Body.velocity;
        _score.text = $"Score: {GameManager.CurrentScore.FriendlyNumber()}";
    }

    public void UI_PlayAgain() {
        Reload().Forget();
    }

    /// <summary>
    /// Destroys this screen only after the level reload task has finished.
    /// </summary>
    private async Task Reload() {
        await GameManager.ReloadLevel();
        Destroy(gameObject);
    }

    public void UI_MainMenu() {
        GameManager.GotoMainMenu().Forget();
    }
}
