/*
 * Deactivates its GameObject on the game-over event, and unsubscribes when destroyed so the
 * listener does not outlive it.
 */
using UnityEngine;

public class DisableOnGameOver : MonoBehaviour
{
    void Awake()
    {
        GameEvents.eventGameOver.AddListener(OnGameOver);
    }

    void OnDestroy()
    {
        GameEvents.eventGameOver.RemoveListener(OnGameOver);
    }

    void OnGameOver()
    {
        this.gameObject.SetActive(false);
    }
}
