// Stand-in for UnityEngine's device facts: SystemInfo, Screen, QualitySettings and the legacy Network.player.
using System;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }

        public static string deviceName { get { return Environment.MachineName; } }

        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        /// <summary>
        /// Unity's is read-only; here it can be set, and it defaults to a hex SHA-1 of the machine
        /// and user names.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } =
            Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public sealed class Screen
    {
        public static int width { get; set; } = 1280;

        public static int height { get; set; } = 720;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; } = true;

        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public sealed class QualitySettings : Object
    {
        public static int vSyncCount { get; set; }
    }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public sealed class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }
}
