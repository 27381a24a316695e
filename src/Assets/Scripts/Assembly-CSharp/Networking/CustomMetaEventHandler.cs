/*
 * Caches integer values keyed by meta event id and queues every local change, so the changes can
 * be sent to the server in one batch when online.
 */
using System.Collections.Generic;

public class CustomMetaEventHandler
{
    private Dictionary<string, int> metaEvents = new Dictionary<string, int>();
    private Dictionary<string, int> changesToCommit = new Dictionary<string, int>();

    public CustomMetaEventHandler() { }

    public void SetData(Dictionary<string, int> data)
    {
        // The given dictionary is stored as is, not copied, and the pending changes are left
        // untouched.
        metaEvents = data;
    }

    public void SetMetaEventData(string id, int number)
    {
        metaEvents[id] = number;
        changesToCommit[id] = number;
    }

    public void CommitPendingChanges()
    {
        // When offline, the queue is kept so that a later call can still send it.
        if (changesToCommit.Count == 0 || !Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline)
        {
            return;
        }

        Singleton<GameController>.Instance.ServerHandler.SetCustomIds(changesToCommit);
        changesToCommit.Clear();
    }

    public bool DoesMetaEventExist(string s)
    {
        return metaEvents.ContainsKey(s);
    }

    public int GetMetaEventData(string id)
    {
        // A missing id reads as 0.
        return DoesMetaEventExist(id) ? metaEvents[id] : 0;
    }
}
