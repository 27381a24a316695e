/*
 * Builds the body for the newSession call. Device data goes under userData, and the push token is
 * sent inside it as parseInstallationId. The access and Facebook tokens are added only when they
 * are non-empty.
 */
using Boomlagoon.JSON;

public class AppStartServiceRequest : AbstractServiceRequest
{
    protected readonly string tokenFb;
    protected readonly string accessToken;
    private readonly string pushToken;

	public AppStartServiceRequest(
		string accessToken = null,
		string facebookToken = null,
		string pushToken = null
	) {
        this.tokenFb = facebookToken;
        this.accessToken = accessToken;
		this.pushToken = pushToken;
                
        // Runs after the fields are assigned because CreateAppStartRequest reads them. No
        // sessionToken key is sent, since CreateRequestBase is not used.
        CreateAppStartRequest();
    }

    public override string Url
    {
		get { return NetworkingProperties.SERVER_URL + "newSession"; }
    }

    protected void CreateAppStartRequest()
    {
		var userData = CreateUserData(pushToken);

        var json = new JSONObject
        {
			{"userData", userData}
        };

        if (!string.IsNullOrEmpty(this.accessToken))
            json.Add("accessToken", this.accessToken);
       

        if (string.IsNullOrEmpty(this.tokenFb) == false)
		{
			json.Add("facebookToken", this.tokenFb);
        }

        this.SetPostDataFromJson(json);
    }
}
