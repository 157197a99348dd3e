/*
 * Ties a single Selectable to a PlayerPrefs entry. Enabling loads the saved value, falling back to
 * parsing defaultValue, and attaches a listener that stores each new value under prefsKeyName.
 * Only controls whose exact type is Toggle, Slider, Scrollbar, Dropdown or InputField are handled.
 * Initialize raises onValueChanged with the control's present value, which stores it and notifies
 * every other listener too.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameSettingsControl : MonoBehaviour
{
    public Selectable selectable;

    public string prefsKeyName;
    public string defaultValue;

    private void OnEnable()
    {
        // An empty key leaves the control as it is and attaches no listener.
        if (string.IsNullOrEmpty(prefsKeyName))
        {
            return;
        }
        else
        {
            // Because the type must match exactly, subclasses of these controls fall through every
            // branch. selectable must not be null once a key is given.
            if (selectable.GetType() == typeof(Toggle))
            {
                Toggle toggle = selectable as Toggle;

                // A missing key reads back as an empty string, which selects defaultValue. For
                // example, "false" gives isOn = false. Strings that are not true or false make
                // bool.Parse throw FormatException.
                toggle.isOn = string.IsNullOrEmpty(PlayerPrefs.GetString(prefsKeyName)) ? bool.Parse(defaultValue) : bool.Parse(PlayerPrefs.GetString(prefsKeyName));

                // Loading happens before the listener is added, so the first load is not
                // immediately saved again by this handler. Listeners are never removed, so
                // re-enabling stacks another one.
                toggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
            else if (selectable.GetType() == typeof(Slider))
            {
                Slider slider = selectable as Slider;

                // defaultValue has to parse as a float, for example "0.5". The slider clamps the
                // loaded value to its min and max.
                slider.value = PlayerPrefs.HasKey(prefsKeyName) ? PlayerPrefs.GetFloat(prefsKeyName) : float.Parse(defaultValue);

                slider.onValueChanged.AddListener(OnSliderValueChanged);
            }
            else if (selectable.GetType() == typeof(Scrollbar))
            {
                Scrollbar scroll = selectable as Scrollbar;

                scroll.value = PlayerPrefs.HasKey(prefsKeyName) ? PlayerPrefs.GetFloat(prefsKeyName) : float.Parse(defaultValue);

                scroll.onValueChanged.AddListener(OnScrollbarValueChanged);
            }
            else if (selectable.GetType() == typeof(Dropdown))
            {
                Dropdown dropdown = selectable as Dropdown;

                // The saved int is an option index, which Dropdown clamps to its option count.
                dropdown.value = PlayerPrefs.HasKey(prefsKeyName) ? PlayerPrefs.GetInt(prefsKeyName) : int.Parse(defaultValue);

                dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
            }
            else if (selectable.GetType() == typeof(InputField))
            {
                InputField inputField = selectable as InputField;

                // The string needs no parsing, so any defaultValue, even an empty one, works.
                inputField.text = PlayerPrefs.HasKey(prefsKeyName) ? PlayerPrefs.GetString(prefsKeyName) : defaultValue;

                inputField.onValueChanged.AddListener(OnInputFieldValueChanged);
            }
        }
    }

    /// <summary>
    /// Only useful once OnEnable has attached the listener. Otherwise nothing is written to
    /// PlayerPrefs.
    /// </summary>
    public void Initialize()
    {
        if (selectable.GetType() == typeof(Toggle))
        {
            Toggle toggle = selectable as Toggle;

            toggle.onValueChanged.Invoke(toggle.isOn);
        }
        else if (selectable.GetType() == typeof(Slider))
        {
            Slider slider = selectable as Slider;

            slider.onValueChanged.Invoke(slider.value);
        }
        else if (selectable.GetType() == typeof(Scrollbar))
        {
            Scrollbar scroll = selectable as Scrollbar;

            scroll.onValueChanged.Invoke(scroll.value);
        }
        else if (selectable.GetType() == typeof(Dropdown))
        {
            Dropdown dropdown = selectable as Dropdown;

            dropdown.onValueChanged.Invoke(dropdown.value);
        }
        else if (selectable.GetType() == typeof(InputField))
        {
            InputField inputField = selectable as InputField;

            inputField.onValueChanged.Invoke(inputField.text);
        }
    }

    #region Events

    private void OnToggleValueChanged(bool value)
    {
        // Saving as "true" or "false" text lets OnEnable read it back with bool.Parse.
        PlayerPrefs.SetString(prefsKeyName, value ? "true" : "false");
    }

    private void OnSliderValueChanged(float value)
    {
        PlayerPrefs.SetFloat(prefsKeyName, value);
    }

    private void OnScrollbarValueChanged(float value)
    {
        PlayerPrefs.SetFloat(prefsKeyName, value);
    }

    private void OnDropdownValueChanged(int value)
    {
        PlayerPrefs.SetInt(prefsKeyName, value);
    }

    private void OnInputFieldValueChanged(string value)
    {
        PlayerPrefs.SetString(prefsKeyName, value);
    }
    #endregion
}
