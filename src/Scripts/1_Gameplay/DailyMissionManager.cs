/*
 * Counts progress on one daily mission. It does this by matching each event from the
 * EventController broadcast against a single GameEvent. SetDailyMission must run before anything
 * is counted. Events are ignored until then, and again once progress reaches the completion
 * amount. Each counted event, including the one that completes the mission, raises
 * DailyMissionListeners with the new progress.
 */
using UnityEngine;

public class DailyMissionManager 
{
	public DailyMissionManager()
	{
		//event subscription
		Singleton<EventController>.Instance.EventListeners -= EventOccurred;
		Singleton<EventController>.Instance.EventListeners += EventOccurred;

	}

	public delegate void DailyMissionProgressUpdated( int currentProgress, GameConfigurationData.DailyMissionData def );

	public event DailyMissionProgressUpdated
	DailyMissionListeners;


	public GameConfigurationData.DailyMissionData DailyMissionData { get; private set; }

	public int CurrentProgress { get; private set; }

	public string MissionNumber { get; private set; }

	protected bool alreadyDone;

	public bool WasMissionAlreadyDone
	{
		get
		{
			return alreadyDone;
		}
	}

	protected GameEvent eventToTrack;


	public void SetDailyMission( int progress, string missionnum,  GameConfigurationData.DailyMissionData def )
	{
		CurrentProgress = progress;
		DailyMissionData = def;
		MissionNumber = missionnum;
		// An unknown eventID falls back to Dummy. EventController drops Dummy before dispatching,
		// so such a mission never progresses.
		eventToTrack = UtilityFunctions.StringToEnum<GameEvent>( def.eventID, GameEvent.Dummy, true );
		// This is computed only here. Completing the mission later in EventOccurred does not
		// change it.
		alreadyDone = progress >= DailyMissionData.completionAmount;
	}

	protected void EventOccurred( GameEvent e, object data )
	{
		if( DailyMissionData == null )
		{
			return;
		}

		if( CurrentProgress >= DailyMissionData.completionAmount )
		{
			return;
		}

		if( e != eventToTrack )
		{
			return;
		}

		CurrentProgress ++;

		// Example: with completionAmount 3 and progress 2, the next matching event makes it 3,
		// runs DailyMissionDone and notifies listeners. Later events stop at the check above.
		if( CurrentProgress == DailyMissionData.completionAmount )
		{
			DailyMissionDone();
		}

		if( DailyMissionListeners != null)
		{
			DailyMissionListeners( CurrentProgress, DailyMissionData );
		}
	}

	protected void DailyMissionDone()
	{

	}
}
