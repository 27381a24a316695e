/*
 * On activation, scales the in-game diamond multiplier by the primary attribute.
 */
using UnityEngine;

public class DiamondMultiplierBooster : FollowPlayerBooster {

	public override void Activate ()
	{
		base.Activate();
        IngameController.Instance.diamondCountMultiplier *= currentPrimaryAttribute;
    }
}
