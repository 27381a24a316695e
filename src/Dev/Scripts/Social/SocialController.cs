/*
 * Holds social network providers, plus leaderboard and achievement providers, each keyed by
 * network, with duplicates refused. It also maps players' social identities to monsu ids and back.
 * Provider lookups log an error and return null when a network is missing. PopulateMonsuIds
 * collects every friend entry not yet mapped and sends it to the server handler. GotMonsuIds then
 * fills the two maps before running the caller's callback. Lookups in either direction fall back
 * to the logged-in local player, whose monsu id comes from the game controller, and GetMe prefers
 * Facebook over Gamecenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SocialController
{
    /// <summary>
    /// Registries keyed by network identifier; each holds at most one provider per network.
    /// </summary>
    private readonly Dictionary<SocialUserInformation.SocialNetworkIdentifier, ISocialProvider> socialNetworkProviders = new Dictionary<SocialUserInformation.SocialNetworkIdentifier, ISocialProvider>();
    private readonly Dictionary<SocialUserInformation.SocialNetworkIdentifier, ILeaderboardProvider> leaderboardProviders = new Dictionary<SocialUserInformation.SocialNetworkIdentifier, ILeaderboardProvider>();
    private readonly Dictionary<SocialUserInformation.SocialNetworkIdentifier, IAchievementProvider> achievementProviders = new Dictionary<SocialUserInformation.SocialNetworkIdentifier, IAchievementProvider>();
    /// <summary>
    /// Forward and reverse maps filled only by GotMonsuIds; entries are added, never replaced or
    /// removed.
    /// </summary>
    private readonly Dictionary<string, SocialUserInformation> socialUserByMonsuId = new Dictionary<string, SocialUserInformation>();
    /// <summary>
    /// Depends on SocialUserInformation's value equality, so a fresh instance with the same network
    /// and user id finds the entry.
    /// </summary>
    private readonly Dictionary<SocialUserInformation, string> monsuIdBySocialUserId = new Dictionary<SocialUserInformation, string>();

    public ISocialProvider GetProvider(SocialUserInformation.SocialNetworkIdentifier providerID)
    {
        if (socialNetworkProviders.ContainsKey(providerID))
        {
            return socialNetworkProviders[providerID];
        }

        Logger.Error("Provider " + providerID + " not found in socialNetworkProviders");
        return null;
    }

    public T GetProvider<T>(SocialUserInformation.SocialNetworkIdentifier providerID) where T : class, ISocialProvider
    {
        ISocialProvider provider = GetProvider(providerID);

        if (provider != null)
        {
            // A wrong type gives null, so callers see null both for a missing network and for a
            // mismatched type; only the log tells them apart.
            T casted = provider as T;

            if (casted == null)
            {
                Logger.Error("failed to cast provider " + providerID + " to type " + typeof(T));
            }
            return casted;
        }

        return null;
    }

    public IEnumerable<ISocialProvider> GetAllProviders()
    {
        if(socialNetworkProviders != null)
            return socialNetworkProviders.Values;
        Logger.Error("Social provider dictionary is null!");
        return null;
    }

    public void AddProvider(ISocialProvider provider)
    {
        // A second provider for the same network is logged and ignored, and the first one stays
        // registered.
        if (socialNetworkProviders.ContainsKey(provider.GetSocialNetworkIdentifier()))
        {
            Logger.Error("Tried to add duplicate provider for network " + provider.GetSocialNetworkIdentifier());
            return;
        }

        socialNetworkProviders.Add(provider.GetSocialNetworkIdentifier(), provider);
    }

    public void AddAchievementProviders(IAchievementProvider provider)
    {
        if (achievementProviders.ContainsKey(provider.GetSocialNetworkIdentifier()))
        {
            Logger.Error("Tried to add duplicate achievement provider: " + provider.GetSocialNetworkIdentifier());
            return;
        }

        achievementProviders.Add(provider.GetSocialNetworkIdentifier(), provider);
    }

    public List<IAchievementProvider> GetAchievementProviders()
    {
        // Returns a new list, so callers cannot change the registry.
        var returnedList = new List<IAchievementProvider>();

        foreach (var provider in achievementProviders)
        {
            returnedList.Add(provider.Value);
        }

        return returnedList;
    }

    public void AddLeaderboardProvider(ILeaderboardProvider provider)
    {
        if (leaderboardProviders.ContainsKey(provider.GetSocialNetworkIdentifier()))
        {
            Logger.Error("Tried to add duplicate leaderboard provider: " + provider.GetSocialNetworkIdentifier());
            return;
        }

        leaderboardProviders.Add(provider.GetSocialNetworkIdentifier(), provider);
    }

    public List<ILeaderboardProvider> GetLeaderboardProviders()
    {
        var returnedList = new List<ILeaderboardProvider>();

        foreach (var provider in leaderboardProviders)
        {
            returnedList.Add(provider.Value);
        }

        return returnedList;
    }


    public bool IsSocialProviderLoggedIn(SocialUserInformation.SocialNetworkIdentifier providerId)
    {
        // An unregistered network counts as logged out.
        if (!socialNetworkProviders.ContainsKey(providerId))
        {
            return false;
        }

        return socialNetworkProviders[providerId].IsLoggedIn();
    }

    public bool HaveAllFriendsBeenFetched()
    {
        // With no providers this returns false. Otherwise only providers that are supported and
        // logged in must have fetched friends, so if no network is logged in the result is true.
        if (socialNetworkProviders.Count <= 0)
        {
            Logger.Error("No social network providers found");
            return false;
        }

        foreach (var provider in socialNetworkProviders)
        {
            if (provider.Value.IsSupported() && provider.Value.IsLoggedIn() && !provider.Value.AreFriendsFetched())
            {
                return false;
            }
        }

        return true;
    }

    public bool AnySocialProviderLoggedIn()
    {
        foreach (var provider in socialNetworkProviders)
        {
            // Gamecenter is excluded, so a Gamecenter-only login reports false.
            if (provider.Value.IsLoggedIn() && provider.Key != SocialUserInformation.SocialNetworkIdentifier.Gamecenter)
            {
                return true;
            }
        }
        return false;
    }

    public void LogInToProvider(SocialUserInformation.SocialNetworkIdentifier socialNetwork)
    {
        if (socialNetworkProviders.Count <= 0)
        {
            Logger.Error("No social network providers found");
            return;
        }

        ISocialProvider provider = GetProvider(socialNetwork);
        provider.DoLogin();
    }

    public ISocialEntry GetFriend(SocialUserInformation userId)
    {
        // Null info, for example from a failed monsu id lookup, is logged and gives null.
        if (userId == null)
        {
            Logger.Error("tried to get user with null SocialUserInformation");
            return null;
        }

        if (!socialNetworkProviders.ContainsKey(userId.NetworkId))
        {
            Logger.Error("No social network found for user " + userId.UserID);
            return null;
        }

        // The provider registered for the user's own network resolves the entry.
        return socialNetworkProviders[userId.NetworkId].GetEntry(userId);
    }

    public string GetMonsuIDByUserInformation(SocialUserInformation userInformation)
    {
        if (userInformation == null) return null;

        string id;
        // TryGetValue leaves id null when the identity is not mapped.
        monsuIdBySocialUserId.TryGetValue(userInformation, out id);

        if (id == null)
        {
            // We cannot find user with monsu info, because it is a local user
            // Let's check that is it actually a local user.
            var provider = GetProviderWithUserInfo(userInformation);

            // Only the provider for this info's network is checked, and only when it has a local
            // entry.
            if (provider != null && provider.GetMe() != null)
            {
                // The == operator compares network and user id, not references.
                if(provider.GetMe().UserInformation == userInformation)
                {
                    // The local player maps to the game controller's own user id.
                    id = Singleton<GameController>.Instance.UserID;
                }
            }
            
        }

        // Still unresolved after the local-player check, so it is logged and returned as null.
        if (id == null)
        {
            Logger.Error("Monsu id not found by user id: " + userInformation.UserID + " from monsu ids");
        }

        return id;
    }

    public SocialUserInformation GetSocialUserInformationByMonsuId(string monsuID)
    {
        if (monsuID == null)
        {
            return null;
        }

        SocialUserInformation userInformation;
        socialUserByMonsuId.TryGetValue(monsuID, out userInformation);

        // if it is a local user, server may return empty social user information. Substitute it with local user info
        if (userInformation == null && monsuID == Singleton<GameController>.Instance.UserID && GetMe() != null)
        {
            userInformation = GetMe().UserInformation;
        }

        if (userInformation == null)
        {
            Logger.Error("User id not found by monsu id: " + monsuID + " form user ids");
        }

        return userInformation;
    }

    public ISocialEntry GetFriendByMonsuId(string id)
    {
        var userinfo = GetSocialUserInformationByMonsuId(id);
        // A null from the lookup reaches GetFriend, which logs it and returns null.
        var entry = GetFriend(userinfo);

        if (entry != null)
        {
            return entry;
        }

        return null;
    }

    public ISocialEntry GetMe()
    {
        ISocialEntry entry = null;

        // Facebook wins when both are logged in; Gamecenter is used only when Facebook gives no
        // entry.
        if (IsSocialProviderLoggedIn(SocialUserInformation.SocialNetworkIdentifier.Facebook))
        {
            entry = socialNetworkProviders[SocialUserInformation.SocialNetworkIdentifier.Facebook].GetMe();
        }

        if (IsSocialProviderLoggedIn(SocialUserInformation.SocialNetworkIdentifier.Gamecenter) && entry == null)
        {
            entry = socialNetworkProviders[SocialUserInformation.SocialNetworkIdentifier.Gamecenter].GetMe();
        }

        if (entry == null)
        {
            Logger.Error("Cannot find local user entry because user has not logged in to any social networks");
        }

        return entry;
    }

    public List<ISocialEntry> GetAllFriendEntries()
    {
        List<ISocialEntry> entryList = new List<ISocialEntry>();

        // An empty registry is logged but still yields an empty list.
        if (socialNetworkProviders.Count <= 0)
        {
            Logger.Error("No social network providers found");
        }

        foreach (var socialNetworkEntry in socialNetworkProviders)
        {
            var entries = socialNetworkEntry.Value.GetAllEntries();
            // Providers returning null are skipped, and entries from several networks are simply
            // concatenated with no deduplication.
            if (entries == null)
            {
                Logger.Error("No entries found in social network provider" + socialNetworkEntry.Value.GetSocialNetworkIdentifier());
                continue;
            }

            entryList.AddRange(entries);

        }

        return entryList;
    }

    public int GetEntryCount()
    {
        // Builds the whole list just to count it.
        return (GetAllFriendEntries().Count);
    }

    public void PopulateMonsuIds(Action callback)
    {
        var entries = GetAllFriendEntries();
        List<SocialUserInformation> userIds = new List<SocialUserInformation>();

        foreach (var entry in entries)
        {
            // Only entries without a monsu id are sent, so repeated calls ask for new friends
            // only; the list may be empty.
            if (monsuIdBySocialUserId.ContainsKey(entry.UserInformation))
            {
                continue;
            }
            userIds.Add(entry.UserInformation);
        }

        // Passes GotMonsuIds and the caller's callback to the server handler.
        Singleton<GameController>.Instance.ServerHandler.TranslateSocialNetworkIdToMonsuId(userIds, GotMonsuIds, callback);
    }

    private ISocialProvider GetProviderWithUserInfo(SocialUserInformation info)
    {
        if (info == null) return null;

        // Null info gives null without logging; an unknown network is logged by GetProvider.
        return GetProvider(info.NetworkId);
    }

    private void GotMonsuIds(Dictionary<string, SocialUserInformation> dictionary, Action callback)
    {
        // A null result maps nothing but still runs the callback.
        if (dictionary != null)
        {
            foreach (var singleEntry in dictionary)
            {
                // Existing keys are kept, so across calls the first mapping wins in each
                // direction.
                if (!socialUserByMonsuId.ContainsKey(singleEntry.Key))
                {
                    socialUserByMonsuId.Add(singleEntry.Key, singleEntry.Value);
                }

                if (!monsuIdBySocialUserId.ContainsKey(singleEntry.Value))
                {
                    monsuIdBySocialUserId.Add(singleEntry.Value, singleEntry.Key);
                }
            }
        }

        callback();
    }

    public List<SocialUserInformation> GetAllUniqueFriends()
    {
        // Uniqueness comes from the monsu id keys; ids whose social entry cannot be resolved are
        // dropped.
        List<string> allFriendsMonsuIds = GetAllFriendsMonsuIds();

        List<SocialUserInformation> friendsUserInforamtion = new List<SocialUserInformation>();

        foreach (var friend in allFriendsMonsuIds)
        {
            var fetchedFriend = GetFriendByMonsuId(friend);
            // Entries with null user info are skipped.
            if (fetchedFriend != null && fetchedFriend.UserInformation != null)
            {
                friendsUserInforamtion.Add(fetchedFriend.UserInformation);
            }
        }

        return friendsUserInforamtion;
    }

    public List<string> GetAllFriendsMonsuIds()
    {
        if (socialUserByMonsuId == null)
        {
            Logger.Error("Monsu id dictionary is empty");
            return null;
        }

        List<string> monsuIds = new List<string>();
        foreach (var keyValyePair in socialUserByMonsuId)
        {
            monsuIds.Add(keyValyePair.Key);
        }

        return monsuIds;
    }
}
