/*
 * Horizontal and Vertical are pinned explicitly to 0 and 1.
 */
namespace BranoTia.Utility {
	public enum Axis { Horizontal = 0, Vertical = 1 }
}
