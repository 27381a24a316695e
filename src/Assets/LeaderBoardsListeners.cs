/*
 * Shows the player's messages as a scrolling list built from the game controller's message
 * handler. While enabled, the list listens for the handler's update event and rebuilds itself
 * through Setup each time it fires. On enable it also asks the handler for fresh messages, unless
 * it already asked less than five seconds earlier. GetData gathers the shown message types, and
 * InstantiateEntryForData picks a prefab for each type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessagesList : SpringyListManager<MessageEntryBase, Message>
{
    private const int MinimumUpdateDelta = 5;
    /// <summary>
    /// Array order sets list order: all gifts come first, then gift requests, and so on. Types
    /// missing here are never shown.
    /// </summary>
    public static readonly Message.MessageType[] MessageTypesShownInMessageList = new Message.MessageType[] {
        Message.MessageType.gift, Message.MessageType.giftRequest, Message.MessageType.brag, Message.MessageType.key, Message.MessageType.keyRequest
    };

    public MessageEntryBase giftRequestMessage;
    public MessageEntryBase giftClaimMessage;
    public MessageEntryBase bragMessage;
    public MessageEntryBase keyRequestMessage;
    public MessageEntryBase keyReceivedMessage;
    public UnityEngine.GameObject noMessagesVisuals;
    /// <summary>
    /// Starts as DateTime.MinValue, so the first enable always requests an update.
    /// </summary>
    private System.DateTime lastTimeMessagesFetched;

    public override void Setup()
    {
        base.Setup();
        // Shows the placeholder only when the rebuilt list has no entries.
        noMessagesVisuals.SetActive(entries.Count == 0);
    }

    public void RemoveEntry(MessageEntryBase entry)
    {
        entries.Remove(entry);
        UnityEngine.Object.Destroy(entry.gameObject);
        // Re-laying out the remaining entries closes the gap left by the removed one.
        LayoutEntries();
        CalculateListHeight();
        noMessagesVisuals.SetActive(entries.Count == 0);
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        MessagesHandler handler = Singleton<GameController>.Instance.MessageHandler;
        // Removing before adding keeps repeated enables from subscribing twice, because removing
        // an absent handler does nothing.
        handler.MessagesUpdatedListeners -= MessagesUpdated;
        handler.MessagesUpdatedListeners += MessagesUpdated;

        // For example, re-enabling 3 seconds after the last fetch gives 3 < 5, so no request is
        // made, but the subscription above is still in place.
        double elapsed = (System.DateTime.Now.Subtract(lastTimeMessagesFetched)).TotalSeconds;
        if (elapsed < 5)
            return;

        lastTimeMessagesFetched = System.DateTime.Now;

        handler.RequestMessagesUpdate();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Singleton<GameController>.Instance.MessageHandler.MessagesUpdatedListeners -= MessagesUpdated;
    }

    protected void MessagesUpdated()
    {
        Setup();
    }

    protected override IEnumerable<Message> GetData()
    {
        List<Message> messages = new List<Message>();
        MessagesHandler handler = Singleton<GameController>.Instance.MessageHandler;
        foreach (Message.MessageType type in MessageTypesShownInMessageList)
        {
            List<Message> typeList = handler.GetMessagesOfType(type);
            // A type with no message list is skipped instead of failing in AddRange.
            if (typeList == null)
                continue;

            messages.AddRange(typeList);
        }
        return messages;
    }

    protected override void SetupEntry(MessageEntryBase entry, Message msg)
    {
        entry.Setup(this, msg);
    }

    protected override MessageEntryBase InstantiateEntryForData(Message data)
    {
        switch (data.Type)
        {
        case Message.MessageType.gift:
            return UnityEngine.Object.Instantiate(giftClaimMessage) as MessageEntryBase;
        case Message.MessageType.giftRequest:
            return UnityEngine.Object.Instantiate(giftRequestMessage) as MessageEntryBase;
        case Message.MessageType.brag:
            return UnityEngine.Object.Instantiate(bragMessage) as MessageEntryBase;
        case Message.MessageType.key:
            return UnityEngine.Object.Instantiate(keyReceivedMessage) as MessageEntryBase;
        case Message.MessageType.keyRequest:
            return UnityEngine.Object.Instantiate(keyRequestMessage) as MessageEntryBase;
        default:
            break;
        }

        // Any other type falls back to the base prefab.
        return base.InstantiateEntryForData(data);
    }
}
