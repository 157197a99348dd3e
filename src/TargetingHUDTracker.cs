/*
 * Gives the object it sits on its own targeting reticle, cloned from the TargetingHUD prefab under
 * the prefab's parent, moved each frame to the object's screen position and switched to the hot
 * color and alternate outlines when the object has line of sight to the HUD's player within
 * fireDistance. The clone is made once, on the first enable that finds a TargetingHUD, and
 * destroyed with the tracker.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetingHUDTracker : MonoBehaviour
{
    [SerializeField] protected Color coldColor = new Color(1.0f, 1.0f, 1.0f, 0.25f);
    [SerializeField] protected Color hotColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);

    protected TargetingHUD targetingHUD;
    protected Camera mainCamera;
    protected TargetingHUDReticle targetingHUDReticle;

    public float fireDistance { get; set; }
    public GameObject reticleInstance { get; protected set; }

    protected Outline[] outlines;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    private void OnEnable()
    {
        targetingHUD = FindObjectOfType<TargetingHUD>();
        if (!targetingHUD)
        {
            Debug.LogError("Could not locate TargetingHUD");
            return;
        }
        // fireDistance is re-read on every enable, before the early return, so later changes on
        // the HUD reach existing trackers.
        fireDistance = targetingHUD.fireDistance;

        if (reticleInstance)
        {
            return;
        }

        reticleInstance = Instantiate(targetingHUD.targetReticlePrefab, targetingHUD.targetReticlePrefab.transform.parent);
        reticleInstance.name = string.Format("{0} ({1})", targetingHUD.targetReticlePrefab.name, reticleInstance.GetInstanceID().ToString());
        targetingHUDReticle =
            reticleInstance.GetComponent<TargetingHUDReticle>();

        targetingHUDReticle.GetComponent<Image>().color = coldColor;
        targetingHUDReticle.SetTargetTracker(this);
        targetingHUDReticle.gameObject.SetActive(true);

        outlines = reticleInstance.GetComponents<Outline>();
    }

    private void OnDestroy()
    {
        Destroy(reticleInstance?.gameObject);
    }

    /// <summary>
    /// LateUpdate runs after movement in Update, so the reticle follows the object's position for
    /// the current frame.
    /// </summary>
    protected void LateUpdate()
    {
        if (mainCamera)
        {
            reticleInstance.transform.position = mainCamera.WorldToScreenPoint(transform.position);
        }

        // Check hit
        targetingHUDReticle.reticleTransition.enabled =
            transform.HasLineOfSight(targetingHUD.player, targetingHUD.layerMask, fireDistance);

        if (targetingHUDReticle.reticleTransition.enabled)
        {
            targetingHUDReticle.GetComponent<Image>().color = hotColor;

            // Checking the first outline makes the swap happen only on the first hot frame: the
            // first outline turns off and the rest turn on.
            if (outlines[0].enabled)
            {
                outlines[0].enabled = false;

                for (int i = 1; i < outlines.Length; i++)
                {
                    outlines[i].enabled = true;
                }
            }
        }
    }
}
