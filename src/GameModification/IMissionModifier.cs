/// <summary>
/// A game modifier that is also told when mission data refreshes.
/// </summary>
public interface IMissionModifier : IGameModifier
{
	void MissionDataRefreshed();
}
