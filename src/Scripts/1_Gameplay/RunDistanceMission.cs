using UnityEngine;

public class RunDistanceMission : Mission 
{
	public override string ProgressDescription 
	{
		get
		{
			return Mathf.FloorToInt( Mathf.Min( SceneSingletonRequireExisting<IngameController>.Instance.DistanceTravelled, this.CompletedCount ) ) + "/" + this.CompletedCount;
		}
	}

	//Should not be used, but is nice little security.
	public override string MissionEventId 
	{
		get
		{
			return "distance";
		}
	}

	public override Mission Instantiate()
	{
		return new RunDistanceMission ();
	}

	//Check the distance travelled continuously:
	//Achievements do not have consistent update-ticks, which I am requiring for 
	//progress to be tracked only when actually running
	public override void Update()
	{
		if( IsCompleted || !SceneSingletonRequireExisting<IngameController>.DoesInstanceExist )
		{
			return;
		}

		if( GameController.CurrentGameMode != GameController.GameMode.Mission )
		{
			return;
		}

		if( SceneSingletonRequireExisting<IngameController>.Instance.DistanceTravelled < this.CompletedCount )
		{
			return;
		}

		this.CurrentCount = this.CompletedCount;
		this.MissionCompleted();
	}

	public override void EventOccurred (GameEvent e, object o)
	{

	}
}
