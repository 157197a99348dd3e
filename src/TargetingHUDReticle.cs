/*
 * Lets a HUD reticle fire at its tracked target. Each frame, when the player's fire button goes
 * down with the pointer inside the reticle's rect, it broadcasts RequestFire with the tracker's
 * transform through the player's hierarchy. Touches act as the mouse, so taps count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ControlFreak2;

[RequireComponent (typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroupTransition))]
public class TargetingHUDReticle : MonoBehaviour {
    public CanvasGroupTransition reticleTransition { get; protected set; }
    public RectTransform         rectTransform     { get; protected set; }
    [SerializeField]
    protected TargetingHUDTracker _tracker;
    public    TargetingHUDTracker  tracker {
        get { return _tracker; }
        set { _tracker = value; }
    }
    protected Player             player;
    protected Vector2            mousePosition;

    void Awake () {
        CF2Input.simulateMouseWithTouches = true;
        rectTransform        = GetComponent<RectTransform>();
        player               = FindObjectOfType<Player>();
        reticleTransition    = GetComponent<CanvasGroupTransition>();
    }

    void Update () {
        // Nothing happens until both a Player and a tracker are present.
        if (player && _tracker) {
            if (CF2Input.GetButtonDown(player.fireAxis)) {
                if (IsMouseInsideRect()) {
                    // With DontRequireReceiver, the broadcast raises no error when nothing handles
                    // RequestFire.
                    player.BroadcastMessage("RequestFire", _tracker.transform, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public bool IsMouseInsideRect() {
        // The pointer is mapped into the rect's local space so that Rect.Contains can test it.
        mousePosition = rectTransform.InverseTransformPoint(CF2Input.mousePosition);

        return rectTransform.rect.Contains(mousePosition);
    }

    public void SetTargetTracker(TargetingHUDTracker tracker) {
        _tracker = tracker;
    }
}
