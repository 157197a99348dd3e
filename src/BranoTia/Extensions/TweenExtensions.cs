/*
 * Turns a DOTween tween's completion into a Task or an AOFL promise.
 */
using System;
using System.Threading.Tasks;

using DG.Tweening;

using AOFL.Promises.V1.Core;
using IPromise = AOFL.Promises.V1.Interfaces.IPromise;

namespace BranoTia.Extensions {
	public static class TweenExtensions
	{
		public static async Task<Tween> ToTask(this Tween tween)
		{
			var completionSource = new TaskCompletionSource<Tween>();
        
			// OnComplete sets the tween's completion callback, replacing any set before. A tween
			// killed before completing leaves this task pending for good.
			tween.OnComplete(() => completionSource.SetResult(tween));
        
			return await completionSource.Task;
		}

        public static IPromise ToPromise(this Tween tween)
        {
			var p = new Promise();
			tween.OnComplete(p.Resolve);
			return p;
        }
	}
}
