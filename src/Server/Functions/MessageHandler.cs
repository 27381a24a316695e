/*
 * Supplies the messages list for a reply, which GenerateJsonArray always returns empty.
 */
using Boomlagoon.JSON;

namespace Server.Functions {
	public class MessageHandler {

		/// {"messages":[]}
		public MessageHandler() {
		}

		public JSONArray GenerateJsonArray() {
			JSONArray jsonArray = new JSONArray();
			return jsonArray;
		}
	}
}
