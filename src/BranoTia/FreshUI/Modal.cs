/*
 * Builds a dialog at runtime. Each builder method instantiates a prefab under _objectParent, wraps
 * it in a UIObject, and registers it by key when a key is given. Sliders, toggles, radios and
 * buttons route their change or click events to GetInput. GetInput calls the InputEvent callback
 * and records the object as the latest input, which AwaitInput then returns and clears. The group
 * methods move already-built objects into a layout prefab and add any toggles to its ToggleGroup.
 * Saving and loading to prefs is handed to each registered object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

namespace BranoTia.FreshUI
{
	public class Modal : UIView 
	{
    /// <summary>
    /// Holds only objects created with a key, so spacers and groups cannot be found through
    /// GetObject and are skipped by the prefs methods.
    /// </summary>
    private Dictionary<string, UIObject> _objects = new Dictionary<string, UIObject>();

    [SerializeField]
    private TMP_Text _title;

    [SerializeField]
    private RectTransform _objectParent;

    [SerializeField]
    private GameObject _horizontalGroupPrefab;

    [SerializeField]
    private GameObject _verticalGroupPrefab;

    [SerializeField]
    private GameObject _actionButtonPrefab;

    [SerializeField]
    private GameObject _normalButtonPrefab;

    [SerializeField]
    private GameObject _cancelButtonPrefab;

    [SerializeField]
    private GameObject _sliderPrefab;

    [SerializeField]
    private GameObject _radioPrefab;

    [SerializeField]
    private GameObject _togglePrefab;

    [SerializeField]
    private GameObject _textBlockPrefab;

    [SerializeField]
    private GameObject _inputFieldPrefab;

    [SerializeField]
    private GameObject _spacePrefab;

    /// <summary>
    /// Set by GetInput and cleared by AwaitInput; null means no input is waiting to be consumed.
    /// </summary>
    private UIObject _lastInputObject;

    public string Title 
    {
      get { return _title.text; }
      set { _title.text = value;}
    }

    public Dictionary<string, UIObject> Objects
    {
      get { return _objects; }
    }

    public ModalEvent InputEvent
    {
        get;
        set;
    }

    protected override void Awake()
    {
      base.Awake();
    }

    public static Modal Create() 
    {
      return null;
    }

    public void SetTitle(string title)
    {
      Title = title;
    }

    /// <summary>
    /// With the default null key the text block is not registered, so SetTextBlock can only reach
    /// it if a key was passed.
    /// </summary>
    public UIObject TextBlock(string text, string key = null)
    {
      UIObject uiObj = Create(_textBlockPrefab, key);

      uiObj.gameObject.GetComponent<TMP_Text>().text = text;

      return uiObj;
    }

    public UIObject InputField(string key, string text = null, string placeholder = null)
    {
      UIObject uiObj = Create(_inputFieldPrefab, key);
      TMP_InputField input = uiObj.gameObject.GetComponent<TMP_InputField>();

      if(placeholder != null)
        input.placeholder.GetComponent<TMP_Text>().text = placeholder;
      
      input.text = text;
      
      return uiObj;
    }

    /// <summary>
    /// The spacer has a parent from the moment it is created, so SetSpace sizes it at once; moving
    /// it into a group later sizes it again along that group's axis.
    /// </summary>
    public UIObject Space(float gap)
    {
      UIObject uiObj = Create(_spacePrefab);

      uiObj.SetSpace(gap);

      return uiObj;
    }

    public UIObject Slider(string key)
    {
      // Uses a 0 to 1 range starting at 0.
      return Slider(key, new Vector2(0, 1), 0);
    }

    public UIObject Slider(string key, Vector2 range, float startValue)
    {
      UIObject uiObj = Create(_sliderPrefab, key);
      Slider sliderObj = uiObj.gameObject.GetComponent<Slider>();
      
      sliderObj.minValue = range.x;
      sliderObj.maxValue = range.y;
      sliderObj.value = startValue;

      // Fires on every value change, so dragging a slider reports many inputs in a row.
      sliderObj.onValueChanged.AddListener(delegate 
      {
        GetInput(uiObj);
      });

      return uiObj;
    }

    public UIObject Radio(string text, bool defaultValue = false)
    {
      // The label doubles as the key, so two radios with the same label share one dictionary
      // entry.
      return Radio(text, text, defaultValue);
    }

    public UIObject Radio(string key, string text, bool defaultValue = false)
    {
      UIObject uiObj = Create(_radioPrefab, key);
      Toggle radioObj = uiObj.gameObject.GetComponent<Toggle>();

      radioObj.isOn = defaultValue;

      uiObj.gameObject.GetComponentInChildren<TMP_Text>().text = text;

      radioObj.onValueChanged.AddListener(delegate 
      {
        GetInput(uiObj);
      });

      return uiObj;
    }

    public UIObject Toggle(string text, bool defaultValue = false)
    {
      return Toggle(text, text, defaultValue);
    }

    public UIObject Toggle(string key, string text, bool defaultValue = false)
    {
      UIObject uiObj = Create(_togglePrefab, key);
      Toggle toggleObj = uiObj.gameObject.GetComponent<Toggle>();

      toggleObj.isOn = defaultValue;

      uiObj.gameObject.GetComponentInChildren<TMP_Text>().text = text;

      toggleObj.onValueChanged.AddListener(delegate 
      {
        GetInput(uiObj);
      });

      return uiObj;
    }

    public UIObject ActionButton(string text)
    {
      return AddButton(_actionButtonPrefab, text, text);
    }

    public UIObject Button(string text)
    {
      return AddButton(_normalButtonPrefab, text, text);
    }

    public UIObject CancelButton(string text)
    {
      return AddButton(_cancelButtonPrefab, text, text);
    }

    /// <summary>
    /// Buttons are always keyed by their label, so the clicked object's key tells the caller which
    /// button was pressed.
    /// </summary>
    private UIObject AddButton(GameObject prefab, string key, string text)
    {
      UIObject uiObject = Create(prefab, key);
      Button button = uiObject.gameObject.GetComponent<Button>();
      
      uiObject.gameObject.GetComponentInChildren<TMP_Text>().text = text;
      
      button.onClick.AddListener(delegate 
      {
        GetInput(uiObject);
      });

      return uiObject;
    }

    public UIObject HorizontalGroup(string title, params UIObject[] list)
    {
      return Group(title, _horizontalGroupPrefab, list);
    }

    public UIObject VerticalGroup(string title, params UIObject[] list)
    {
      return Group(title, _verticalGroupPrefab, list);
    }

    /// <summary>
    /// The prefab is looked up for a ToggleGroup. Without one, groupObject is null and each
    /// toggle's group is set to null, so the toggles act independently.
    /// </summary>
    public UIObject Group(string title, GameObject prefab, params UIObject[] list)
    {
      UIObject uiObject = Create(prefab);
      ToggleGroup groupObject = uiObject.gameObject.GetComponent<ToggleGroup>();

      foreach (UIObject item in list)
      {
        // Items were first created under _objectParent; SetParent moves them here and resizes
        // spacers for this group's layout direction.
        item.SetParent(uiObject.transform);

        Toggle toggle = item.gameObject.GetComponent<Toggle>();

        if(toggle != null)
        {
          toggle.group = groupObject;
        }
      }

      return uiObject;
    }

    public UIObject GetObject(string key)
    {
      UIObject uiObj;

      if(!_objects.TryGetValue(key, out uiObj))
      {
        // An unknown key throws instead of returning null.
        throw new System.Exception($"No Object for key {key}");
      }

      return uiObj;
    }

    public void SetTextBlock(string key, string text)
    {
      UIObject uiObj = GetObject(key);
      
      // Works only for objects whose root has a TMP_Text, such as text blocks; otherwise
      // uiObj.text is null.
      uiObj.text.text = text;
    }

    private void GetInput(UIObject uiObj)
    {
      // The callback runs before the object is stored, so it sees the previous value of
      // _lastInputObject.
      if(InputEvent != null)
        InputEvent.Invoke(uiObj);

      _lastInputObject = uiObj;
    }

    public void OnInput(ModalEvent evt)
    {
        InputEvent = evt;
    }

    /// <summary>
    /// Polls every millisecond. If several inputs arrive between two checks, only the latest is
    /// returned and the earlier ones are lost.
    /// </summary>
    public async Task<UIObject> AwaitInput()
    {
      while(_lastInputObject == null)
      {
        await Task.Delay(1);
      }

      UIObject input = _lastInputObject;
      
      _lastInputObject = null;

      return input;
    }

    private UIObject Create(GameObject prefab, string key = null)
    {
      GameObject go = GameObject.Instantiate(prefab,  _objectParent);
      UIObject uiObj = new UIObject(go, key);

      if(key != null)
      {
        // A duplicate key is logged but still overwrites the entry, so the dictionary keeps the
        // newest object while the older GameObject stays in the hierarchy.
        if(_objects.ContainsKey(key))
          Debug.LogErrorFormat("Error adding {0}, key already in use", key);
        
        go.name = key;

        _objects[key] = uiObj;
      }

      return uiObj;
    }

    public void SaveToPrefs()
    {
      foreach (var item in Objects.Values)
      {
        item.SaveToPrefs();
      }
    }

    public void LoadFromPrefs()
    {
      foreach (var item in Objects.Values)
      {
        item.LoadFromPrefs();
      }
    }
	}
}
