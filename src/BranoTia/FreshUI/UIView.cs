/*
 * Base for panels that fade through their required CanvasGroup using extension Show and Hide
 * methods. Each show or hide broadcasts OnShow or OnHide to this object and its children.
 * WaitForHide returns a task that the next animated Hide completes.
 */
using UnityEngine;
using System.Threading.Tasks;
using DG.Tweening;

using BranoTia.Extensions;

namespace BranoTia.FreshUI
{
  [DisallowMultipleComponent]
  [RequireComponent(typeof(CanvasGroup))]
	public class UIView : MonoBehaviour 
	{
    private CanvasGroup _group;
    private TaskCompletionSource<bool> _hideTask;

    protected virtual void Awake()
    {
      _group = GetComponent<CanvasGroup>();
    }

    public Task WaitForHide()
    {
      // Each call replaces the source, so only the latest caller's task is completed by Hide.
      // WaitForHide must be called before Hide to be signalled.
      _hideTask = new TaskCompletionSource<bool>();
      return _hideTask.Task;
    }
  
    private void DoOnShow()
    {
      // DontRequireReceiver keeps the broadcast from erroring when no component defines OnShow.
      BroadcastMessage("OnShow", SendMessageOptions.DontRequireReceiver);
    }

    private void DoOnHide()
    {
      BroadcastMessage("OnHide", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void DoShow()
    {
      Show();
    }

    public Task Show() 
    {
      DoOnShow();

      return _group.Show();
    }

    public virtual void DoHide()
    {
      Hide();
    }

    public void HideAndDestroy()
    {
      // Destroys the object only after the hide tween's task finishes; Forget discards the
      // resulting task.
      Hide().Then(() => 
      {
        Destroy(gameObject);
      }).Forget();
    }

    public Task Hide() 
    {
      DoOnHide();

      // The waiter is released when the fade starts, not when it ends.
      if(_hideTask != null)
        _hideTask.TrySetResult(true);

      return _group.Hide();
    }

    public void ShowInstant() 
    {
      DoOnShow();

      _group.ShowInstant();
    }

    /// <summary>
    /// Unlike Hide, this does not complete a pending WaitForHide task.
    /// </summary>
    public void HideInstant() 
    {
      DoOnHide();

      _group.HideInstant();
    }
	}
}
