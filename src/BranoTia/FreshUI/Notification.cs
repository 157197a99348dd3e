/*
 * A dismissable message view. Clicking its button raises ClickEvent, and Timeout schedules a hide
 * after a delay. Timeout and MinWidth return the notification so calls can be chained. DoHide
 * raises HideEvent before the fade-out starts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace BranoTia.FreshUI
{
  [RequireComponent(typeof(LayoutElement))]
	public class Notification : UIView 
	{
    [SerializeField]
    private TMP_Text _message;

    [SerializeField]
    private Button _button;

    private LayoutElement _layoutElement;

    public string Message 
    {
      get { return _message.text; }
      set { _message.text = value; }
    }

    public NotificationEvent ClickEvent
    {
        get;
        set;
    }

    public NotificationEvent HideEvent
    {
        get;
        set;
    }

    protected override void Awake()
    {
      base.Awake();

      _layoutElement = GetComponent<LayoutElement>();

      // DoInput reads ClickEvent at click time, so a handler set later with OnClick still takes
      // effect.
      _button.onClick.AddListener(DoInput);
    }

    public static Notification Create() 
    {
      return null;
    }

    public Notification Timeout(float time = 3)
    {
      // Invokes by name, so the overriding DoHide runs after the given seconds; calling this twice
      // schedules two hides.
      Invoke("DoHide", time);

      return this;
    }

    public Notification MinWidth(float width)
    {
      // _layoutElement is assigned in Awake, so this must not be called before Awake has run.
      _layoutElement.minWidth = width;

      return this;
    }

    private void DoInput()
    {
      if(ClickEvent != null)
        ClickEvent.Invoke(this);
    }

    public void OnClick(NotificationEvent evt)
    {
        ClickEvent = evt;
    }

    private void OnHide()
    {
    }

    /// <summary>
    /// Replaces any earlier handler rather than adding another.
    /// </summary>
    public void OnHide(NotificationEvent evt)
    {
        HideEvent = evt;
    }

    public override void DoHide()
    {
      if(HideEvent != null)
        HideEvent.Invoke(this); 

      Hide();
    }
	}
}
