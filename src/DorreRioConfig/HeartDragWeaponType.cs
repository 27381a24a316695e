/// <summary>
/// Heart drag sizes as the client sends them (same order as HeartDragType).
/// </summary>
public enum HeartDragWeaponType
{
    Small,
    Medium,
    Big
}
