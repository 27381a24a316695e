using UnityEngine;
using System.Collections.Generic;

/**
 * List of the friends the player can ask hearts from, with their weekly scores.
 */
public class AskForHeartsFriendList : SpringyListManager<PlayerListEntry, ISocialEntry> {
	protected override IEnumerable<ISocialEntry> GetData() {
		return Singleton<GameController>.Instance.SocialController.GetAllFriendEntries();
	}

	protected override void SetupEntry(PlayerListEntry entry, ISocialEntry data) {
		WeeklyTournamentHandler tournament = Singleton<GameController>.Instance.WeeklyTournament;
		entry.Setup(data, tournament.GetScoreForId(data.UserInformation), tournament.GetRankForId(data.UserInformation));
	}
}
