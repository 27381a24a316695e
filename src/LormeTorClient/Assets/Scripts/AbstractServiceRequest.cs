/*
 * Base class for the client's server requests. A subclass supplies Url and fills the body, usually
 * in its constructor, by building a JSONObject and passing it to SetPostDataFromJson, which
 * serializes it and stores the UTF-8 bytes that PostData returns. CreateUserData and
 * CreateRequestBase supply the shared device and session fields.
 */
using Boomlagoon.JSON;
using System.Text;
using UnityEngine;

public abstract class AbstractServiceRequest
{
	/// <summary>
	/// Null until a subclass calls one of the SetPostData methods.
	/// </summary>
	protected byte[] postData;
	
	public abstract string Url
	{
		get;
	}

	public byte[] PostData
	{
		get { return this.postData; }
	}
	
	public static JSONObject CreateUserData(string parseInstallationId)
	{
		var deviceName = SystemInfo.deviceName.Replace("\"", "\\\"");
		var retVal = new JSONObject {
			{"deviceOs", SystemInfo.operatingSystem},
			{"deviceId", SystemInfo.deviceUniqueIdentifier},
			{"deviceModel", SystemInfo.deviceModel},
			{"deviceName", deviceName},
			{"versionString", "1.0.0.0"},
			{"clientPlatform", GameController.Platform}
		};


		// The key is added only for a non-null ID, so an empty string is still sent.
		if (parseInstallationId != null) {
			retVal.Add ("parseInstallationId", parseInstallationId);
		}

		return retVal;
	}
	
	protected void SetPostDataFromJson(JSONObject json)
	{
		SetPostDataFromString(json.ToString());
	}
	
	protected void SetPostDataFromString(string str)
	{
		this.postData = Encoding.UTF8.GetBytes(str);
	}
	
	protected virtual JSONObject CreateRequestBase()
	{
		var retVal = new JSONObject
		{
			{"sessionToken", GameController.Instance.SessionToken},
		};
		
		return retVal;
	}
}
