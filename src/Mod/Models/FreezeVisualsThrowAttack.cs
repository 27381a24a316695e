/// <summary>
/// Throw attack that, on Start, treats its weapon as a Snowball and pregenerates ten of its freeze
/// visuals.
/// </summary>
public class FreezeVisualsThrowAttack : ThrowAttackAction
{
    void Start()
    {
        Snowball snowball = weapon as Snowball;
        SceneSingleton<PrespawnHandler>.Instance.Pregenerate<BattleEntityAttachObject>(snowball.freezeVisuals, 10);
    }
}
