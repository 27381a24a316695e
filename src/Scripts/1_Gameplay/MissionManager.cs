/*
 * Holds missions keyed by index and builds each one from a type name through a prototype. Every
 * EventController event, plus the per-frame Update, is routed to the single current active
 * mission. Initialize needs the missions already created and the active index already set through
 * SetProgress. It builds the id mappings, gives every mission this manager, activates the current
 * one and requests a CheckCurrentMission re-check. Missions report completion back through
 * MissionCompleted. That method acts only for the active instance and then notifies
 * MissionCompletedListeners. Bonus mission availability compares BonusMissionEndTime with either
 * the start time or the current time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.Monsu.Analytics;

public class MissionManager 
{
	public enum MissionState
	{
		Done,
		InProgress,
		Locked,
		Unknown
	}

	public delegate void MissionDidComplete( Mission m );
	public event MissionDidComplete MissionCompletedListeners;

	public delegate void BonusMissionTimerStatusChanged( bool activated );
	public event BonusMissionTimerStatusChanged BonusMissionTimerListeners;

	/// <summary>
	/// Keyed by each mission's Index. CreateMappingsForMissionIds expects these keys to run without
	/// gaps from the lowest one.
	/// </summary>
	protected Dictionary<int, Mission> missions = new Dictionary<int, Mission> ();

	/// <summary>
	/// Mission id to index, filled only by Initialize. Until then, id lookups return -1, null or
	/// Unknown.
	/// </summary>
	protected Dictionary<string, int> missionIndexMapping = new Dictionary<string, int> ();

	/// <summary>
	/// One prototype per type name. New missions come from the prototype's Instantiate, not from
	/// the stored object itself.
	/// </summary>
	protected Dictionary<string, Mission> missionTypeNameToTypeMapping = new Dictionary<string, Mission>();

	protected bool trackingEnabled = true;

	#region Properties

	public bool MissionsAvailableToComplete
	{
		// Example: with missions 0 to 9, an active index of 10 means none remain.
		get { return this.CurrentActiveMissionIndex <= this.HighestMissionIndex; }
	}

	public bool IsCurrentMissionCompleted
	{
		get
		{
			// Throws NullReferenceException while no mission is active, that is, before Initialize
			// or after Reset.
			return CurrentActiveMission.IsCompleted;
		}
	}

	public bool IsRewardBuffActive
	{
		get;
		private set;
	}

	public Mission CurrentActiveMission
	{
		get;
		private set;
	}

	public int FinishedBonusMissionCount { get; private set; }

	public int CurrentActiveMissionIndex { get; private set; }

	public int NextLockMissionIndex { get; private set; }

	public int NextNextLockMissionIndex { get; private set; }

	public int UnlockScoreNeed { get; private set; }
	
	/// <summary>
	/// A null value means bonus missions have no time limit.
	/// </summary>
	public DateTime? BonusMissionEndTime { get; set; }

	public DateTime MissionStartTime { get; private set; }

	public int LowestMissionIndex { get; private set; }

	public int HighestMissionIndex { get; private set; }

	#endregion

	/// <summary>
	/// Gets the count of missions in this MissionManager.
	/// </summary>
	public int MissionCount { get { return missions.Count; } }

	public MissionManager()
	{
		//Event collection is enabled by default
		EnableMissionTracking( true );
		
		// Runs once per manager, because Dictionary.Add would throw on a repeated type name.
		InitializeMissionTypes();
	}

	public void EnableMissionTracking( bool val )
	{
		trackingEnabled = val;
		// Unsubscribing first means enabling twice still leaves one subscription, and disabling
		// removes it.
		Singleton<EventController>.Instance.EventListeners -= EventOccurred;
		
		if( !trackingEnabled )
		{
			return;
		}

		Singleton<EventController>.Instance.EventListeners += EventOccurred;
	}

	public List<Mission> GetMissions()
	{
        // Copies the missions into a new list, so callers can modify it freely. Order follows
        // dictionary enumeration, which is not guaranteed to match index order.
        List<Mission> missionsForUI = new List<Mission>();
        foreach (KeyValuePair<int, Mission> mission in missions)
        {
            missionsForUI.Add(mission.Value);
        }
        return missionsForUI;
	}

	public void Update()
	{
		// With tracking off, per-frame polling missions such as score and distance stop checking
		// as well.
		if ( CurrentActiveMission == null || !trackingEnabled )
		{
			return;
		}

		CurrentActiveMission.Update();
	}

	public int GetMissionIndex( string id )
	{
		if( !missionIndexMapping.ContainsKey( id ) )
		{
			return -1;
		}

		return missionIndexMapping[ id ];
	}

	public Mission GetMission( string id )
	{
		if( !missionIndexMapping.ContainsKey( id ) )
		{
			return null;
		}
		// Relies on the mapped index still being a key in missions. Reset clears both maps
		// together.
		return missions[ missionIndexMapping[ id ] ];
	}

	public Mission GetMissionByIndex( int index )
	{
		if( missions.ContainsKey( index ) )
		{
			return missions[ index ];
		}

		return null;
	}

	public bool IsMissionLast( Mission mission )
	{
		// Only meaningful after Initialize, because both the mapping and HighestMissionIndex come
		// from it.
		return GetMissionIndex( mission.Id ) == HighestMissionIndex;
	}

	public void SetRewardBuffStatus( bool isActive )
	{
		IsRewardBuffActive = isActive;
	}

	public void SetMissionStartTime()
	{
		MissionStartTime = Singleton<TimeManager>.Instance.GetCurrentTime();
	}

	public MissionState GetStateForMission( string id )
	{
		if( !missionIndexMapping.ContainsKey( id ) )
		{
			Logger.Error( "no mapping for id: " + id );
			return MissionState.Unknown;
		}

		int totalIndex = missionIndexMapping[ id ];

		// Example: with active index 4, index 3 is Done, 4 is InProgress and 5 is Locked.
		if( totalIndex < CurrentActiveMissionIndex )
		{
			return MissionState.Done;
		}

		return ( totalIndex == CurrentActiveMissionIndex ) ? MissionState.InProgress : MissionState.Locked;
	}

	public void MissionCompleted( Mission m )
	{
		// Reference comparison, so only the exact active instance is accepted. This method does
		// not advance the active index. That index changes only through SetProgress followed by
		// Initialize.
		if( (object) m != (object) CurrentActiveMission || m == null )
		{
			return;
		}

		SceneSingleton<MonsuAnalytics>.Instance.MissionCompleted(m.LocalizationId, m.Difficulty);

		if( m.IsBonusMission )
		{
			// Reports the stored count as it is. This method does not increment it.
			SceneSingleton<MonsuAnalytics>.Instance.BonusMissionCompleted(FinishedBonusMissionCount);
		}


		if( MissionCompletedListeners != null )
		{
			MissionCompletedListeners( m );
		}
	}

	public void TimerStatusChanged()
	{
		if( BonusMissionTimerListeners != null )
		{
			// Listeners receive whether a bonus mission can still be completed at the current
			// time.
			BonusMissionTimerListeners( CheckIfBonusMissionIsCompletable() );
		}
	}

	public void CreateMission( string type, string id, string localizationId, int index, int difficulty, bool isBonus, int completeAmount, string eventName )
	{
		Mission m = InstantiateMissionForType (type);
		if( m == null )
		{
			Logger.Error( "no mission implementation for type: " + type );

			return;
		}

		// An empty or unknown event name becomes Dummy. EventController never dispatches Dummy, so
		// a mission listening for it never matches.
		GameEvent g = GameEvent.Dummy;
		if( !string.IsNullOrEmpty( eventName ) )
		{
			g = UtilityFunctions.StringToEnum<GameEvent>( eventName, GameEvent.Dummy, true );
		}

		//Possible duplicate id checking
		if( missions.ContainsKey( index ) )
		{
			// A repeated index silently replaces the earlier mission. The id mapping is rebuilt
			// only in Initialize.
			missions[ index ] = m;
		}
		else
		{
			missions.Add( index, m );
		}

		// Manager stays unset until Initialize calls InitializeLogic. A mission that completes
		// before that has no manager to report to.
		m.InitializeData( id, index, difficulty, localizationId, isBonus, completeAmount, g );
	}

	public void Reset()
	{
		// Leaves the lock indexes, UnlockScoreNeed, BonusMissionEndTime, MissionStartTime and the
		// reward buff untouched. The type prototypes also stay registered.
		missions.Clear();
		missionIndexMapping.Clear();
		FinishedBonusMissionCount = 0;
		CurrentActiveMission = null;
		CurrentActiveMissionIndex = 0;
		LowestMissionIndex = 0;
		HighestMissionIndex = 0;
	}
	
	public bool CheckIfBonusMissionIsCompletable( bool askedFromMissionStart = false )
	{
		if( !BonusMissionEndTime.HasValue )
		{
			return true;
		}

		if( askedFromMissionStart )
		{
			// Checking against MissionStartTime keeps a mission completable if it started before
			// the deadline. Example: end at minute 60, start at minute 50, now minute 65 gives
			// true here but false below.
			return BonusMissionEndTime >= MissionStartTime;
		}

		return BonusMissionEndTime >= Singleton<TimeManager>.Instance.GetCurrentTime();
	}

	public void SetProgress( int progressIndex )
	{
		SetOverallProgress( progressIndex );
	}

	public void SetNextLockMissionIndex( int nextLock )
	{
		// Stored one lower than given, so passing 7 stores 6.
		this.NextLockMissionIndex = nextLock - 1;
	}

	public void SetNextNextLockMissionIndex( int nextNextLock )
	{
		// Same offset as above: passing 9 stores 8.
		this.NextNextLockMissionIndex = nextNextLock - 1;
	}

	public void SetUnlockScoreNeed( int unlockScore )
	{
		UnlockScoreNeed = unlockScore;
	}
	
	public void SetFinishedBonusMissionCount( int count )
	{
		FinishedBonusMissionCount = count;
	}

	/// <summary>
	/// Initializes mapping and sets the current active mission.
	/// </summary>
	public void Initialize()
	{
		// Mappings come first so that the Lowest and Highest indexes exist. Next, every mission
		// gets this manager, and only then is the active one chosen.
		CreateMappingsForMissionIds ();
		foreach( KeyValuePair<int, Mission> m in missions )
		{
			m.Value.InitializeLogic( this );
		}
		// Throws KeyNotFoundException if the active index is not a mission key, for example when
		// progress is past the last mission.
		SetActiveMission( CurrentActiveMissionIndex );

		IEnumerable<IMissionModifier> modifiers = Singleton<GameController>.Instance.ModifierController.GetModifiers<IMissionModifier>();
		// Modifiers are told after activation, so they see the new active mission.
		if( modifiers != null )
		{
			foreach( IMissionModifier mod in modifiers )
			{
				mod.MissionDataRefreshed();
			}
		}
		//Request a quick re-check...
		Singleton<EventController>.Instance.EventOccurred( GameEvent.CheckCurrentMission );
	}

	/// <summary>
	/// Sets the active mission.
	/// </summary>
	/// <param name="index">Index.</param>
	protected void SetActiveMission( int index )
	{
		CurrentActiveMissionIndex = index;
		CurrentActiveMission = missions[ CurrentActiveMissionIndex ];
	}

	protected void InitializeMissionTypes()
	{
		missionTypeNameToTypeMapping.Add( "event", new CompleteInOneRunMission() );
		missionTypeNameToTypeMapping.Add( "score", new ScoreMission() );
		missionTypeNameToTypeMapping.Add( "distance", new RunDistanceMission() );
	}

	private void SetOverallProgress(int index)
	{
		// Only records the index. CurrentActiveMission changes on the next Initialize.
		CurrentActiveMissionIndex = index;
	}

	protected void EventOccurred( GameEvent e, object data )
	{
		// Every event is passed to the active mission, and each mission filters for its own event.
		if( CurrentActiveMission == null )
		{
			return;
		}

		//Send all events to current active mission. If it keeps track of something, it will care about the event.
		CurrentActiveMission.EventOccurred( e, data );
	}
	
	protected Mission InstantiateMissionForType( string type )
	{
		if( !missionTypeNameToTypeMapping.ContainsKey( type ) )
		{
			// Returns null for an unknown type name, and CreateMission logs that case.
			return null;
		}
		
		return missionTypeNameToTypeMapping[ type ].Instantiate();
	}

	/// <summary>
	/// Creates mapping for mission identifier strings to index offset by lowest mission index.
	/// </summary>
	protected void CreateMappingsForMissionIds()
	{
		// With no missions, Lowest stays int.MaxValue and Highest becomes int.MaxValue - 1, so the
		// loop below does not run.
		int lowestMissionIndex = int.MaxValue;
		foreach ( KeyValuePair<int, Mission> m in missions )
		{
			if (m.Value.Index < lowestMissionIndex)
			{
				lowestMissionIndex = m.Value.Index;
			}
		}
		LowestMissionIndex = lowestMissionIndex;
		// Assumes the indexes run without gaps. Indexes 3, 4, 5 give Highest 5, but indexes 3 and
		// 5 give Highest 4, and missions[4] then throws KeyNotFoundException.
		HighestMissionIndex = missions.Count + LowestMissionIndex - 1;

		//Mappings
		for ( int i = lowestMissionIndex; i <= HighestMissionIndex; ++i )
		{
			// Missions with a null id are left out of the mapping, so id lookups cannot find them.
			if ( missions[i].Id != null )
			{
				missionIndexMapping[missions[i].Id] = i;
			}
		}


	}

}
