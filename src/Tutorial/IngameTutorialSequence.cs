/// <summary>
/// The first run of a new player. It activates when the game has started and takes the player
/// straight into the running scene, where InitializeIngame sees it active and lets the
/// IngameTutorialManager run the tutorial. Completing the first mission in that run ends the
/// tutorial: the run goes on as a normal run and the sequence is marked done.
/// </summary>
public class IngameTutorialSequence : CustomSequence
{
    public override string SequenceRequiredDone
    {
        get { return null; }
    }

    public override string RequiredEventToActivate
    {
        get { return CustomSequenceManager.TutorialEventGameStarted; }
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);

        MissionManager missions = Singleton<GameState>.Instance.CurrentWeeklyMissions;
        missions.MissionCompletedListeners -= MissionCompleted;
        missions.MissionCompletedListeners += MissionCompleted;

        Singleton<GameController>.Instance.GoToRunningScene();
    }

    protected void MissionCompleted(Mission m)
    {
        Singleton<GameState>.Instance.CurrentWeeklyMissions.MissionCompletedListeners -= MissionCompleted;

        if (SceneSingletonRequireExisting<IngameTutorialManager>.DoesInstanceExist)
        {
            SceneSingletonRequireExisting<IngameTutorialManager>.Instance.FirstRunTutorialDone();
        }

        mngr.MarkCustomSequenceDone(Id);
        Deactive();
    }
}
