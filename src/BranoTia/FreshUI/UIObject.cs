/*
 * Wraps a UI GameObject and caches the components found on its root at construction; any that are
 * absent stay null. Fluent helpers set layout sizes. A spacer keeps its gap and applies it along
 * the parent's layout axis whenever it is parented. The prefs methods store or restore the value
 * of the first present component under the object's key.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace BranoTia.FreshUI
{
  public class UIObject 
  {
    public string key;
    public Transform transform;
    public GameObject gameObject;
    public LayoutElement layoutElement;
    public HorizontalOrVerticalLayoutGroup layoutGroup;
    public TMP_InputField inputField;
    public TMP_Text text;
    public Toggle toggle;
    public Button button;
    public Slider slider;
    
    /// <summary>
    /// -1 marks a non-spacer; any value of 0 or more is applied on every SetParent.
    /// </summary>
    private float _space;
    private bool _dontSave;

    public UIObject(GameObject go, string k)
    {
      key = k;
      gameObject = go;
      transform = go.transform;
      layoutElement = go.GetComponent<LayoutElement>();
      inputField = go.GetComponent<TMP_InputField>();
      text = go.GetComponent<TMP_Text>();
      toggle = go.GetComponent<Toggle>();
      button = go.GetComponent<Button>();
      slider = go.GetComponent<Slider>();
      layoutGroup = go.GetComponent<HorizontalOrVerticalLayoutGroup>();
      _space = -1;
      _dontSave = false;
    }

    public UIObject SetParent(Transform tr)
    {
      transform.SetParent(tr);

      if(_space >= 0)
        DoSpace(tr.transform);

      return this;
    }

    /// <summary>
    /// For example, gap 20 under a HorizontalLayoutGroup gives sizeDelta (20, 0) and minWidth 20;
    /// under any other parent it gives (0, 20) and minHeight 20. The root needs a RectTransform and
    /// a LayoutElement.
    /// </summary>
    private void DoSpace(Transform parent)
    {
      //if the parent is a horizontal group, we do width, else height
      if(parent.gameObject.GetComponent<HorizontalLayoutGroup>() != null)
      {
        (transform as RectTransform).sizeDelta = new Vector2(_space, 0);
        MinWidth(_space);
      }
      else
      {
        (transform as RectTransform).sizeDelta = new Vector2(0f, _space);
        MinHeight(_space);
      }
    }

    public void SetSpace(float gap)
    {
      _space = gap;
      if(transform.parent != null)
        DoSpace(transform.parent);
    }

    public UIObject MinSize(float w, float h)
    {
      MinWidth(w);
      MinHeight(h);

      return this;
    }

    /// <summary>
    /// Setting flexibleWidth to 0 stops the layout from giving the element extra width, so the
    /// minimum acts as its width.
    /// </summary>
    public UIObject MinWidth(float w)
    {
      layoutElement.minWidth = w;
      layoutElement.flexibleWidth = 0;

      return this;
    }

    public UIObject MinHeight(float h)
    {
      layoutElement.minHeight = h;
      layoutElement.flexibleHeight = 0;

      return this;
    }

    /// <summary>
    /// Only a layout group on the root counts. The error names the key, which is null for groups
    /// built by Modal.
    /// </summary>
    public UIObject Spacing(float s)
    {
      if(layoutGroup == null)
      {
        Debug.LogErrorFormat("UIObject.Spacing() error: {0} is not a group object", key);
        return this;
      }

      layoutGroup.spacing = s;

      return this;
    }

    public UIObject DontSave()
    {
      _dontSave = true;
      return this;
    }

    public bool SaveToPrefs()
    {
      // Objects with no key, and those marked DontSave, are skipped and return false.
      if(_dontSave || string.IsNullOrEmpty(key))
        return false;
      
      // The checks run in a fixed order, so an input field takes precedence over text, toggle or
      // slider on the same root.
      if(inputField != null)
      {
        PlayerPrefs.SetString(key, inputField.text);
        return true;
      }
      else if(text != null)
      {
        PlayerPrefs.SetString(key, text.text);
        return true;
      }
      else if(toggle != null)
      {
        // Stored as "True" or "False", which bool.TryParse in LoadFromPrefs reads back.
        PlayerPrefs.SetString(key, toggle.isOn.ToString());
        return true;
      }
      else if(slider != null)
      {
        PlayerPrefs.SetFloat(key, slider.value);
        return true;
      }

      return false;
    }

    public bool LoadFromPrefs()
    {
      if(_dontSave || string.IsNullOrEmpty(key))
        return false;

      if(inputField != null)
      {
        inputField.text = PlayerPrefs.GetString(key);
        return true;
      }
      else if(text != null)
      {
        text.text = PlayerPrefs.GetString(key);
        return true;
      }
      else if(toggle != null)
      {
        bool isOn;
        // An unparsable or missing value leaves the toggle unchanged, yet the method still reports
        // true.
        if(bool.TryParse(PlayerPrefs.GetString(key), out isOn))
          toggle.isOn = isOn;
        return true;
      }
      else if(slider != null)
      {
        // A key that was never saved yields PlayerPrefs' default of 0.
        slider.value = PlayerPrefs.GetFloat(key);
        return true;
      }

      return false;
    }
  }
}
