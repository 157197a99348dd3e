/*
 * Takes pointer down and up events on a UI element; both handlers are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LookPadLeft : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
    public void OnPointerDown(PointerEventData eventData) {

    }

    public void OnPointerUp(PointerEventData eventData) {

    }
}
