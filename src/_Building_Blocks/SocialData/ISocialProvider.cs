/*
 * Declares a social network provider with login and logout, friend fetching with a status event,
 * and an authentication event. It also looks up entries by user information, returns the current
 * user's entry and all entries, and reports whether it is supported and its network identifier.
 */
using System.Collections;
using System.Collections.Generic;

public delegate void UserAuthenticationDone(ISocialProvider provider);
public delegate void FriendEntriesStatusChanged();

public interface ISocialProvider
{
    event FriendEntriesStatusChanged FriendEntryStatusListeners;
    event UserAuthenticationDone UserAuthenticationListeners;

    void DoLogin();

    void DoLogout();

    bool IsLoggedIn();

    bool AreFriendsFetched();
    void FetchFriends();

    ISocialEntry GetEntry(SocialUserInformation uId);

    ISocialEntry GetMe();

    IEnumerable<ISocialEntry> GetAllEntries();

    bool DoesEntryExist(SocialUserInformation uId);

    bool IsSupported();

    SocialUserInformation.SocialNetworkIdentifier GetSocialNetworkIdentifier();
}
