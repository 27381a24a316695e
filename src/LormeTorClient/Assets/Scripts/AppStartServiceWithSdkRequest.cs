/*
 * Builds the body for the newSessionSdk call in the constructor. userData and channelId are always
 * sent, while userName, userId and the session token (under the key "token") are added only when
 * they are non-empty.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class AppStartServiceWithSdkRequest : AbstractServiceRequest
{
    public AppStartServiceWithSdkRequest(int channelId, string userName, string userId, string sessionToken , string pushToken)
    {
		var userData = CreateUserData(pushToken);

		var json = new JSONObject
        {
			{"userData", userData},
			{"channelId", channelId},
        };

		if (!string.IsNullOrEmpty(userName))
			json.Add("userName", userName);
		if (!string.IsNullOrEmpty(userId))
			json.Add("userId", userId);
		if (!string.IsNullOrEmpty(sessionToken))
			json.Add("token", sessionToken);
		
		this.SetPostDataFromJson(json);
    }

    public override string Url
    {
		get { return NetworkingProperties.SERVER_URL + "newSessionSdk"; }
    }
}
