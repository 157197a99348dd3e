/*
 * A UI Graphic that draws no mesh, so it can take part in UI raycasts over its rect while staying
 * invisible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Elona
{
	[ExecuteInEditMode]
	public class UICollider : Graphic
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
		}
	}
}
