/*
 * Runs in edit mode as well, filling in the button reference from the Button on this object when
 * none was assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Button))]
public class WatchButtonState : MonoBehaviour
{
    [SerializeField] private Button m_myButton;

    private Color startingColor = Color.white;

    private void Awake()
    {
        if (!m_myButton)
        {
            m_myButton = GetComponent<Button>();
        }
    }
}
