/*
 * Describes the user and device profile that user events carry. The id and friend count can only
 * be read, while gender, birth year, device, OS versions, platform, language and IP address can
 * also be set.
 */
namespace Boomlagoon.Analytics.User
{
    public enum UserGender { NotSpecified, Male, Female }
    public enum Platform { Editor, Android, IOS, AndroidFacebook, IOSFacebook }

    public interface AnalyticsUser
    {
        string UserId { get; }
        UserGender Gender { get; set; }
        int BirthYear { get; set; }
        int FriendCount { get; }

        string Device { get; set; }
        string OSMajorVersion { get; set; }
        string OSMinorVersion { get; set; }
        Platform Platform { get; set; }
        string Language { get; set; }

        string IpAddress { get; set; }
    }
}
