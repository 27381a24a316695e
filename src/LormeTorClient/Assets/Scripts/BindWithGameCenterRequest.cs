/*
 * Builds the gamecenter call's body by starting from CreateRequestBase, so the current session
 * token is sent, then adds device data and the Game Center ID and name.
 */
using Boomlagoon.JSON;

public class BindWithGameCenterRequest : AbstractServiceRequest {

	public BindWithGameCenterRequest(string gcId, string gcName, string pushToken){

		var json = this.CreateRequestBase ();
		var userData = CreateUserData(pushToken);

		json.Add("userData", userData);
		json.Add("gameCenterId", gcId);
		json.Add("gameCenterName", gcName);

		SetPostDataFromJson(json);
	}

	public override string Url
	{
		get { return NetworkingProperties.SERVER_URL + "gamecenter"; }
	}

}
