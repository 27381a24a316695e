/*
 * Keeps one achievement's name, progress and claimed flag. ChangeProgress overwrites progress with
 * the given value rather than adding to it.
 */
using Boomlagoon.JSON;
/// <summary>
/// 缓存的服务器成就数据
/// </summary>
public class DorreRioServerAchievementData
{
	public string achievement_name = string.Empty;
	public double progress;
	public bool claimed;

	public DorreRioServerAchievementData()
	{ 
	}

    public void ChangeProgress(double progressToSet)
    {
        progress = progressToSet;
    }
}
