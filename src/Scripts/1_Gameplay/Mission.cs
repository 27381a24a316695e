using System;
using UnityEngine;

public abstract class Mission 
{
	protected string localizationId;
	protected GameEvent eventToListen;

	public abstract Mission Instantiate();

	public virtual bool IsCompleted
	{
		get { return this.CurrentCount >= this.CompletedCount; }
	}

	protected Mission()
	{
	}

	public int CompletedCount
	{
		get;
		set;
	}

	/// <summary>
	/// Gets the current count of player's achievement.
	/// </summary>
	/// <value>The current count.</value>
	public int CurrentCount
	{
		get;
		protected set;
	}

	public string Id
	{
		get;
		private set;
	}

	public string LocalizationId
	{
		get;
		protected set;
	}

	public bool IsBonusMission
	{
		get;
		private set;
	}

	public int Index
	{
		get;
		private set;
	}

	public int Difficulty
	{
		get;
		private set;
	}

	public string Description
	{
		get
		{
			return UtilityFunctions.GetLocalizationFunctionForIdentifier( LocalizationId )( CompletedCount );
		}
	}

	public virtual string ProgressDescription
	{
		get
		{
			return Mathf.Min( CurrentCount, CompletedCount ) + "/" + CompletedCount;
		}
	}

	/// <summary>
	/// Gets the event id. By default it is the name of the event the mission listens to. Override it if you need something different
	/// </summary>
	/// <value>The event id.</value>
	public virtual string MissionEventId
	{
		get
		{
			return eventToListen.ToString();
		}
	}

	public MissionManager Manager
	{
		get;
		protected set;
	}

	public virtual void InitializeData(string id, int index, int difficulty, string localization, bool isBonus, int completeCount, GameEvent listen)
	{
		CompletedCount = completeCount;
		Id = id;
		LocalizationId = localization;
		Index = index;
		Difficulty = difficulty;
		IsBonusMission = isBonus;
		eventToListen = listen;
	}

	public virtual void SetModifiableData(int completeCount)
	{
		CompletedCount = completeCount;
	}

	public virtual void InitializeLogic(MissionManager missionManager)
	{
		Manager = missionManager;
	}

	public virtual void Update()
	{
	}

	public abstract void EventOccurred( GameEvent e, object o );

	protected virtual void MissionCompleted()
	{
		Manager.MissionCompleted( this );
	}
}
