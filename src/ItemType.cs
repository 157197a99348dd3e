/// <summary>
/// Weapon is 0 and Consumable is 1, by default declaration-order numbering.
/// </summary>
public enum ItemType
{
	Weapon,
	Consumable
}
