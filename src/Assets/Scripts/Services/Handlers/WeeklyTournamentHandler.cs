using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

/// <summary>
/// Scores of the player and the friends in this week's tournament, fetched from the server.
/// </summary>
public class WeeklyTournamentHandler {
	public delegate void WeeklyTournamentUpdated();
	public event WeeklyTournamentUpdated WeeklyTournamentListeners;

	/// <summary>
	/// Best score of this week by monsu id.
	/// </summary>
	public Dictionary<string, int> Scores { get; private set; }

	public DateTime TournamentEndDate { get; private set; }

	public bool RefreshResultsPending { get; private set; }

	public WeeklyTournamentHandler() {
		Scores = new Dictionary<string, int>();
		TournamentEndDate = GetEndOfWeek(DateTime.Now);
	}

	public void FetchWeeklyTournamentScores(List<string> friendMonsuIds) {
		var friends = new JSONArray();
		foreach (string id in friendMonsuIds) {
			friends.Add(id);
		}

		RefreshResultsPending = true;
		Singleton<GameController>.Instance.ServerHandler.FetchWeeklyTournamentInfo(friends, WeeklyTournamentInfoReceived);
	}

	private void WeeklyTournamentInfoReceived(JSONObject response) {
		RefreshResultsPending = false;

		if (!NetworkRequestHandler.CheckForSuccess(response, false)) {
			return;
		}

		if (response.ContainsKey("scores")) {
			Scores.Clear();
			JSONArray scores = response.GetArray("scores");
			for (int i = 0; i < scores.Length; i++) {
				JSONObject entry = scores[i].Obj;
				Scores[entry.GetString("id")] = (int)entry.GetNumber("score");
			}
		}

		TournamentEndDate = GetEndOfWeek(Singleton<TimeManager>.Instance.GetCurrentTime());
		if (response.ContainsKey("endTime")) {
			DateTime endTime;
			if (DateTime.TryParse(response.GetString("endTime"), out endTime)) {
				TournamentEndDate = endTime;
			}
		}

		if (WeeklyTournamentListeners != null) {
			WeeklyTournamentListeners();
		}
	}

	/// <summary>
	/// Monsu ids with a score, the best first.
	/// </summary>
	public IEnumerable<string> GetNamesSortedByRank() {
		return Scores.OrderByDescending(score => score.Value).Select(score => score.Key).ToList();
	}

	/// <summary>
	/// Score of this week, -1 if the player has none.
	/// </summary>
	public int GetScoreForId(string monsuId) {
		int score;
		if (monsuId == null || !Scores.TryGetValue(monsuId, out score)) {
			return -1;
		}
		return score;
	}

	public int GetScoreForId(SocialUserInformation user) {
		return GetScoreForId(Singleton<GameController>.Instance.SocialController.GetMonsuIDByUserInformation(user));
	}

	/// <summary>
	/// Rank of this week starting from 1, -1 if the player has no score.
	/// </summary>
	public int GetRankForId(string monsuId) {
		int score = GetScoreForId(monsuId);
		if (score < 0) {
			return -1;
		}
		return 1 + Scores.Count(other => other.Value > score);
	}

	public int GetRankForId(SocialUserInformation user) {
		return GetRankForId(Singleton<GameController>.Instance.SocialController.GetMonsuIDByUserInformation(user));
	}

	/// <summary>
	/// Tournaments end at the start of Monday.
	/// </summary>
	private static DateTime GetEndOfWeek(DateTime now) {
		int daysLeft = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
		return now.Date.AddDays(daysLeft == 0 ? 7 : daysLeft);
	}
}
