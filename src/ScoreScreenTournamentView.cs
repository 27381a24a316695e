/*
 * Fills the three rows of the score screen's weekly tournament panel. Without a logged-in social
 * provider it shows the player's last-run score as "You" plus two invite rows. Otherwise a
 * coroutine waits frame by frame for the tournament refresh to finish, and SetupTournamentEnabled
 * then picks three monsu ids. Each id is resolved to a social user record and passed to its row's
 * setup method. That method uses selfRank, set beforehand, to tell which row is the player and
 * which one is next to beat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreScreenTournamentView : MonoBehaviour
{
	private const string YouText = "ResultListYou";

	private const string InviteText = "ResultListInviteFriend";

	public ScoreScreenTournamentEntry firstEntry;

	public ScoreScreenTournamentEntry secondEntry;

	public ScoreScreenTournamentEntry thirdEntry;

	public GameObject visualsParent;

	public Animation animationTarget;

	public AnimationClip onShowAnimation;

	private int selfScore;

	/// <summary>
	/// Player's rank, set by SetupTournamentEnabled before any row is filled; the entry methods
	/// compare each row's rank with it to find the player's row.
	/// </summary>
	private int selfRank;

	private void Start()
	{
		this.SetupTournamentView();
	}

	private void SetupTournamentView()
	{
		// Without a logged-in social provider there are no tournament identities, so the
		// local-only layout is used.
		if (Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn())
		{
			base.StartCoroutine(this.WaitForWeeklyTournamentRefresh());
		}
		else
		{
			this.SetupTournamentDisabled();
		}
	}

	private void SetupTournamentDisabled()
	{
		this.visualsParent.SetActive(true);
		// With no results or no score key, selfScore keeps its current value, which is 0 on a
		// fresh component.
		if (Singleton<GameController>.Instance.LastRunResults != null && Singleton<GameController>.Instance.LastRunResults.ContainsKey("score"))
		{
			this.selfScore = Mathf.FloorToInt(Singleton<GameController>.Instance.LastRunResults["score"]);
		}
		this.firstEntry.SetName(UtilityFunctions.GetLocalizedStringForIdentifier("ResultListYou"));
		this.firstEntry.SetScore(this.selfScore);
		this.firstEntry.ShowCurrentPosition();
		this.firstEntry.SetEntryType(ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Self);
		this.secondEntry.SetName(UtilityFunctions.GetLocalizedStringForIdentifier("ResultListInviteFriend"));
		this.secondEntry.SetEntryType(ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Invite);
		this.thirdEntry.SetName(UtilityFunctions.GetLocalizedStringForIdentifier("ResultListInviteFriend"));
		this.thirdEntry.SetEntryType(ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Invite);
		this.animationTarget.Play(this.onShowAnimation.name);
	}

	private IEnumerator WaitForWeeklyTournamentRefresh()
	{
		while (Singleton<GameController>.Instance.WeeklyTournament.RefreshResultsPending)
		{
			yield return null;
		}
		this.SetupTournamentEnabled();
	}

	private void SetupTournamentEnabled()
	{
		this.visualsParent.SetActive(true);
		IEnumerable<string> namesSortedByRank = Singleton<GameController>.Instance.WeeklyTournament.GetNamesSortedByRank();
		string userID = Singleton<GameController>.Instance.UserID;
		if (Singleton<GameController>.Instance.LastRunResults != null && Singleton<GameController>.Instance.LastRunResults.ContainsKey("score"))
		{
			this.selfScore = Mathf.FloorToInt(Singleton<GameController>.Instance.LastRunResults["score"]);
		}
		// Keeps the higher score, e.g. a run of 800 against a stored 1200 gives 1200.
		this.selfScore = Mathf.Max(this.selfScore, Mathf.FloorToInt((float)Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(userID)));
		this.selfRank = Singleton<GameController>.Instance.WeeklyTournament.GetRankForId(userID);
		// One monsu id per row; a slot left null becomes the "You" row for the first entry and an
		// invite row for the others.
		string[] array = new string[3];
		int num = 0;
		// Top three, or a rank of -1, which also passes this test: take the first three names in
		// rank order.
		if (this.selfRank <= 3)
		{
			IEnumerator<string> enumerator = namesSortedByRank.GetEnumerator();
			while (num < 3 && enumerator.MoveNext())
			{
				// A null name still advances num, so its slot stays null and the friend fill below
				// does not reach it.
				if (enumerator.Current != null)
				{
					array[num] = enumerator.Current;
				}
				else
				{
					Logger.Error("Entry not found in tournament entry list", false);
				}
				num++;
			}
		}
		else
		{
			// Below third: the leader, the name just above the player, then the player; with
			// selfRank 7 the rows hold ranks 1, 6 and 7.
			List<string> list = new List<string>();
			foreach (string current in namesSortedByRank)
			{
				list.Add(current);
			}
			// Stays null if the player's id is not in the list.
			string text = null;
			for (int i = 0; i < list.Count; i++)
			{
				if (object.Equals(list[i], userID))
				{
					text = list[i - 1];
				}
			}
			array[0] = list[0];
			array[1] = text;
			array[2] = userID;
			num = 3;
		}
		// Fewer than three ranked names: the remaining slots take friend ids in list order,
		// skipping ids already placed.
		if (num < 3)
		{
			List<string> allFriendsMonsuIds = Singleton<GameController>.Instance.SocialController.GetAllFriendsMonsuIds();
			foreach (string item in allFriendsMonsuIds)
			{
				if (num >= 3)
				{
					break;
				}
				if (!UtilityFunctions.DoesListContainEntry<string>(array, item))
				{
					array[num] = item;
					num++;
				}
			}
		}
		this.SetupTournamentFirstEntry(Singleton<GameController>.Instance.SocialController.GetSocialUserInformationByMonsuId(array[0]));
		this.SetupTournamentSecondEntry(Singleton<GameController>.Instance.SocialController.GetSocialUserInformationByMonsuId(array[1]));
		this.SetupTournamentThirdEntry(Singleton<GameController>.Instance.SocialController.GetSocialUserInformationByMonsuId(array[2]));
	}

	private void SetupTournamentFirstEntry(SocialUserInformation entryId)
	{
		// No record: a plain "You" row with no score.
		if (entryId == null)
		{
			this.firstEntry.SetName(UtilityFunctions.GetLocalizedStringForIdentifier("ResultListYou"));
			this.firstEntry.SetEntryType(ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Self);
		}
		else
		{
			// Rank 1 means this row is the player, so its name comes from GetMe rather than the
			// friend list.
			bool flag = this.selfRank == 1;
			ISocialEntry socialEntry;
			if (flag)
			{
				ISocialEntry me = Singleton<GameController>.Instance.SocialController.GetMe();
				socialEntry = me;
			}
			else
			{
				socialEntry = Singleton<GameController>.Instance.SocialController.GetFriend(entryId);
			}
			ISocialEntry socialEntry2 = socialEntry;
			if (socialEntry2 != null)
			{
				this.firstEntry.SetName(socialEntry2.Name);
			}
			this.firstEntry.SetScore(Mathf.Max(0, Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(entryId)));
			this.firstEntry.SetEntryType((!flag) ? ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.OtherFriend : ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Self);
			this.firstEntry.ShowUserEntry(socialEntry2);
			this.firstEntry.ShowCurrentPosition();
			// Player in second place: the leader is next to beat.
			if (this.selfRank == 2)
			{
				this.firstEntry.ShowNextToBeat();
			}
		}
	}

	private void SetupTournamentSecondEntry(SocialUserInformation entryId)
	{
		if (entryId == null)
		{
			this.secondEntry.SetName(UtilityFunctions.GetLocalizedStringForIdentifier("ResultListInviteFriend"));
			this.secondEntry.SetEntryType(ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Invite);
		}
		else
		{
			int rankForId = Singleton<GameController>.Instance.WeeklyTournament.GetRankForId(entryId);
			// Next to beat when this row ranks directly above the player, e.g. rank 6 for selfRank
			// 7; an unranked row (-1) never qualifies.
			if (this.selfRank - 1 == rankForId && rankForId != -1)
			{
				this.secondEntry.ShowNextToBeat();
			}
			bool flag = this.selfRank == rankForId;
			ISocialEntry socialEntry;
			if (flag)
			{
				ISocialEntry me = Singleton<GameController>.Instance.SocialController.GetMe();
				socialEntry = me;
			}
			else
			{
				socialEntry = Singleton<GameController>.Instance.SocialController.GetFriend(entryId);
			}
			ISocialEntry socialEntry2 = socialEntry;
			int num = Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(entryId);
			if (num < 0)
			{
				num = 0;
			}
			if (socialEntry2 != null)
			{
				this.secondEntry.SetName(socialEntry2.Name);
			}
			this.secondEntry.SetScore(num);
			this.secondEntry.SetEntryType((!flag) ? ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.OtherFriend : ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Self);
			this.secondEntry.ShowUserEntry(socialEntry2);
			// Rank 2 or unranked uses ShowCurrentPosition; any other rank, such as 6 in the
			// below-third layout, goes to ShowOtherPosition.
			if (rankForId == 2 || rankForId == -1)
			{
				this.secondEntry.ShowCurrentPosition();
			}
			else
			{
				this.secondEntry.ShowOtherPosition(rankForId);
			}
		}
	}

	private void SetupTournamentThirdEntry(SocialUserInformation entryId)
	{
		if (entryId == null)
		{
			this.thirdEntry.SetName(UtilityFunctions.GetLocalizedStringForIdentifier("ResultListInviteFriend"));
			this.thirdEntry.SetEntryType(ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Invite);
		}
		else
		{
			// Same rules as the second row, with rank 3 as the default; in the below-third layout
			// this row is the player, so GetMe supplies the name and selfRank is shown.
			int rankForId = Singleton<GameController>.Instance.WeeklyTournament.GetRankForId(entryId);
			bool flag = this.selfRank == rankForId;
			ISocialEntry socialEntry;
			if (flag)
			{
				ISocialEntry me = Singleton<GameController>.Instance.SocialController.GetMe();
				socialEntry = me;
			}
			else
			{
				socialEntry = Singleton<GameController>.Instance.SocialController.GetFriend(entryId);
			}
			ISocialEntry socialEntry2 = socialEntry;
			int num = Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(entryId);
			if (num < 0)
			{
				num = 0;
			}
			if (socialEntry2 != null)
			{
				this.thirdEntry.SetName(socialEntry2.Name);
			}
			this.thirdEntry.SetScore(num);
			this.thirdEntry.SetEntryType((!flag) ? ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.OtherFriend : ScoreScreenTournamentEntry.ScoreScreenTournamentEntryType.Self);
			this.thirdEntry.ShowUserEntry(socialEntry2);
			if (rankForId == 3 || rankForId == -1)
			{
				this.thirdEntry.ShowCurrentPosition();
			}
			else
			{
				this.thirdEntry.ShowOtherPosition(rankForId);
			}
		}
	}
}
