/*
 * Tracks tutorial sequences and decides when one runs. Scenes register sequences, and
 * RefreshEligibleSequences keeps those whose prerequisite is done. CustomSequenceEventOccurred
 * passes each event to opted-in inactive sequences and to the active one. If nothing is active, it
 * then activates the first eligible sequence whose CanActivate accepts the event. Completion is
 * stored through the handler given to Initialize, where an existing entry means done; before
 * Initialize, nothing counts as done or gets saved.
 */
using System.Collections.Generic;

public class CustomSequenceManager : Singleton<CustomSequenceManager>
{
    public delegate void CompletedSequencesChanged();

    public const string TutorialEventAny = "TE_Any";
    public const string TutorialEventForceTutorialRestart = "TE_ForceRestart";
    public const string TutorialEventGameStarted = "TE_GameStarted";
    public const string TutorialEventMainmenuLoaded = "TE_MainMenuInit";
    public const string TutorialEventRunStarted = "TE_RunStarted";
    public const string TutorialEventRunEnded = "TE_RunEnded";
    public const string TutorialEventScoreScreenDone = "TE_ScoreScreenDone";
    public const string TutorialEventViewChangeInitiatedToPrefix = "TE_ChangingViewTo_";
    public const string TutorialEventViewBecameVisiblePrefix = "TE_ViewBecameVisible_";
    public const string TutorialConsumableDialogBecameVisible = "TE_ConsumableDialogBecameVisible";
    public const string TutorialEventSequenceEnded = "TE_TutorialSequenceEnded";
    public const string TutorialEventCardPackBought = "TE_CardPackBought";
    public const string TutorialEventEnteredCardShop = "TE_EnteredCardShop";
    public const string TutorialEventEnteredSecondResultScreen = "TE_EnteredSecondResultScreen";
    public const string TutorialEventEnteredCustomizationMenu = "TE_EnteredCustomizationMenu";
    public const string TutorialEventCardUpgraded = "TE_EnteredCardUpgraded";
    public const string TutorialEventResultUpgraded = "TE_EnteredResultUpgraded";
    public const string TutorialEventNotEnoughHearts = "TE_NotEnoughHearts";
    public const string TutorialEventNotEnoughGems = "TE_NotEnoughGems";

    public event CompletedSequencesChanged CompletedSequencesChangedListeners;

    public bool SequenceActiveting;
    public string PreviousActiveSequence { get; private set; }

    protected Dictionary<string, CustomSequence> tutorialSequences = new Dictionary<string, CustomSequence>();
    protected List<CustomSequence> eligibleSequences = new List<CustomSequence>();

    protected CustomMetaEventHandler metaEvents;
    protected CustomSequence activeSequence;
    private bool deferEligibleSequenceCalculation;
    private bool eligibleSequencesDirty;

    /// <summary>
    /// Listeners are notified here because completion state only becomes readable once the handler
    /// is set.
    /// </summary>
    public void Initialize(CustomMetaEventHandler handler)
    {
        metaEvents = handler;
        if (CompletedSequencesChangedListeners != null)
            CompletedSequencesChangedListeners();
    }

    public void CustomSequenceEventOccurred(string occurredEventName)
    {
        // Events are ignored while offline, so no sequence starts or advances then.
        if (!Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline)
        {
            return;
        }

        // Sequences reacting to events may mark themselves or others done, which calls
        // RefreshEligibleSequences. The flag postpones that rebuild, because clearing
        // eligibleSequences during the foreach would throw InvalidOperationException.
        deferEligibleSequenceCalculation = true;

        // In this first pass, only sequences that opted in via NotifyOfTutorialEventsWhenInactive
        // and are not the active one hear the event.
        foreach (var seq in eligibleSequences)
        {
            if (!seq.NotifyOfTutorialEventsWhenInactive)
                continue;

            if (activeSequence == null || activeSequence.Id != seq.Id)
                seq.CustomEventOccurredWhileInactive(occurredEventName);
        }

        deferEligibleSequenceCalculation = false;

        if (activeSequence != null)
            activeSequence.CustomEventOccurredWhileActive(occurredEventName);

        // Checked again because the call above can end the active sequence: its Deactive reaches
        // CustomSequenceDeactivated, which clears activeSequence or lets a new one start.
        if (activeSequence != null)
        {
            return;
        }

        deferEligibleSequenceCalculation = true;

        // Order follows eligibleSequences, which is built from dictionary enumeration; only the
        // first sequence that accepts the event is activated.
        foreach (var seq in eligibleSequences)
        {
            if (seq.CanActivate(occurredEventName))
            {
                SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.TutorialStepDone(seq.Id);
                SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.SendAllEvents();

                activeSequence = seq;
                activeSequence.Activate(occurredEventName);
                break;
            }
        }

        deferEligibleSequenceCalculation = false;

        // Applies a rebuild postponed during either loop.
        if(eligibleSequencesDirty)
        {
            RefreshEligibleSequences();
        }
    }

