/*
 * Sets a transform's pose in one call, and builds a rotation that faces a target point from the
 * transform.
 */
using UnityEngine;

namespace BranoTia.Extensions {
	public static class TransformExtensions
	{
		public static void SetPose(this Transform tr, Pose pose)
		{
			tr.SetPositionAndRotation(pose.position, pose.rotation);
		}

		/// <summary>作成位置の方向を向いた回転情報を返す</summary>
		public static Quaternion GetLookRotation(this Transform tr, Vector3 targetPos)
		{
			return GetLookRotation(tr, targetPos, Vector3.one);
		}	

		/// <summary>作成位置の方向を向いた回転情報を返す</summary>
		public static Quaternion GetLookRotation(this Transform tr, Vector3 targetPos, Vector3 multiplier)
		{
			// The multiplier scales the direction per axis; for example (1,0,1) drops the height
			// difference, giving a level look rotation.
			var forward = targetPos - tr.position;
			
			forward.Scale(multiplier);

			// The transform's own up is the up hint, so roll follows the current orientation.
			return Quaternion.LookRotation(forward, tr.up);
		}


	}
}
