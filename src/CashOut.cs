/// <summary>
/// Button handler that forwards a cash-out to the shared PlayerManager's CashOut.
/// </summary>
public class CashOut : UnityEngine.MonoBehaviour
{
    public void ClearCredits(){
        LocalGame.playerManager.CashOut();
    }
}
