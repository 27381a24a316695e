/// <summary>
/// Contract for a game modifier that can be activated and deactivated.
/// </summary>
public interface IGameModifier
{
	void Activate();
	void Deactivate();
}
