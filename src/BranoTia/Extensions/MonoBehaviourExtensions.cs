/*
 * Wraps coroutines and delays in AOFL promises that runner coroutines on the given MonoBehaviour
 * resolve when the work ends; deactivating or destroying that object halts them unresolved.
 */
using UnityEngine;
using System.Collections;
using AOFL.Promises.V1.Interfaces;
using AOFL.Promises.V1.Core;

namespace BranoTia.Extensions {

	public static class MonoBehaviourExtensions {
		public static IPromise StartCoroutineAsPromise(this MonoBehaviour mb, IEnumerator co) {
			var p = new Promise();
			mb.StartCoroutine(mb.Runner(co, p));
			return p;
		}

		public static IEnumerator Runner(this MonoBehaviour mb, IEnumerator co, IPromise p) {
			yield return mb.StartCoroutine(co);
			p.Resolve();
		
	 }

		public static IPromise<T> StartCoroutineAsPromise<T>(this MonoBehaviour mb, IEnumerator co) {
			var p = new Promise<T>();
			mb.StartCoroutine(mb.Runner<T>(co, p));
			return p;
	 }

		public static IEnumerator Runner<T>(this MonoBehaviour mb, IEnumerator co, IPromise<T> p ) {
			T ret = default(T);
			// Steps co by hand and yields default(T) instead of co.Current, so each step takes one
			// frame, yield instructions inside co are not waited on, and the last value, cast to
			// T, resolves the promise.
			while(co.MoveNext()) {
				ret = (T)co.Current;
				yield return default(T);
			}
			p.Resolve(ret);
		 }

		public static IPromise Wait(this MonoBehaviour mb, float time) {
			var p = new Promise();
			mb.StartCoroutine(mb.WaitCoroutine(time, p));
			return p;
		}

		public static IEnumerator WaitCoroutine(this MonoBehaviour mb, float time, IPromise p) {
			yield return new WaitForSeconds(time);
			// Resolves only while pending, leaving a promise settled elsewhere during the wait as
			// it is.
			if (p.State == AOFL.Promises.V1.States.PromiseState.Pending) {
				p.Resolve();
			}
		}

	}
}
