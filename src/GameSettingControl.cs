/*
 * Binds one UI Selectable to a PlayerPrefs key. On enable it loads the stored value, or the parsed
 * defaultValue, into the control, then subscribes a handler that writes every later change back
 * under the same key. Only the exact types Toggle, Slider, Scrollbar, Dropdown and InputField are
 * handled. Initialize re-fires the control's onValueChanged with its current value, so the value
 * is saved and every listener sees it.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameSettingControl : MonoBehaviour
{
    public Selectable selectable;

    public string prefsKeyName;
    public string defaultValue;

    private void OnEnable()
    {
        // With no key, the control keeps its current value and no save handler is added.
        if (string.IsNullOrEmpty(prefsKeyName))
        {
            return;
        }
        else
        {
            // GetType() is compared exactly, so a subclass of Toggle or of the other types matches
            // no branch and is left alone. selectable must be assigned whenever a key is set.
            if (selectable.GetType() == typeof(Toggle))
            {
                Toggle toggle = selectable as Toggle;

                // GetString returns an empty string for a missing key, so the default is used. For
                // example, defaultValue "True" with nothing saved gives isOn = true. Text other
                // than true or false throws FormatException.
                toggle.isOn = string.IsNullOrEmpty(PlayerPrefs.GetString(prefsKeyName)) ? bool.Parse(defaultValue) : bool.Parse(PlayerPrefs.GetString(prefsKeyName));

                // The value is set before subscribing, so the load does not write itself back
                // through this handler on first enable. Nothing removes the listener, so each
                // later enable adds another one.
                toggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
            else if (selectable.GetType() == typeof(Slider))
            {
                Slider slider = selectable as Slider;

                // defaultValue must be float text such as "0.75". The slider then clamps the value
                // to its own range.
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

                // The stored int is the option index. Dropdown clamps it to the options that
                // exist.
                dropdown.value = PlayerPrefs.HasKey(prefsKeyName) ? PlayerPrefs.GetInt(prefsKeyName) : int.Parse(defaultValue);

                dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
            }
            else if (selectable.GetType() == typeof(InputField))
            {
                InputField inputField = selectable as InputField;

                // The text is used as it is, so an empty defaultValue is valid here.
                inputField.text = PlayerPrefs.HasKey(prefsKeyName) ? PlayerPrefs.GetString(prefsKeyName) : defaultValue;

                inputField.onValueChanged.AddListener(OnInputFieldValueChanged);
            }
        }
    }

    /// <summary>
    /// Call this after OnEnable so the save handler is already attached when the event fires.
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
        // Writing "true" or "false" as text keeps the value readable by the bool.Parse in
        // OnEnable.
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
