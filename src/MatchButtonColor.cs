/*
 * Every frame, sets a Text's colour to the colour that the linked Button's ColorBlock gives for a
 * tracked state. SetButtonState sets that state by string, and it becomes Disabled whenever the
 * button is not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MatchButtonColor : MonoBehaviour {
    public enum ButtonStates { Normal, Highlighted, Pressed, Disabled }

    ButtonStates          m_ButtonState;
    [SerializeField]
    UnityEngine.UI.Button m_Button;
    Text                  m_Text;
    public ButtonStates ButtonState { get { return m_ButtonState; } }

    void Start () {
        if (!m_Text) {
            m_Text = GetComponent<Text>();
        }
    }

    void Update () {
        SetTextColor();
    }

    /// <summary>
    /// Accepts "normal", "over" and "pressed"; any other string, null included, gives Normal, and
    /// no string selects Disabled.
    /// </summary>
    public void SetButtonState(string state) {
        switch (state) {
        case "normal":
            m_ButtonState = ButtonStates.Normal;
            break;
        case "over":
            m_ButtonState = ButtonStates.Highlighted;
            break;
        case "pressed":
            m_ButtonState = ButtonStates.Pressed;
            break;
        default:
            m_ButtonState = ButtonStates.Normal;
            break;
        }
    }

    void SetTextColor() {
        // Without a linked Button the text keeps its own colour.
        if (!m_Button) {
            return;
        }

        // Disabled is stored in the state and stays after the button is interactable again, until
        // SetButtonState sets another state.
        if (!m_Button.interactable) {
            m_ButtonState = ButtonStates.Disabled;
        }

        switch (m_ButtonState) {
        case ButtonStates.Normal:
            m_Text.color = m_Button.colors.normalColor;
            break;
        case ButtonStates.Highlighted:
            m_Text.color = m_Button.colors.highlightedColor;
            break;
        case ButtonStates.Pressed:
            m_Text.color = m_Button.colors.pressedColor;
            break;
        case ButtonStates.Disabled:
            m_Text.color = m_Button.colors.disabledColor;
            break;
        }
    }
}
