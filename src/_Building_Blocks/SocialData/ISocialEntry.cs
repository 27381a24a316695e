/*
 * Declares a social user entry with its names and an avatar that is fetched, checked and read in
 * separate calls, plus an event for the picture's fetch status.
 */
using UnityEngine;

public delegate void UserProfilePictureStatusChanged(bool isFetched);
public interface ISocialEntry
{
    event UserProfilePictureStatusChanged ProfilePictureStatusChangedListeners;

    SocialUserInformation UserInformation { get; }
    string Name { get; }
    string FirstName { get; }
    string LastName { get; }
    
    bool IsUserAvatarRetrieved();
    void FetchUserAvatar();
    Texture2D TryToGetUserAvatar();
}
