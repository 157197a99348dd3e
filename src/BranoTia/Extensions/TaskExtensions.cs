/*
 * Chains a continuation after a task. The continuation gets the task's result if there is one, and
 * its return value becomes the new task's result.
 */
using System;
using System.Threading.Tasks;

namespace BranoTia.Extensions {
	public static class TaskExtensions
	{
		public static async Task Then(this Task antecedent, Action continuation)
		{
			// If the antecedent faults, await rethrows, so the continuation is skipped and the
			// returned task carries that exception.
			await antecedent;
			continuation();
		}

		public static async Task<TNewResult> Then<TNewResult>(this Task antecedent, Func<TNewResult> continuation)
		{
			await antecedent;
			return continuation();
		}

		public static async Task Then<TResult>(this Task<TResult> antecedent, Action<TResult> continuation)
		{
			var result = await antecedent;
			continuation(result);
		}

		public static async Task<TNewResult> Then<TResult, TNewResult>(this Task<TResult> antecedent, Func<TResult, TNewResult> continuation)
		{
			var result = await antecedent;
			return continuation(result);
		}
		

		public static void Forget(this Task task)
		{
		}

	}
}
