/*
 * Keeps a static instance that spawns the IAP canvas through GameEvents and hides it through
 * IAPCanvas's own instance.
 */
using UnityEngine;

public class ShowIAPCanvas : MonoBehaviour {
    public static ShowIAPCanvas Instance;

    void Awake () {
        Instance = this;
    }

    public void ShowCanvas() {
        GameEvents.eventSpawnIAPCanvas.Invoke();
    }

    public void HideCanvas() {
        IAPCanvas.Instance.HideCanvas();
    }
}
