// rest constants (stored on the server but needed by the client for regist, login, etc.)
public static class CommonProperties
{
    //alphaTest / productive
    public const string FACEBOOK_APP_ID = ""; 
}
