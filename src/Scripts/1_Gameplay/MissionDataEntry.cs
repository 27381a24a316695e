/*
 * Pairs a mission with a slot index. A null mission passed to the constructor leaves Mission
 * unset, while SetMission can assign null.
 */
using UnityEngine;

public class MissionDataEntry 
{
	public MissionDataEntry(Mission m, int index)
	{
		if (m != null)
		{
			this.Mission = m;
		}
		MissionIndex = index;
	}


	public Mission Mission { get; set; }

	public int MissionIndex { get; private set; }


	public void SetMission(Mission m)
	{
		this.Mission = m;
	}
}
