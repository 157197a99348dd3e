/// <summary>
/// Locked, Unlocked and Equipped take the values 0, 1 and 2, in declared order.
/// </summary>
public enum ItemStates
{
	Locked,
	Unlocked,
	Equipped
}
