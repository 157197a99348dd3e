/*
 * GameManager starts PAUSED, Initialize sets RUNNING, and queued slot spins play only while
 * RUNNING.
 */
namespace BranoTia
{
	public enum GameState
	{
		RUNNING,
		PAUSED
	}
}
