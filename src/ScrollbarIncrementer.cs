/*
 * Moves a Scrollbar while a button is held. Pointer down starts a coroutine that waits one tick,
 * nudges the value up or down and then restarts itself, and pointer up stops it by name. Each step
 * disables this button when its end is reached and enables the partner button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

[RequireComponent(typeof(Button))]
public class ScrollbarIncrementer : MonoBehaviour {
    [Range(0.0001f, 1f)]
    public float      m_ScrollTick    = 0.005f;
    [Range(0.01f, 10f)]
    public float      m_ScrollAmount  = 1f;
    public Scrollbar  m_Scrollbar;
    public Button     m_OtherButton;
    Button            m_thisButton;

    void Awake () {
        if (!m_thisButton) {
            m_thisButton = GetComponent<Button>();
        }
    }

    public void OnPointerDown(bool increment) {
        // Started by name because StopCoroutine with a string stops only coroutines begun with
        // that same string.
        StartCoroutine("DoScrollbarAction", increment);
        print("ScrollbarIncrementer(increment = " + increment.ToString() + ")::OnPointerDown()");
    }

    public void OnPointerUp() {
        StopCoroutine("DoScrollbarAction");
        print("ScrollbarIncrementer::OnPointerUp()");
    }

    IEnumerator DoScrollbarAction(bool increment) {
        yield return new WaitForSecondsRealtime(m_ScrollTick);

        if (increment) {
            Increment();
        } else {
            Decrement();
        }

        // Each pass starts a fresh coroutine under the same name, so stopping by name also catches
        // the one now running.
        StartCoroutine("DoScrollbarAction", increment);
    }

    void Increment() {
        if (m_Scrollbar==null || m_OtherButton==null) {
            throw new System.Exception("Setup ScrollbarIncrementer first!");
        }

        // The step scales with frame time, not with the tick: with amount 1 and a 60 fps frame the
        // value grows by about 0.017, clamped to 0..1.
        m_Scrollbar.value = Mathf.Clamp(m_Scrollbar.value + m_ScrollAmount * Time.unscaledDeltaTime, 0f, 1f);
        m_thisButton.interactable = (m_Scrollbar.value != 1f);
        m_OtherButton.interactable = true;
    }

    void Decrement() {
        if (m_Scrollbar==null || m_OtherButton==null) {
            throw new System.Exception("Setup ScrollbarIncrementer first!");
        }

        m_Scrollbar.value = Mathf.Clamp(m_Scrollbar.value - m_ScrollAmount * Time.unscaledDeltaTime, 0f, 1f);
        m_thisButton.interactable = (m_Scrollbar.value != 0f);
        m_OtherButton.interactable = true;
    }
}
