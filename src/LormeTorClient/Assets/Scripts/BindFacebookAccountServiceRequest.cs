/*
 * Builds the body for the bindWithFacebook call: device data with the push token inside userData,
 * the given session token and the Facebook token.
 */
using Boomlagoon.JSON;

public class BindWithFacebookRequest : AbstractServiceRequest
{
    private readonly string sessionToken;
    private readonly string fbToken;
    private readonly string pushToken;

    public BindWithFacebookRequest(string sessionToken, string fbtoken, string pushToken)
    {
        this.sessionToken = sessionToken;
        this.fbToken = fbtoken;
        this.pushToken = pushToken;
                 
        // Called last because CreateLoginRequest reads the fields set above. The session token is
        // the one passed in, not the one CreateRequestBase would read.
        CreateLoginRequest();
    }

    public override string Url
    {
		get { return NetworkingProperties.SERVER_URL + "bindWithFacebook"; }
    }

    protected void CreateLoginRequest()
    {
        var userData = CreateUserData(pushToken);

        var json = new JSONObject
        {
			{"userData", userData},
			{"sessionToken", sessionToken},
            {"facebookToken", fbToken},
        };

        this.SetPostDataFromJson(json);
    }
}
