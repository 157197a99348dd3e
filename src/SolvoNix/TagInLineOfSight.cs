/*
 * Each physics step casts a ray from the main camera through a screen point. When it hits
 * something on layerMask, it invokes onSuccess if the hit object carries the configured tag and
 * onFail otherwise.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SolvoNix
{
    public class TagInLineOfSight : MonoBehaviour
    {
        [SerializeField]
        protected string tag;
        [SerializeField]
        private LayerMask layerMask;

        [SerializeField] protected UnityEvent onSuccess = new UnityEvent();
        [SerializeField] protected UnityEvent onFail = new UnityEvent();

        [SerializeField]
        protected Transform source;
        protected Camera mainCamera;
        protected Vector3 screenVector;

        void Awake()
        {
            mainCamera = Camera.main;
        }

        void FixedUpdate()
        {
            if (source) {
                // The source's position goes straight into ScreenPointToRay. Without a source the
                // screen centre is used, for example (960, 540) at 1920×1080.
                screenVector = source.position;
            } else {
                screenVector.x = Screen.width / 2.0f;
                screenVector.y = Screen.height / 2.0f;
            }

            Ray ray = mainCamera.ScreenPointToRay(screenVector);
            // A miss invokes neither event.
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, layerMask)) {
                Debug.DrawLine(ray.origin, hit.point, Color.red);
                Debug.Log("hit " + hit.point);

                if (hit.collider.gameObject.tag == tag) {
                    onSuccess.Invoke();
                } else {
                    onFail.Invoke();
                }
            }
        }
    }
}
