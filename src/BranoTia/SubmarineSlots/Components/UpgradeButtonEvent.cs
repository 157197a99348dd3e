/*
 * Delegate type for handlers that are handed the UpgradeButton an event concerns.
 */
namespace BranoTia.SubmarineSlots.Components
{
	public delegate void UpgradeButtonEvent(UpgradeButton button);
}
