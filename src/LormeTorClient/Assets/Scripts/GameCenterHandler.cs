/*
 * Keeps the Game Center login state for the social layer. OnGCLogin, called by IosGCAgent, records
 * the player as a GameCenterSocialEntry and sets the logged-in flag, then raises
 * UserAuthenticationListeners; GetMe and IsLoggedIn read that state back. Lookups go through
 * mEntryMap, keyed by user ID, which starts empty and is filled by no method here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCenterHandler : ISocialProvider {

	private Dictionary<string, ISocialEntry> mEntryMap;
	private ISocialEntry mMyEntry;
	private bool mIsLoggedIn;

	public GameCenterHandler(SocialPictureCache picCache) {
		mEntryMap = new Dictionary<string, ISocialEntry> ();
	}

	public void Initialize () {
	}

	public void DoLogin () {
	}

	public void DoLogout () {
	}

	public bool IsLoggedIn ()
	{
		return this.mIsLoggedIn;
	}

	public bool AreFriendsFetched ()
	{
		return false;
	}

	public void FetchFriends () {
	}

	public ISocialEntry GetEntry (SocialUserInformation uId)
	{
		ISocialEntry entry;
		// Requires both the Gamecenter network and a matching ID. An ID from another network
		// returns null even if the key exists.
		if (uId.NetworkId == SocialUserInformation.SocialNetworkIdentifier.Gamecenter && mEntryMap.TryGetValue (uId.UserID, out entry)) {
			return entry;
		}
		return null;
	}

	public ISocialEntry GetEntryById (string id)
	{
		ISocialEntry entry;
		if (mEntryMap.TryGetValue (id, out entry)) {
			return entry;
		}
		return null;
	}

	public ISocialEntry GetMe ()
	{
		return this.mMyEntry;
	}

	public IEnumerable<ISocialEntry> GetAllEntries ()
	{
		// Returns the dictionary's live Values view, not a copy.
		return this.mEntryMap.Values;
	}

	public bool DoesEntryExist (SocialUserInformation uId)
	{
		// Only the None network is rejected; any other network is matched on the user ID alone.
		if (uId.NetworkId == SocialUserInformation.SocialNetworkIdentifier.None) {
			return false;
		}
		return this.mEntryMap.ContainsKey (uId.UserID);
	}

	public bool IsSupported ()
	{
		return false;
	}

	public SocialUserInformation.SocialNetworkIdentifier GetSocialNetworkIdentifier ()
	{
		return SocialUserInformation.SocialNetworkIdentifier.Gamecenter;
	}

	public event FriendEntriesStatusChanged FriendEntryStatusListeners;
	public event UserAuthenticationDone UserAuthenticationListeners;

	public void ReportScore(int score, string leaderboardID)
	{
	}

	public void ReportGameCenterAchievement(Dictionary<string, float> achievements)
	{
	}

	public System.Collections.IEnumerator ReportAchievements(Dictionary<string, float> achievements, float delta)
	{
		// Ends at once, so a coroutine started on it finishes on its first step.
		yield break;
	}
	#region native bridge
	
	public void OnGCLogin(string error, string playerId, string nickName) {
		if (error == null) {
			var userInfo = new SocialUserInformation (SocialUserInformation.SocialNetworkIdentifier.Gamecenter, playerId);
			mMyEntry = new GameCenterSocialEntry (userInfo, nickName);
			mIsLoggedIn = true;
		} else {
			this.mIsLoggedIn = false;
		}
		// Raised after both success and failure, so listeners must check IsLoggedIn.
		NotifyStatusChanged ();
	}
	
	public void NotifyStatusChanged() {
		if (UserAuthenticationListeners != null) {
			UserAuthenticationListeners (this);
		}	
	}

	#endregion
}
