/*
 * Active copies scoreExtra, 1.1 by default, into the GameController's scoreExtra.
 */
using UnityEngine;

public class gem_extrascore : CustomeSkill {

    public float scoreExtra = 1.1f;
    public override void Active()
    {
        Singleton<GameController>.Instance.scoreExtra = scoreExtra;
    }

    
}
