/// <summary>
/// Kinds of ammunition: none, or torpedoes.
/// </summary>
public enum AmmoType
{
	None,
	Torpedo
}
