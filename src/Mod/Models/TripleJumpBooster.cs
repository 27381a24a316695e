/*
 * Booster that raises the player's MaxJumps to the floor of its primary attribute without ever
 * lowering it; e.g. 3.7 sets three jumps if the player had fewer.
 */
using UnityEngine;

public class TripleJumpBooster : HeroEffectBoosterBase
{
    public override void Activate()
    {
        base.Activate();
        if (SceneSingletonRequireExisting<IngameController>.Instance.Player.MaxJumps < Mathf.FloorToInt(currentPrimaryAttribute))
        {
            SceneSingletonRequireExisting<IngameController>.Instance.Player.MaxJumps = Mathf.FloorToInt(currentPrimaryAttribute);
        }
    }
}
