/*
 * Keeps a first-in, first-out list of rewards for each id. AddPendingReward appends to the list,
 * and PopPendingReward removes and returns the oldest reward, or null when the list is empty.
 */
using System.Collections.Generic;

//Reward queue for consequences that may not necessarily show immediately
public class PendingRewardsQueue
{
	public const string MissionReward = "reward";
	protected Dictionary<string, List<Reward>> pendingRewards = new Dictionary<string, List<Reward>>();

	public PendingRewardsQueue()
	{
	}

	public void AddPendingReward(string id, Reward reward)
	{
		// An id's list is created on its first add, and lists emptied by popping stay in the
		// dictionary, so the checks also test Count.
		if (!pendingRewards.ContainsKey(id))
		{
			pendingRewards[id] = new List<Reward>();
		}

		pendingRewards[id].Add(reward);
	}

	public Reward PopPendingReward(string id)
	{
		if (!pendingRewards.ContainsKey(id) || pendingRewards[id].Count == 0)
		{
			return null;
		}

		List<Reward> rewardList = pendingRewards[id];
		Reward reward = rewardList[0];
		rewardList.RemoveAt(0);
		return reward;
	}

	public bool ContainsRewardsOfType(string id)
	{
		return pendingRewards.ContainsKey(id) && pendingRewards[id].Count > 0;
	}
}
