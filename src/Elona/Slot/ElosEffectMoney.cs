/*
 * Floating money popup: SetText fills in and scatters the label, and Play fades it in and out as
 * it rises, then destroys the object.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Elona.Slot
{

	public class ElosEffectMoney : MonoBehaviour
	{
		public Text textAmount;
		public Text textHint;
		public CanvasGroup cg;
		public Ease ease;

		public ElosEffectMoney SetText(int amount, string hint)
		{
			this.textAmount.text = amount.ToString();
			this.textHint.text = hint;

			Vector2 v = this.transform.localPosition;
			v.x = v.x + UnityEngine.Random.Range(-50f, 50f);
			v.y = v.y + UnityEngine.Random.Range(-50f, 50f);
			this.transform.localPosition = v;

			// Integer division adds one point per 5 credits to a base of 60, clamped to 60–150; an
			// amount of 200 gives size 100 with a hint size of 70.
			int fontSize = Mathf.Clamp(60 + amount / 5, 60, 150);
			this.textAmount.fontSize = fontSize;
			this.textHint.fontSize = (int)(fontSize * 0.7f);
			return this;
		}

		public void Play(float y, float duration)
		{
			this.cg.alpha = 0f;
			this.cg.DOFade(1f, duration * 0.5f).SetLoops(2, LoopType.Yoyo).SetEase(this.ease);
			// The move lasts 0.1 seconds longer than the two fade legs combined, so the object is
			// destroyed only after it has faded back out.
			this.transform.DOLocalMoveY(this.transform.localPosition.y + y, duration + 0.1f, false).OnComplete(delegate
			{
				UnityEngine.Object.Destroy(base.gameObject);
			});
		}
	}
}
