using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// These callbacks fire only if the object has a raycast-target Graphic and the scene has an
/// EventSystem.
/// </summary>
public class LookPadUp : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    // on click down
    public void OnPointerDown(PointerEventData eventData) {

    }

    // on click up
    public void OnPointerUp(PointerEventData eventData) {

    }
}
