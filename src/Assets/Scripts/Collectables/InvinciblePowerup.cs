/*
 * Makes the player invincible for a timed period while its visuals flicker. While active, it
 * listens for entity deaths and raises a shield-kill event when this player kills anything that is
 * not Harmless. When the timer ends, the flag and the listener are removed and the powerup
 * deactivates. Refresh resets both the flicker and the invincibility timer.
 */
using UnityEngine;
using System.Collections;

public class InvinciblePowerup : FlickeringPowerup
{
    protected PlayerCharacter player;
    protected float invincibleTimeLeft;

    protected IEnumerator MakeInvincible(PlayerCharacter cha)
    {
        player = cha;
        // Removing the handler before adding it keeps it to one subscription.
        IngameController.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityKilled;
        IngameController.Instance.ActiveBattleEntityDiedListeners += ActiveBattleEntityKilled;


        player.Invincible = true;
        while(invincibleTimeLeft > 0f)
        {
            invincibleTimeLeft -= Time.deltaTime;
            yield return null;
        }
        player.Invincible = false;
        IngameController.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityKilled;
        Deactivate();
    }


    protected void ActiveBattleEntityKilled(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        if(player == null)
            return;
        // Only kills made by the player that holds this powerup count.
        if(player != from)
            return;
        if(enemy.entityType != ActiveBattleEntity.EntityType.Harmless)
            EventController.Instance.EventOccurred(GameEvent.PlayerKilledWithShield);
    }

    public override bool Activate(PlayerCharacter cha)
    {
        base.Activate (cha);

        invincibleTimeLeft = CalculateDuration();

        // Both the invincibility timer and the flicker use CalculateDuration, so the blinking ends
        // when invincibility does.
        StartCoroutine(MakeInvincible(cha));
        StartFlickering(CalculateDuration());

        return true;
    }

    public override void Refresh()
    {
        base.Refresh ();

        invincibleTimeLeft = CalculateDuration();
    }
}
