/*
 * Delegate type for handlers that are handed the LevelButton an event concerns.
 */
namespace BranoTia.SubmarineSlots.Components
{
	public delegate void LevelButtonEvent(LevelButton button);
}
