/// <summary>
/// Life state of a battle entity: alive, dying (zombie) or dead.
/// </summary>
public enum VitalityStatus
{
	Alive,
	Zombie,
	Dead
}
