/// <summary>
/// Seven in-run collectable categories, numbered from 0 (Diamond) to 6 (ItemMountCollectable).
/// </summary>
public enum IngameCollectables
{
    Diamond, Gem, Destruction, Enemy, RunningMountCollectable, FlyingMountCollectable, ItemMountCollectable
}
