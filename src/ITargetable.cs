/// <summary>
/// Marks what the player's targeting can pick (Targetable); nothing calls through it.
/// </summary>
public interface ITargetable
{
}
