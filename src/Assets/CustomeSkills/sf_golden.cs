/*
 * Active adds Revive to the player's after-death hooks. When the player dies, Revive flags a free
 * revive, calls PlayerDied, removes itself so it runs only once, and returns true.
 */
using UnityEngine;

public class sf_golden : CustomeSkill {


    public override void Active()
    {
        base.Active();
        SceneSingletonRequireExisting<IngameController>.Instance.Player.CustomAfterDeathSequence.Add(Revive);
    }

    bool Revive(PlayerCharacter cha)
    {
        SceneSingletonRequireExisting<IngameController>.Instance.FreeRevive = true;
        SceneSingletonRequireExisting<IngameController>.Instance.PlayerDied();
        SceneSingletonRequireExisting<IngameController>.Instance.Player.CustomAfterDeathSequence.Remove(Revive);
        return true;
    }
}
