/*
 * Shows one message in the list and lets the player act on it. Setup stores the owning list and
 * the message, fills in the sender name and a localized line of text chosen by message type, and
 * hooks the button. A click unhooks the button, claims the message through the game's message
 * handler, then asks the list to drop this entry. Setup must run before any click, because the
 * click uses the stored list and message.
 */
using UnityEngine;

/// <summary>
/// One message in the message list: who sent it and what it is. The button claims or accepts it,
/// which removes it from the list.
/// </summary>
public class MessageEntryBase : MonoBehaviour
{
    public ScalableText senderText;
    public ScalableText messageText;
    public BasicUIButton actionButton;

    protected MessagesList list;
    protected Message message;

    public void Setup(MessagesList messagesList, Message msg)
    {
        list = messagesList;
        message = msg;

        // A sender who cannot be found as a friend by that id gets an empty name instead of an
        // error.
        ISocialEntry sender = Singleton<GameController>.Instance.SocialController.GetFriendByMonsuId(msg.FromMonsuId);
        senderText.Text = sender != null ? sender.Name : string.Empty;
        messageText.Text = UtilityFunctions.GetLocalizedStringForIdentifier(GetTextIdentifier(msg.Type));

        // Removing the handler before adding it keeps a single subscription when Setup is called
        // again on the same entry, so one click never claims twice.
        actionButton.InputReceiverClickedListeners -= ActionClicked;
        actionButton.InputReceiverClickedListeners += ActionClicked;
    }

    private static string GetTextIdentifier(Message.MessageType type)
    {
        switch (type)
        {
            case Message.MessageType.gift:
                return "MessagesGiftClaim";
            case Message.MessageType.giftRequest:
                return "MessagesGiftRequest";
            case Message.MessageType.brag:
                return "MessagesBragMessage";
            case Message.MessageType.keyRequest:
                return "MessagesLegRequest";
            // Any type other than the four listed falls back to this text.
            default:
                return "MessagesLegMessage";
        }
    }

    private void ActionClicked(BasicInputReceiver ir)
    {
        // Unhooking first means further clicks on this entry, before the list removes it, do
        // nothing.
        actionButton.InputReceiverClickedListeners -= ActionClicked;
        Singleton<GameController>.Instance.MessageHandler.ClaimMessage(message, null);
        list.RemoveEntry(this);
    }
}
