/// <summary>
/// Counts heartbeats sent while the game controller reports offline and clears needSendHeartBeat
/// once three have gone out that way; the constructor publishes itself as the shared Instance.
/// </summary>
public class InGameHeartBeat : HeartBeatSender<InGameHeartBeat> {

    private int offLineCount;

    protected InGameHeartBeat()
    {
        Instance = this;
    }

    protected override void SendHeartBeat()
    {
        base.SendHeartBeat();
        if (needSendHeartBeat && !Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline)
        {
            offLineCount++;
            if (offLineCount >= 3)
            {
                needSendHeartBeat = false;
            }
        }
    }
}
