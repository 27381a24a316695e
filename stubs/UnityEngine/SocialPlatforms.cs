// Stand-in for UnityEngine.SocialPlatforms (Game Center style achievements).
namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Lacks Unity's ReportProgress and completed.
    /// </summary>
    public interface IAchievement
    {
        string id { get; set; }

        double percentCompleted { get; set; }
    }
}
