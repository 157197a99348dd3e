/*
 * Shows and hides a CanvasGroup, either through a DOTween fade returned as a Task, or at once.
 * Both paths first kill any tween running on the group, and set interactable and raycast blocking
 * together, before a fade begins.
 */
using System.Threading.Tasks;
using UnityEngine;
using DG.Tweening;

namespace BranoTia.Extensions {
	public static class CanvasGroupExtensions
	{
		public static Task Show(this CanvasGroup group, float duration = 0.25f)
		{
			return Fade(group, 1f, true, duration);
		}

		public static Task Hide(this CanvasGroup group, float duration = 0.25f)
		{
			return Fade(group, 0f, false, duration);
		}

		public static void ShowInstant(this CanvasGroup group)
		{
			Set(group, 1f, true);
		}

		public static void HideInstant(this CanvasGroup group)
		{
			Set(group, 0f, false);
		}

		// A fade still running on the group is killed, so the last call wins.
		private static Task Fade(CanvasGroup group, float alpha, bool visible, float duration)
		{
			group.DOKill();
			group.interactable = visible;
			group.blocksRaycasts = visible;
			return group.DOFade(alpha, duration).ToTask();
		}

		private static void Set(CanvasGroup group, float alpha, bool visible)
		{
			// Killing first keeps a running fade from overwriting this alpha.
			group.DOKill();
			group.alpha = alpha;
			group.interactable = visible;
			group.blocksRaycasts = visible;
		}
	}
}
