/// <summary>
/// A mission that must be finished within one run. GoingIngame resets the count, and only the
/// configured event in Mission game mode adds one, calling MissionCompleted when the target is
/// reached.
/// </summary>
public class CompleteInOneRunMission : Mission
{
    #region implemented abstract members of Mission

    public CompleteInOneRunMission()
    {
    }

    public override Mission Instantiate()
    {
        return new CompleteInOneRunMission();
    }

    public override void EventOccurred(GameEvent e, object o)
    {
        if (IsCompleted)
        {
            return;
        }

        if (e == GameEvent.GoingIngame)
        {
            // The reset happens in every game mode, since it comes before the mode check.
            CurrentCount = 0;
            return;
        }

        if (GameController.CurrentGameMode != GameController.GameMode.Mission)
        {
            return;
        }

        if (e != eventToListen)
        {
            return;
        }
        CurrentCount++;

        if (CurrentCount >= CompletedCount)
        {
            MissionCompleted();
        }
    }
    #endregion
}
