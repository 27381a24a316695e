/*
 * Holds the achievements by id and routes EventController events to the achievements registered
 * for each event. A handler may register or unregister listeners during dispatch, as Activate does
 * when it subscribes to events. For that reason dispatch switches direct modification off, queues
 * those changes, and replays them in order once the loop ends. The empty hooks for completion and
 * state changes are filled in by subclasses.
 */
using System.Collections.Generic;

public class AchievementManagerBase
{
    protected Dictionary<AchievementType, Achievement> achievements = new Dictionary<AchievementType, Achievement>();
    protected Dictionary<GameEvent, HashSet<Achievement>> ingameEventListeners = new Dictionary<GameEvent, HashSet<Achievement>>();

    public struct PendingListener
    {
        public GameEvent gEvent;
        public Achievement achievement;
        public bool addition;
    }
    protected List<PendingListener> pendingListeners = new List<PendingListener>();
    protected bool directListenerModificationEnabled = true;

    public AchievementManagerBase()
    {
        // Removing before adding keeps this instance's handler subscribed only once.
        Singleton<EventController>.Instance.EventListeners -= EventOccurred;
        Singleton<EventController>.Instance.EventListeners += EventOccurred;
    }

    public IEnumerable<Achievement> GetAchievements()
    {
        return achievements.Values;
    }

    public Achievement GetAchievement(AchievementType id)
    {
        // Unknown ids give null, which Initialize treats as a met prerequisite.
        return achievements.ContainsKey(id) ? achievements[id] : null;
    }

    public void AddListenerForEvent(GameEvent e, Achievement l)
    {
        if (!directListenerModificationEnabled)
        {
            AddPendingListener(e, l, true);
            return;
        }
        if (!ingameEventListeners.ContainsKey(e))
        {
            ingameEventListeners.Add(e, new HashSet<Achievement>());
        }
        // This is a HashSet, so registering the same achievement twice still delivers each event
        // to it once.
        ingameEventListeners[e].Add(l);
    }

    public void RemoveListenerFromEvent(GameEvent e, Achievement l)
    {
        if (!directListenerModificationEnabled)
        {
            AddPendingListener(e, l, false);
            return;
        }
        if (!ingameEventListeners.ContainsKey(e))
        {
            return;
        }
        ingameEventListeners[e].Remove(l);
        if (ingameEventListeners[e].Count == 0)
        {
            // Empty sets are dropped so that EventOccurred's ContainsKey check skips events with
            // no listeners.
            ingameEventListeners.Remove(e);
        }
    }

    public virtual void AchievementCompleted(Achievement q)
    {
    }

    protected void AddPendingListener(GameEvent e, Achievement l, bool a)
    {
        pendingListeners.Add(new PendingListener() { achievement = l, addition = a, gEvent = e });
    }

    protected void DisableDirectListenerModification()
    {
        directListenerModificationEnabled = false;
    }

    protected void EnableDirectListenerModification()
    {
        directListenerModificationEnabled = true;
        // Replays in queue order, so an add followed by a remove of the same pair ends removed.
        foreach (PendingListener l in pendingListeners)
        {
            if (l.addition)
            {
                AddListenerForEvent(l.gEvent, l.achievement);
            }
            else
            {
                RemoveListenerFromEvent(l.gEvent, l.achievement);
            }
        }
        pendingListeners.Clear();
    }

    protected virtual void EventOccurred(GameEvent e, object data)
    {
        if (!ingameEventListeners.ContainsKey(e)) return;
        // Changing a HashSet while foreach walks it throws, so changes made by handlers are queued
        // until the loop ends.
        DisableDirectListenerModification();
        foreach (Achievement q in ingameEventListeners[e])
        {
            q.EventOccurred(e, data);
        }
        EnableDirectListenerModification();
    }

    public virtual void AchievementStateChanged()
    {
    }

    public virtual void InitializeAchievements()
    {
        foreach (var kv in achievements)
        {
            kv.Value.Initialize(this);
        }
    }

    protected void AddAchievement(Achievement a)
    {
        // Dictionary.Add throws on a duplicate id.
        achievements.Add(a.AchievementId, a);
    }
}
