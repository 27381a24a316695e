/*
 * Shows the weekly tournament leaderboard as a scrolling list of the local player and friends,
 * sorted by score. Setup clears the list and rebuilds it from GetData, sorts and lays it out,
 * appends a Facebook connect or invite button, and scrolls so that the player's own row is in
 * view. Setup runs each time the list is enabled and, after Start, whenever the tournament handler
 * raises its update event. GetData returns nothing while no social provider is logged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerList : SpringyListManager<PlayerListEntry, SocialUserInformation>
{
    public const int MaxEntries = 100;
    public SpringyListDraggableObject inviteFriendsToFacebookEntry;
    public SpringyListDraggableObject connectToFacebookEntry;
    public SpringyListDraggableObject pricesButton;

    /// <summary>
    /// Row for the local player, assigned while entries are set up and used by Setup to scroll to
    /// it.
    /// </summary>
    protected PlayerListEntry self;

    protected override void SetupEntry(PlayerListEntry entry, SocialUserInformation dataEntry)
    {
        if (dataEntry == null)
            return;
            
        int score = Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(dataEntry);
        int rank = Singleton<GameController>.Instance.WeeklyTournament.GetRankForId(dataEntry);

        ISocialEntry myEntry = Singleton<GameController>.Instance.SocialController.GetMe();

        // The local player's row shows the higher of the tournament score and the floored score of
        // the last run. For example, 1200 and 1350.7 give 1350.
        if (object.Equals(myEntry.UserInformation, dataEntry))
        {
            if (Singleton<GameController>.Instance.LastRunResults != null
                && Singleton<GameController>.Instance.LastRunResults.ContainsKey("score"))
            {
                int localHighScore = Mathf.FloorToInt(Singleton<GameController>.Instance.LastRunResults["score"]);
                score = Mathf.Max(score, localHighScore);
            }

            entry.Setup(myEntry, score, rank);
            entry.SetAsSelf(true);
            self = entry;
        }
        else
        {
            ISocialEntry friend = Singleton<GameController>.Instance.SocialController.GetFriend(dataEntry);
            // A user who is neither a known friend nor the local player is left with an
            // unconfigured row.
            if(null == friend && false == object.Equals(Singleton<GameController>.Instance.SocialController.GetMe().UserInformation, dataEntry))
            {
                return;
            }
            entry.Setup(friend, score, rank);
        }
    }

    protected override IEnumerable<SocialUserInformation> GetData()
    {
        
        if (!Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn())
        {
            return null;
        }
        List<SocialUserInformation> users = new List<SocialUserInformation>();

        // With more than 100 tournament scores, only the 100 best-ranked players are listed;
        // otherwise every unique friend is listed.
        if (Singleton<GameController>.Instance.WeeklyTournament.Scores.Count > MaxEntries)
        {
            IEnumerable<string> rankings = Singleton<GameController>.Instance.WeeklyTournament.GetNamesSortedByRank();
            int added = 0;
            foreach (string monsuId in rankings)
            {
                SocialUserInformation user = Singleton<GameController>.Instance.SocialController.GetSocialUserInformationByMonsuId(monsuId);
                users.Add(user);
                added++;
                if (added >= MaxEntries)
                    break;
            }
        }
        else
        {
            List<SocialUserInformation> friends = Singleton<GameController>.Instance.SocialController.GetAllUniqueFriends();
            foreach (SocialUserInformation friend in friends)
            {
                users.Add(friend);
            }
        }

        // The local player is appended only when their profile has a first name.
        if(Singleton<GameController>.Instance.SocialController.GetMe()!= null && Singleton<GameController>.Instance.SocialController.GetMe().FirstName != null)
        {
            users.Add(Singleton<GameController>.Instance.SocialController.GetMe().UserInformation);
        }

        return users;
    }

    protected override void Start()
    {
        base.Start();
        SetupListeners(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Setup();
    }

    private void OnDestroy()
    {
        SetupListeners(false);
    }

    protected void SetupListeners(bool listen)
    {
        WeeklyTournamentHandler handler = Singleton<GameController>.Instance.WeeklyTournament;
        if (handler != null)
        {
            // Always removes the handler first, so calling this with true more than once keeps a
            // single subscription, and calling it with false detaches it.
            handler.WeeklyTournamentListeners -= this.Setup;
            if(listen)
                handler.WeeklyTournamentListeners += this.Setup;
        }
    }

    protected void LoginStatusChanged(bool v, bool cancelled)
    {
        // A cancelled login leaves the list unchanged; any other login change rebuilds it.
        if (cancelled)
            return;
        Setup();
    }

    protected override void SortEntries()
    {
        // Sorts in descending order; for scores 500 and 800, 800 - 500 is positive, so 800 comes
        // first.
        entries.Sort((entry1, entry2) => entry2.Score - entry1.Score);
    }

    protected override void LayoutEntries()
    {
        currentListStart = GetListStartPosition();
        Vector3 pos = currentListStart;

        // The prices button always takes the top slot, and each AddEntry call returns the position
        // for the next item.
        pos = AddEntry(pricesButton, currentListStart);

        foreach (PlayerListEntry entry in entries)
        {
            pos = AddEntry(entry.GetComponent<SpringyListDraggableObject>(), pos);
        }
        
        currentListEnd = pos;
    }

    public override void Setup()
    {
        // Order matters: entries must exist before sorting, and sorting must come before layout so
        // the positions follow the ranking.
        ClearEntries();
        InitializeEntries();
        SortEntries();
        LayoutEntries();
        
        // The extra button goes after the last row and moves currentListEnd, so the height
        // calculated below includes it.
        if (!Singleton<GameController>.Instance.SocialController.IsSocialProviderLoggedIn(SocialUserInformation.SocialNetworkIdentifier.Facebook))
        {
            connectToFacebookEntry.gameObject.SetActive(true);
            currentListEnd = AddEntry(connectToFacebookEntry, currentListEnd);
        }
        else
        {
            inviteFriendsToFacebookEntry.gameObject.SetActive(true);
            currentListEnd = AddEntry(inviteFriendsToFacebookEntry, currentListEnd);
        }

        CalculateListHeight();

        if (self == null)
            return;

        // With fewer than 5 rows there is no automatic scroll.
        if (entries.Count < 5)
            return;

        float magicTopY = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, UnityEngine.Camera.main.nearClipPlane)).y;

        SpringyListDraggableObject draggable = self.GetComponent<SpringyListDraggableObject>();
        UnityEngine.Bounds bounds = UtilityFunctions.TransformBoundsWithTransform(draggable.GetBounds(), draggable.transform);
        // Distance from the bottom of the player's row, using its world-space half-height, up to
        // the viewport's vertical centre; the list is scrolled up by this amount.
        float posDeltaY = magicTopY - self.transform.position.y - bounds.extents.y;

        StartCoroutine(springyList.ScrollTo(transform.localPosition + new Vector3(0, posDeltaY, 0), 2, true));

    }
}
