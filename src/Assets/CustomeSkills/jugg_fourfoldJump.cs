/*
 * Active sets the player's MaxJumps to 4. Disactive, which also runs when the component is
 * disabled, sets it back to 3 only if the IngameController still exists.
 */
using UnityEngine;

public class jugg_fourfoldJump : CustomeSkill {
    public int juggJumpPlus = 1;

    public override void Active()
    {
        base.Active();
        SceneSingletonRequireExisting<IngameController>.Instance.Player.MaxJumps = 4;
    }

    public override void Disactive()
    {
        base.Disactive();
        if(SceneSingletonRequireExisting<IngameController>.Instance!=null)
        SceneSingletonRequireExisting<IngameController>.Instance.Player.MaxJumps = 3;
    }

}