    public void MarkCustomSequenceDone(string id)
    {
        if (metaEvents == null)
            return;

        // The stored value is 0; IsCustomSequenceDone only checks that the entry exists.
        metaEvents.SetMetaEventData(id, 0);
        metaEvents.CommitPendingChanges();
        if (CompletedSequencesChangedListeners != null)
            CompletedSequencesChangedListeners();

        RefreshEligibleSequences();
    }

    public bool IsCustomSequenceDone(string id)
    {
        if (metaEvents == null)
            return false;

        return metaEvents.DoesMetaEventExist(id);
    }

    public void SetCustomEventCount(string id, int count, bool instantCommit = false)
    {
        if (metaEvents == null)
            return;

        metaEvents.SetMetaEventData(id, count);
        // Without instantCommit, the count stays pending until a later CommitPendingChanges, such
        // as the one in MarkCustomSequenceDone.
        if (instantCommit)
        {
            metaEvents.CommitPendingChanges();
        }
    }

    public int GetCustomEventCount(string id)
    {
        if (metaEvents == null)
            return 0;

        return metaEvents.GetMetaEventData(id);
    }

    public void RestartTutorial(CustomSequence t)
    {
        CustomSequence activeSeq = null;
        // The registered instance with t's Id is activated, not necessarily t itself, and
        // CanActivate is skipped.
        if (tutorialSequences.ContainsKey(t.Id))
            activeSeq = tutorialSequences[t.Id];

        if (activeSeq == null)
        {
            Logger.Error("Failed to restart tutorial. force restart", false);
            Singleton<GameController>.Instance.FatalErrorOccurred("failed tutorial restart.", true, "GenericErrorDesc");
            return;
        }

        activeSequence = activeSeq;
        activeSequence.Activate(TutorialEventForceTutorialRestart);
    }

    public void Reset()
    {
        // Drops the registrations and the active sequence reference without calling Deactive on
        // that sequence.
        PreviousActiveSequence = null;
        activeSequence = null;
        tutorialSequences = new Dictionary<string, CustomSequence>();
    }

    public bool IsCustomSequenceActive(string id)
    {
        return activeSequence != null && activeSequence.Id == id;
    }

    public bool IsCustomSequenceActive()
    {
        return activeSequence != null;
    }

    public void CustomSequenceDeactivated()
    {
        // The Id is remembered before clearing, and TutorialEventSequenceEnded then lets the next
        // eligible sequence start immediately.
        if (activeSequence != null)
            PreviousActiveSequence = activeSequence.Id;

        activeSequence = null;
        CustomSequenceEventOccurred(TutorialEventSequenceEnded);
    }

    public void RegisterCustomSequences(IEnumerable<CustomSequence> sequences)
    {
        foreach (var s in sequences)
        {
            // An active sequence that meets a newly registered one with its Id takes over that
            // sequence's buttons and disables them.
            if (activeSequence != null && activeSequence.Id == s.Id)
            {
                activeSequence.RefreshSequenceFromNewlyRegisteredSequence(s);
            }

            // ShouldBeRegistered also gives the sequence its manager reference, and sequences
            // already done are skipped.
            if (!s.ShouldBeRegistered(this))
                continue;

            if (string.IsNullOrEmpty(s.Id))
            {
                Logger.Error("FOUND A TUTORIAL SEQUENCE WITHOUT IDENTIFIER!", false);
                continue;
            }

            // A second sequence with an Id already present makes Dictionary.Add throw
            // ArgumentException, which stops the loop before the refresh.
            tutorialSequences.Add(s.Id, s);
        }

        RefreshEligibleSequences();
    }

    public void CustomSequenceFailureOccurred(CustomSequence failed)
    {
        Singleton<GameController>.Instance.FatalErrorOccurred("critical failure with custom sequence.", true, "GenericErrorDesc");
    }

    public void UnRegisterCustomSequences(IEnumerable<CustomSequence> sequences)
    {
        foreach (var s in sequences)
        {
            // Unknown Ids are skipped, so unregistering twice does nothing the second time.
            if (!tutorialSequences.ContainsKey(s.Id))
                continue;

            tutorialSequences.Remove(s.Id);
        }

        RefreshEligibleSequences();
    }

    protected void RefreshEligibleSequences()
    {
        if (deferEligibleSequenceCalculation)
        {
            eligibleSequencesDirty = true;
            return;
        }

        // Done sequences are not filtered here; CanActivate rejects them later.
        eligibleSequences.Clear();

        foreach (var seq in tutorialSequences)
        {
            var req = seq.Value.SequenceRequiredDone;

            if (req == null || IsCustomSequenceDone(req))
            {
                eligibleSequences.Add(seq.Value);
            }
        }

        eligibleSequencesDirty = false;
    }
}
