/*
 * Builds a body holding only the current session token, from CreateRequestBase in the constructor,
 * and posts it to the newSession endpoint.
 */
using Boomlagoon.JSON;

public class GameSettingsRequest : AbstractServiceRequest
{
	public GameSettingsRequest()
	{
		CreateRequest();
	}
	
	public override string Url
	{
		get { return NetworkingProperties.SERVER_URL + "newSession"; }
	}
	
	private void CreateRequest()
	{
		var json = this.CreateRequestBase();
		
		this.SetPostDataFromJson(json);
	}
}
