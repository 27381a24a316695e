/*
 * Shared networking constants: server error codes, a protocol tag, a port and path suffix, and the
 * base URL that request classes append endpoints to.
 */
using UnityEngine;

public static class NetworkingProperties
{
    public const string ServerErrorNoUserBoundToFacebookId = "fbMismatch";
    public const string ServerErrorFacebookTokenInvalid = "fbTokenInvalid";
    public const string ServerErrorForceUpdate = "version";
    public const string ServerErrorMaintenance = "maintenance";
    public const string ServerErrorNoSdkAuthentication = "sdkVerifyFailed";

    public const string SERVICE_PROTOCOL_VERSION = "Test";
    public const string PORT_AND_BASE_PATH = ":8083/api/";

    private static string msUrl;
    public static string SERVER_URL
    {
        get
        {
            return msUrl;
        }
    }

	/// <summary>
	/// The URL comes from the MONSU_SERVER_URL environment variable when it is set, or else a fixed
	/// default; SERVER_URL is null until this has run.
	/// </summary>
	public static void SetServerUrlByRegion(string zone)
	{
        msUrl = System.Environment.GetEnvironmentVariable("MONSU_SERVER_URL") ?? "http://game-test.example:8083/api/";
    }
}
