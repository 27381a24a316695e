/*
 * Holds a Game Center player's identity and display name, both given at construction. FirstName
 * and LastName are never set and stay null. No avatar is ever fetched, TryToGetUserAvatar returns
 * null, and the picture event is not raised.
 */
using UnityEngine;

public class GameCenterSocialEntry : ISocialEntry
{

	public GameCenterSocialEntry (SocialUserInformation info, string name)
	{
		this.UserInformation = info;
		this.Name = name;
	}

	public bool IsUserAvatarRetrieved ()
	{
		return false;
	}

	public void FetchUserAvatar ()
	{
	}
	#region ISocialEntry implementation

	public event UserProfilePictureStatusChanged ProfilePictureStatusChangedListeners;

	public Texture2D TryToGetUserAvatar ()
	{
		return null;
	}
	#endregion

	#region SocialClientInterface implementation

	public string Name {
		get;
		private set;
	}

	public string FirstName {
		get;
		private set;
	}

	public string LastName {
		get;
		private set;
	}

	public SocialUserInformation UserInformation {
		get;
		private set;
	}

	#endregion
}
