/*
 * Mission that completes when the in-game score reaches CompletedCount during a Mission-mode game.
 * MissionManager polls it every Update rather than driving it with events.
 */
using UnityEngine;

public class ScoreMission : Mission 
{
	public override string ProgressDescription 
	{
		get
		{
			// Shows the live score capped at the target. A score of 1234.7 against a target of
			// 1000 shows 1000/1000.
			return Mathf.FloorToInt( Mathf.Min( SceneSingletonRequireExisting<IngameController>.Instance.Score, this.CompletedCount ) ) + "/" + this.CompletedCount;
		}
	}

	//Should not be used, but is nice little security.
	public override string MissionEventId 
	{
		get
		{
			return "score";
		}
	}

	public override Mission Instantiate()
	{
		return new ScoreMission ();
	}

	public override void EventOccurred (GameEvent e, object o)
	{

	}

	public override void Update()
	{
		// Skips the check when no in-game controller exists, for example outside a run.
		if( IsCompleted || !SceneSingletonRequireExisting<IngameController>.DoesInstanceExist )
		{
			return;
		}

		if( GameController.CurrentGameMode != GameController.GameMode.Mission )
		{
			return;
		}

		if( SceneSingletonRequireExisting<IngameController>.Instance.Score < this.CompletedCount )
		{
			return;
		}

		// Setting the count to the target makes IsCompleted true. Later Updates then stop at the
		// first check, so completion is reported once.
		this.CurrentCount = this.CompletedCount;
		this.MissionCompleted();
	}
}
