/// <summary>
/// A game modifier that receives an IngameController through Setup.
/// </summary>
public interface IOnIngameStartModifier : IGameModifier
{
	void Setup(IngameController controller);
}
