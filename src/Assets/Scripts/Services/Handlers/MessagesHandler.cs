/*
 * Turns a JSON array of messages into Message objects and groups them by type, rebuilding the
 * whole grouping on each refresh before notifying listeners. Lookups read that grouping, and
 * claiming a message removes it from its type's list.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;

public class Message {

	public enum MessageType { unknown, weeklyTournamentEnd, gift, giftRequest, brag, key, keyRequest }

	public string Id { get; private set; }
	public MessageType Type { get; private set; }
	public string FromMonsuId { get; private set; }
	public Reward Reward { get; private set; }
	public JSONObject CustomData { get; private set; }

	public Message(JSONObject data) {
	
		Id = data.GetString("id");
		var s = data.GetString("message");
		// A missing or unrecognised type string falls back to unknown.
		Type = UtilityFunctions.StringToEnum<Message.MessageType>(s, Message.MessageType.unknown, true);
		// The from, reward and customData keys are optional, and an absent key leaves that
		// property null.
		if (data.ContainsKey("from")) {
			FromMonsuId = data.GetString("from");
		}

		if (data.ContainsKey("reward")) {
			Reward = new Reward(data.GetObject("reward"));
		}

		if (data.ContainsKey("customData")) {
			CustomData = data.GetObject("customData");
		}
	}

	public override string ToString () {
		return "id: " + Id + " , type: " + Type + " from (monsu id): " + FromMonsuId +
			" Reward: " + Reward + " cdata: " + CustomData;
	}
}

public class MessagesHandler {
	public delegate void MessagesUpdated();
	public event MessagesUpdated MessagesUpdatedListeners;

	private Dictionary<Message.MessageType, List<Message>> messages = new Dictionary<Message.MessageType, List<Message>>();

	public MessagesHandler() {

	}

	public void RefreshFromJson(JSONArray json)
	{
		// Clearing first means messages missing from the new array disappear rather than
		// lingering.
		messages.Clear();

		foreach (var msg in json)
		{
			var message = new Message(msg.Obj);

			if (!messages.ContainsKey(message.Type))
				{
					messages[message.Type] = new List<Message>();
			}
			messages[message.Type].Add(message);
		}

		if (MessagesUpdatedListeners != null)
			MessagesUpdatedListeners();
	}

	public void RequestMessagesUpdate()
	{
	}

	public List<Message> GetMessagesOfType(Message.MessageType type) {
		// Returns null, not an empty list, when the last refresh held no message of that type.
		return messages.ContainsKey(type) ? messages[type] : null;
	}

	public Message GetMessageOfType(Message.MessageType type) {
		// Returns the earliest remaining message in array order, or null once claims have emptied
		// the list.
		if (!messages.ContainsKey(type) || messages[type].Count == 0) {
			return null;
		}

		return messages[type][0];
	}

	public void ClaimMessage(Message message, Action<bool, JSONObject> callback) {
		if (message == null) {
			if (callback != null)
				callback(false, null);

			return;
		}

		if (!messages.ContainsKey(message.Type)) {
			return;
		}
		
		List<Message> msgs = messages[message.Type];
		// Message does not override Equals, so Remove matches this exact instance.
		msgs.Remove(message);
	}

}
