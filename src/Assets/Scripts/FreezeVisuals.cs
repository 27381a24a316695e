/*
 * Attachment that stops the entity's animation on attach and hides the entity's visuals when it
 * dies.
 */
using UnityEngine;

public class FreezeVisuals : BattleEntityAttachObject
{
	protected override void AttachedEntityDied ()
	{
		base.AttachedEntityDied ();

		attachedBattleEntity.ShowVisuals (false);
	}


	public override void Attach (BattleEntity ent)
	{
		base.Attach (ent);

		if (ent.AnimationTarget != null) {
			ent.AnimationTarget.Stop ();
		}
	}
}
