/*
 * Implements ISocialProvider for Facebook with fixed answers. It reports itself unsupported and
 * logged out, with no friends fetched. Every lookup, the current user and the access token return
 * null, and its login, logout and fetch calls do nothing. Neither of its events is raised here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookHandler : ISocialProvider
{
	public FacebookHandler(SocialPictureCache picCache) {
	}

	#region implemented abstract members of SocialClientInterface
	public void Initialize () {
	}

	public bool IsFacebookSupported()
	{
		return false;
	}

	public void DoLogin ()
	{	
	}

	public void DoLogout ()
	{
	}

	public bool IsLoggedIn ()
	{
		return false;
	}

	public bool AreFriendsFetched ()
	{
		return false;
	}

	public void FetchFriends ()
	{
	}

	public ISocialEntry GetEntry(SocialUserInformation uId)
	{
		return null;
	}

	public ISocialEntry GetEntryById(string id)
	{
		return null;
	}

	public ISocialEntry GetMe()
	{
		return null;
	}

	public IEnumerable<ISocialEntry> GetAllEntries()
	{
		// A fresh empty list on each call, so callers can enumerate the result without a null
		// check.
		var retVal = new List<ISocialEntry>();
		return retVal;
	}

	public bool DoesEntryExist(SocialUserInformation userId)
	{
		return false;
	}

	public bool IsSupported()
	{
		return IsFacebookSupported();
	}

	public SocialUserInformation.SocialNetworkIdentifier GetSocialNetworkIdentifier()
	{
		return SocialUserInformation.SocialNetworkIdentifier.Facebook;
	}
	#endregion

	#region ISocialProvider implementation

	public event FriendEntriesStatusChanged FriendEntryStatusListeners;

	public event UserAuthenticationDone UserAuthenticationListeners;

	public string AccessToken
	{
		get
		{
			return null;
		}
	}

	#endregion
}
