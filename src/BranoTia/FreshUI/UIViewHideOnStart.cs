/*
 * Hides the sibling UIView instantly in Start, after all Awake calls have run, so the view begins
 * invisible with no fade.
 */
using UnityEngine;
using System.Threading.Tasks;
using DG.Tweening;

using BranoTia.Extensions;

namespace BranoTia.FreshUI
{
  [DisallowMultipleComponent]
  [RequireComponent(typeof(UIView))]
	public class UIViewHideOnStart : MonoBehaviour 
	{
    private CanvasGroup _group;
    private TaskCompletionSource<bool> _hideTask;

    protected void Start()
    {
      GetComponent<UIView>().HideInstant();
    }  
	}
}
