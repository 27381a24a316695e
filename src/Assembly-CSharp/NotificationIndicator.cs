using UnityEngine;

/// <summary>
/// Badge with the number of unread messages of some types. Indicators can be nested: a parent counts the messages
/// of its children too, e.g. a menu button counting what waits behind its sub buttons.
/// </summary>
public class NotificationIndicator : MonoBehaviour
{
    public Message.MessageType[] countedMessageTypes = new Message.MessageType[0];
    public GameObject indicatorVisuals;
    public ScalableText countText;

    public int NotificationCount { get; private set; }

    public void RefreshNotificationCount(bool includeChildren)
    {
        int count = 0;
        MessagesHandler handler = Singleton<GameController>.Instance.MessageHandler;
        foreach (Message.MessageType type in countedMessageTypes)
        {
            var messages = handler.GetMessagesOfType(type);
            count += messages == null ? 0 : messages.Count;
        }

        if (includeChildren)
        {
            foreach (NotificationIndicator child in GetChildIndicators())
            {
                child.RefreshNotificationCount(true);
                count += child.NotificationCount;
            }
        }

        NotificationCount = count;
        if (countText != null)
        {
            countText.Text = count.ToString();
        }
    }

    /// <summary>
    /// Shows the badge if asked to and there is something to show.
    /// </summary>
    public void TryShowSelf(bool show)
    {
        indicatorVisuals.SetActive(show && NotificationCount > 0);
    }

    public void ShowChildren(bool show)
    {
        foreach (NotificationIndicator child in GetChildIndicators())
        {
            child.TryShowSelf(show);
        }
    }

    private NotificationIndicator[] GetChildIndicators()
    {
        NotificationIndicator[] all = GetComponentsInChildren<NotificationIndicator>(true);
        return System.Array.FindAll(all, indicator => indicator != this);
    }
}
